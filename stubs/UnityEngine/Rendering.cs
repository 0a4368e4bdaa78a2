// Stand-in for UnityEngine's rendering types. Nothing is drawn: textures, sprites, shaders and materials keep their
// values, Graphics.Blit records the materials of the frame's passes, GUI.DrawTexture records what is on screen this frame, and Camera turns
// screen points into rays.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture.name }; }
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		public Shader shader;

		public Material(Shader shader) {
			this.shader = shader;
			name = shader.name;
		}

		public void SetFloat(string name, float value) { _floats[name] = value; }
		public float GetFloat(string name) { return _floats.TryGetValue(name, out float value) ? value : 0; }
		public void SetTexture(string name, Texture value) { _textures[name] = value; }
		public Texture GetTexture(string name) { return _textures.TryGetValue(name, out Texture value) ? value : null; }
	}

	public static class Graphics {
		/// <summary>The materials blitted with in the last frame.</summary>
		public static readonly List<Material> Blitted = new List<Material>();

		public static void Blit(Texture source, RenderTexture dest, Material mat) { Blitted.Add(mat); }
	}

	public static class GUI {
		/// <summary>The textures drawn in the last OnGUI pass with their screen rects (top-left origin).</summary>
		public static readonly List<KeyValuePair<Rect, Texture>> Drawn = new List<KeyValuePair<Rect, Texture>>();

		public static void DrawTexture(Rect position, Texture image) { Drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.Objects) {
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.isOn && go.tag == "MainCamera") return camera;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
			var direction = new Vector3((position.x / Screen.width * 2 - 1) * tan * aspect, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}
}
