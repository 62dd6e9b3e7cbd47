/*
 * Passes pointer down and up for its powerup index to the UpgradeHandler found at Start, starting
 * and ending a drag.
 */
using UnityEngine;

public class PowerupIconHandler : MonoBehaviour
{
    public int index;

    UpgradeHandler upgradeHandler;

    void Start()
    {
        upgradeHandler = FindObjectOfType<UpgradeHandler>();
    }

    public void OnPointerDown()
    {
        upgradeHandler.DragPowerup(index);
    }

    public void OnPointerUp()
    {
        upgradeHandler.ReleasePowerup(index);
    }
}
