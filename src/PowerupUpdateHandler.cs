using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows either the owned count of a powerup or its diamond price.
/// </summary>
public class PowerupUpdateHandler : MonoBehaviour
{
    public int Index;  // The index of the powerup
    public Transform HardCurrencyBranch;  // Parent game object that contains the 'unlock-with-diamonds' part of the ui
    public Transform CountBranch;  // Parent game object that contains the 'player-has-this-many-of-those' part of the ui
    public Text ItemCount;
    public Text ItemCosts;

    /// <summary>
    /// Static registry shared by all scenes; entries are keyed by Index.
    /// </summary>
    public static Dictionary<int, PowerupUpdateHandler> Instances { get; private set; }

    void Start()
    {
        if (Instances == null)
            Instances = new Dictionary<int, PowerupUpdateHandler>();
        // A later handler for an index replaces the earlier one (destroyed with its scene).
        Instances[Index] = this;
    }

    public void UpdateUI(int itemCount, int max, int price)
    {
        // Zero or fewer owned shows the price branch instead of the count.
        if (itemCount > 0)
        {
            HardCurrencyBranch.gameObject.SetActive(false);
            CountBranch.gameObject.SetActive(true);
            ItemCosts.gameObject.SetActive(false);
            ItemCount.text = string.Format("{0}/{1}", itemCount, max);
        }
        else
        {
            HardCurrencyBranch.gameObject.SetActive(true);
            CountBranch.gameObject.SetActive(false);
            ItemCosts.gameObject.SetActive(true);
            ItemCosts.text = price.ToString();
        }
    }
}
