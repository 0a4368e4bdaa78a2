/*
 * One row of the objectives list. It sets the vehicle and completed-mark sprites at native pixel
 * size and stores the formatted description text.
 */
using UnityEngine;

public class StepUI : MonoBehaviour {

	public UI2DSprite VehicleImage;
	public UI2DSprite CompletedImage;
	[HideInInspector]
	public string Description;

	public void LoadInformation(Sprite vehicleImage, string description, Sprite completedImage)
	{
		VehicleImage.sprite2D = vehicleImage;
		VehicleImage.MakePixelPerfect ();
		Description = description;
		CompletedImage.sprite2D = completedImage;
		CompletedImage.MakePixelPerfect ();
	}
}
