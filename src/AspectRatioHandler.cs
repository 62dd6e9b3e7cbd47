using UnityEngine;

/// <summary>
/// Fits the camera viewport to the window while keeping the camera's own aspect ratio.
/// </summary>
public class AspectRatioHandler : MonoBehaviour
{
	void Start()
	{
		float targetaspect = GetComponent<Camera>().aspect;

		// determine the game window's current aspect ratio
		float windowaspect = (float)Screen.width / (float)Screen.height;

		// current viewport height / target viewport height
		float scaleheight = windowaspect / targetaspect;

		Camera camera = GetComponent<Camera>();
		// if scaled height is less than current height, add letterbox
		if (scaleheight < 1.0f)
		{
			Rect rect = camera.rect;
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			// Centres the letterbox vertically: a scale of 0.8 gives y = 0.1.
			rect.y = (1.0f - scaleheight) / 2.0f;

			camera.rect = rect;
		}
		else // add pillarbox
		{
			float scalewidth = 1.0f / scaleheight;

			Rect rect = camera.rect;

			rect.width = scalewidth;
			rect.height = 1.0f;

			// Centres the pillarbox horizontally with equal bars on both sides.
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;

			camera.rect = rect;
		}
	}
}
