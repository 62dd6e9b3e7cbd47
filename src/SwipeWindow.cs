using System;
using UnityEngine;

/// <summary>
/// While enabled, turns a mostly horizontal drag of at least MinSwipeDistance pixels into
/// OnSwipeComplete: -1 for a swipe to the left, +1 for one to the right.
/// </summary>
public class SwipeWindow : MonoBehaviour
{
    public float MinSwipeDistance = 100f;

    public event Action<int> OnSwipeComplete = delegate {};

    /// <summary>
    /// LateUpdate runs after InputHandler's Update, so the single EndTouch frame of a touch is seen
    /// once.
    /// </summary>
    void LateUpdate()
    {
        if (InputHandler.InputState != EInputState.EndTouch)
            return;

        Vector2 drag = InputHandler.FingerDrag;
        if (Mathf.Abs(drag.x) >= MinSwipeDistance && Mathf.Abs(drag.x) > Mathf.Abs(drag.y))
            OnSwipeComplete(drag.x < 0 ? -1 : 1);
    }
}
