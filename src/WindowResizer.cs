/*
 * Shrinks this object on screens whose height-to-width ratio is below the reference resolution of
 * a ScaleWithScreenSize CanvasScaler. It also runs in edit mode. Start caches the canvas and the
 * reference resolution. Update recomputes the scale only when the screen size changes. When the
 * screen is as tall as the reference ratio or taller, the scale goes back to 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WindowResizer : MonoBehaviour
{
    private Vector2 reference;
    private Vector2 screen;

	private Canvas canvas;

    public WindowResizer()
    {
    }

    private void Start()
    {
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        UnityEngine.UI.CanvasScaler[] scalers = FindObjectsOfType<UnityEngine.UI.CanvasScaler>();

        foreach (UnityEngine.UI.CanvasScaler scaler in scalers)
        {
            // If several scalers use this mode, the last one found sets the reference.
            if (scaler.uiScaleMode == UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize)
                reference = scaler.referenceResolution;
        }
    }

    private void Update()
    {
        UpdateScale();
    }

    private void UpdateScale()
    {
		Vector2 displayResolution = new Vector2(Screen.width, Screen.height);

        if (displayResolution != screen)
        {
            screen = displayResolution;

            float referenceRatio = reference.y / reference.x;
            float screenRatio = screen.y / screen.x;

            float canvasRatio = canvas.scaleFactor;

            if (referenceRatio <= screenRatio)
            {
                this.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (referenceRatio > screenRatio)
            {
                // Example: with a 1080x1920 reference, a 1080x1600 screen and scaleFactor 1, the
                // ratio 1.78 exceeds 1.48, so scale = 1/(1920/1600) ≈ 0.83.
                float scale = 1 / (reference.y * canvasRatio / screen.y);
                this.transform.localScale = new Vector3(scale, scale, scale);
            }
        }
    }
}
