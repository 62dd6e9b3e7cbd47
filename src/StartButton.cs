/*
 * Asks the camera handler to try to start the game when the button is pressed.
 */
using UnityEngine;

public class StartButton : MonoBehaviour
{
    public void StartButtonPressed()
    {
        CameraHandler.Instance.TryStartGame();
    }
}
