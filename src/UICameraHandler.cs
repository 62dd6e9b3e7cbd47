/*
 * Keeps this camera over ParticleCanvas each frame, at z 0, and sizes its orthographic view from
 * the canvas's y position.
 */
using UnityEngine;

public class UICameraHandler : MonoBehaviour
{
    RectTransform particleCanvasRect;
    Camera cam;

    void Start()
    {
        particleCanvasRect = GameObject.Find("ParticleCanvas").GetComponent<RectTransform>();
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        Vector3 pos = new Vector3();
        pos.x = particleCanvasRect.position.x;
        pos.y = particleCanvasRect.position.y;
        transform.position = pos;
        // orthographicSize is half the view height, so a canvas at y = 540 makes the camera show
        // 1080 units.
        cam.orthographicSize = particleCanvasRect.position.y;
    }
}
