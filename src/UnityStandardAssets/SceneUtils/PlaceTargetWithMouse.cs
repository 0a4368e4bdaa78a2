using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;


        private void Update()
        {
            // make sure mouse was pressed
            if (!Input.GetMouseButtonDown(0))
                return;

            // check we hit the surface
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit))
                return;

            // place the object and optionally set the target
            transform.position = hit.point + hit.normal*surfaceOffset;
            if (setTargetOn != null)
            {
                // A receiver lacking a SetTarget method makes Unity log an error.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
