/*
 * Activates only the powerup objects that are unlocked, and exposes a static Instance so other
 * code can refresh them; Powerups needs at least NumberOfPowerups entries.
 */
using UnityEngine;

public class PowerupUnlockUIHandler : MonoBehaviour
{
    public GameObject[] Powerups;

    public static PowerupUnlockUIHandler Instance { get; set; }

    void Start()
    {
        Instance = this;
        UpdateIcons();
    }
    
    public void UpdateIcons()
    {
        for (int i = 0, len = UnlockManager.Instance.NumberOfPowerups; i < len; i++)
        {
            var unlocked = UnlockManager.Instance.IsPowerupUnlocked(i);
            Powerups[i].SetActive(unlocked);
        }
    }
}
