/*
 * Shows each item's sprite or lock sprite and makes its button interactable only when unlocked;
 * the static Instance lets other code call UpdateIcons after an unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUnlockUIHandler : MonoBehaviour
{
    public Image[] ItemImages;
    public Button[] ItemButtons;
    public Sprite[] Sprites;
    public Sprite[] LockSprites;

    public static ItemUnlockUIHandler Instance { get; set; }

    void Start()
    {
        Instance = this;
        UpdateIcons();
    }

    public void UpdateIcons()
    {
        // Every array is indexed by item number and needs at least NumberOfItems entries; a null
        // array is skipped, but a shorter one throws.
        for (int i = 0; i < UnlockManager.Instance.NumberOfItems; i++)
        {
            var unlocked = UnlockManager.Instance.IsItemUnlocked(i);
            if (ItemImages != null)
                ItemImages[i].sprite = unlocked ? Sprites[i] : LockSprites[i];
            if (ItemButtons != null)
                ItemButtons[i].interactable = unlocked;
        }
    }
}
