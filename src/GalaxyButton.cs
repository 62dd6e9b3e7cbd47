/*
 * A 3D button that opens the galaxy map when tapped and stays pinned to a UI anchor. Each frame it
 * raycasts a tap, unless a window blocks raycasts, and asks the tutorial whether the action is
 * allowed. It then sets its collider and layer from the camera zoom, and moves to the anchor's
 * screen point at zDepth from the camera.
 */
using UnityEngine;

public class GalaxyButton : MonoBehaviour
{
    Collider collide;
    RectTransform anchor;

    /// <summary>
    /// Distance from the camera passed to ScreenToWorldPoint.
    /// </summary>
    public int zDepth = 210;

    /// <summary>
    /// Records the last layer applied, so layers are reassigned only when the zoom crosses 0.5.
    /// </summary>
    bool isVisible = true;

    public void Start()
    {
        collide = GetComponent<SphereCollider>();
        anchor = GameObject.Find("GalaxyButtonAnchor").GetComponent<RectTransform>();
    }

    public void Update()
    {
        if (!WindowManager.Instance.BlocksRaycast && InputHandler.Tapped)
        {
            var screenray = Camera.main.ScreenPointToRay(InputHandler.LastTouchPosition);
            RaycastHit hit;
            // Only the nearest hit counts, so another collider in front takes the tap.
            if (Physics.Raycast(screenray, out hit))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    if (TutorialManager.Instance.TryExecuteGameAction(EGameAction.GoToGalaxyMap))
                        GameManager.Instance.GoToGalaxyMap();
                }
            }
        }
        //hide or show button in other states than space
        if (CameraHandler.Instance != null)
        {
            // At zoom 1 or more the collider is off and taps pass through.
            if (CameraHandler.Instance.Zoom >= 1f)//is this button visible or not
                collide.enabled = false;
            else
                collide.enabled = true;

            // A zoom of exactly 0.5 matches neither branch, so the current layer stays.
            if (CameraHandler.Instance.Zoom > 0.5 && isVisible)
            {
                isVisible = false;
                SetLayerRecursively(gameObject, 10);//no image -> HUD
            }
            else if (CameraHandler.Instance.Zoom < 0.5 && !isVisible)
            {
                isVisible = true;
                SetLayerRecursively(gameObject, 0);//visible -> world
            }
        }
        //reposition in case the canvas is resized
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(anchor.position.x, anchor.position.y, zDepth));
    }

    /// <summary>
    /// Recurses so every descendant gets the same layer.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform trans in obj.transform)
            SetLayerRecursively(trans.gameObject, layer);
    }
}
