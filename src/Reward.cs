/*
 * A single reward made of a type, an amount and, for materials, a resource block type. Use pays it
 * into the matching global manager and adds the same amount to the current grid's LevelStorage.
 */
using System;

public class Reward
{
    public Reward() : this(ERewardType.None, 0) {}

    public Reward(ERewardType type, int amount, EBlockType resource = EBlockType.Empty)
    {
        Type = type;
        Amount = amount;
        Resource = resource;
    }

    public ERewardType Type { get; set; }

    public EBlockType Resource { get; set; }

    public int Amount { get; set; }

    public void Use()
    {
        // None and any other unlisted type pass through without effect. The three paid types need
        // BaseGrid.Instance to be set.
        switch (Type)
        {
            case ERewardType.Diamond:
                ResourceManager.Instance.IncreaseHardCurrency(Amount);
                BaseGrid.Instance.LevelStorage.Diamonds += Amount;
                break;

            case ERewardType.Material:
                ResourceManager.Instance.IncreaseResources(Resource, Amount);
                BaseGrid.Instance.LevelStorage.RareMaterials += Amount;
                break;
            
            case ERewardType.Energy:
                EnergyManager.Instance.Charge(Amount);
                BaseGrid.Instance.LevelStorage.Energy += Amount;
                break;
        }
    }
}
