/*
 * Shows each research slot as unlocked or locked. Start publishes the static Instance and runs
 * UpdateIcons. For every index below NumberOfResearches, UpdateIcons picks the normal or the lock
 * sprite and makes the button clickable only when unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchUnlockUIHandler : MonoBehaviour
{
    public Image[] ItemImages;
    public Button[] ItemButtons;
    public Sprite[] Sprites;
    public Sprite[] LockSprites;

    public static ResearchUnlockUIHandler Instance { get; set; }

    void Start()
    {
        Instance = this;

        UpdateIcons();
    }

    public void UpdateIcons()
    {
        int researchItemCount = UnlockManager.Instance.NumberOfResearches;
        for (var i = 0; i < researchItemCount; i++)
        {
            // Get Unlock state
            bool unlocked = UnlockManager.Instance.IsResearchUnlocked(i);

            // Set Sprites
            if(ItemImages != null)
            {
                // Sprites, LockSprites and ItemImages must each hold at least NumberOfResearches
                // entries.
                ItemImages[i].sprite = unlocked ? Sprites[i] : LockSprites[i];
            }

            // Set Buttons
            if (ItemButtons != null)
            {
                ItemButtons[i].interactable = unlocked;
            }

        }
    }
}
