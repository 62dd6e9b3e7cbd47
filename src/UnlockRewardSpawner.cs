/*
 * Turns an UnlockReward into a popup plus its game effect. SpawnUnlockRewardPopup picks a handler
 * by reward type and then reports a matching action to the tutorial. Each handler opens a reward
 * window through WindowManager and calls Initialize on it, then sets a localized name key and
 * sprite, or an amount. It then applies the reward: an unlock, a resource grant or a galaxy
 * unlock. For Galaxy, Item, Powerup and Skill, Amount is not a count: it is an enum value cast
 * from int, giving the asteroid, block or research type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class UnlockRewardSpawner
{
    public UnlockRewardSpawner()
    {
    }

    /// <summary>
    /// Types not listed here do nothing. HardCurrency and Diamonds share one branch. Credits uses
    /// the same diamond window but reports no tutorial action. Each tutorial call comes after the
    /// handler has opened its window.
    /// </summary>
    public static void SpawnUnlockRewardPopup(UnlockReward reward)
    {
        switch (reward.UnlockRewardType)
        {
            case EUnlockRewardType.Galaxy:
                ShowRewardGalaxy(reward);
                TutorialManager.Instance.TryExecuteGameAction(EGameAction.GalaxyUnlock);
                break;
            case EUnlockRewardType.Credits:
                ShowRewardDiamonds(reward);
                break;
            case EUnlockRewardType.HardCurrency:
            case EUnlockRewardType.Diamonds:
                ShowRewardDiamonds(reward);
                TutorialManager.Instance.TryExecuteGameAction(EGameAction.DiamondsUnlock);
                break;
            case EUnlockRewardType.RareMaterials:
                ShowRewardResources(reward);
                TutorialManager.Instance.TryExecuteGameAction(EGameAction.RareMaterialsUnlock);
                break;
            case EUnlockRewardType.Item:
                ShowRewardItem(reward);
                TutorialManager.Instance.TryExecuteGameAction(EGameAction.ItemUnlock);
                break;
            case EUnlockRewardType.Powerup:
                ShowRewardPowerup(reward);
                TutorialManager.Instance.TryExecuteGameAction(EGameAction.PowerupUnlock);
                break;
            case EUnlockRewardType.Skill:
                ShowRewardResearch(reward);
                TutorialManager.Instance.TryExecuteGameAction(EGameAction.SkillUnlock);
                break;
        }
    }


    /// <summary>
    /// The window opens before the unlock is tried, so the popup appears even if TryUnlockResearch
    /// returns false. Only a successful unlock activates the level-0 research config.
    /// </summary>
    static void ShowRewardResearch(UnlockReward reward)
    {
        RewardUnlockWindow window = WindowManager.Instance.ShowWindow<RewardUnlockWindow>();
        window.Initialize();

        EResearchType researchType = (EResearchType)reward.Amount;
        // Example: a research type whose value is 2 gives index 3 and the key UnlockTextTech03.
        int index = (int)researchType + 1;
        window.SetName("UnlockTextTech0" + index);
        // A research type outside these five cases sets no sprite, so the prefab's own image
        // stays.
        switch (researchType)
        {
            case EResearchType.Energy:
                window.SetSprite(AssetHandler.Instance.ResearchSkillUnlock_1);
                break;
            case EResearchType.Comet:
                window.SetSprite(AssetHandler.Instance.ResearchSkillUnlock_2);
                break;
            case EResearchType.Mining:
                window.SetSprite(AssetHandler.Instance.ResearchSkillUnlock_3);
                break;
            case EResearchType.Diamond:
                window.SetSprite(AssetHandler.Instance.ResearchSkillUnlock_4);
                break;
            case EResearchType.Container:
                window.SetSprite(AssetHandler.Instance.ResearchSkillUnlock_5);
                break;

        }

        if (UnlockManager.Instance.TryUnlockResearch((EResearchType)reward.Amount))
        {
            ResearchConfig config = ResearchConfigManager.Instance.GetConfigByLevel((EResearchType)reward.Amount, 0);
            ResearchConfigManager.Instance.SetAsActivatedConfig(config);
        }
    }

    /// <summary>
    /// Chooses between a first-time unlock window and a single-charge grant, depending on what
    /// TryUnlockPowerup returns.
    /// </summary>
    static void ShowRewardPowerup(UnlockReward reward)
    {
        EBlockType type = (EBlockType)reward.Amount;


        // Maps the three powerup types to 1–3. The index feeds both the name key and the
        // PlayerStats slot index - 1; any other block type leaves it at 0.
        int index = 0;
        switch (type)
        {
            case EBlockType.RecolorItem:
                index = 1;
                break;
            case EBlockType.CrossItem:
                index = 2;
                break;
            case EBlockType.HazardCleanerItem:
                index = 3;
                break;
        }

        if (UnlockManager.Instance.TryUnlockPowerup(type))
        {
            RewardUnlockWindow window = WindowManager.Instance.ShowWindow<RewardUnlockWindow>();
            window.Initialize();
            window.SetName("UnlockTextPowerItem0" + index);
            switch (type)
            {
                case EBlockType.RecolorItem:
                    window.SetSprite(AssetHandler.Instance.PowerupRecolor);
                    break;
                case EBlockType.CrossItem:
                    window.SetSprite(AssetHandler.Instance.PowerupCross);
                    break;
                case EBlockType.HazardCleanerItem:
                    window.SetSprite(AssetHandler.Instance.PowerupHazard);
                    break;
            }
        }
        else
        {
            // Example: CrossItem gives index 2, so slot 1 gains one charge before PlayerStats is
            // saved.
            PlayerStats.Instance.ChangePowerupCount(index - 1, 1);
            PlayerStats.SaveData();
            RewardPowerupWindow window = WindowManager.Instance.ShowWindow<RewardPowerupWindow>();
            window.Initialize();
            window.SetName("UnlockTextPowerItem0" + index);
            window.SetSprite(BaseBlock.Icons[type]);
        }


    }

    /// <summary>
    /// Nothing is shown when TryUnlockItem returns false. On success, the level-0 ItemConfig for
    /// the type becomes the activated one.
    /// </summary>
    static void ShowRewardItem(UnlockReward reward)
    {
        if (UnlockManager.Instance.TryUnlockItem((EBlockType)reward.Amount))
        {
            RewardUnlockWindow window = WindowManager.Instance.ShowWindow<RewardUnlockWindow>();
            window.Initialize();
            EBlockType type = (EBlockType)reward.Amount;

            // Example: HorizontalItem gives 2 and the key UnlockTextItem02; an unlisted type gives
            // UnlockTextItem00.
            int index = 0;
            switch (type)
            {
                case EBlockType.VerticalItem:
                    index = 1;
                    break;
                case EBlockType.HorizontalItem:
                    index = 2;
                    break;
                case EBlockType.CircleItem:
                    index = 3;
                    break; 
                case EBlockType.AllOfAKindItem:
                    index = 4;
                    break;
                case EBlockType.ConnectorItem:
                    index = 5;
                    break;
            }
            ItemConfig config = ItemConfigManager.Instance.GetConfigByLevel((EBlockType)reward.Amount, 0);
            ItemConfigManager.Instance.SetAsActivatedConfig(config);
            window.SetName("UnlockTextItem0" + index);
            // Connector and all-of-a-kind items use a specific icon variant looked up by EIcon
            // key; the other item types are looked up by block type.
            if (type == EBlockType.ConnectorItem)
            {
                window.SetSprite(BaseBlock.Icons[EIcon.ConnectorItem_2_1]);
            }
            else if (type == EBlockType.AllOfAKindItem)
            {
                window.SetSprite(BaseBlock.Icons[EIcon.AllOfAKindItem_5]);
				
            }
            else
            {
                window.SetSprite(BaseBlock.Icons[type]);
            }
        }
    }

    /// <summary>
    /// Example: an Amount of 5 shows 5 in each Text field and adds 5 each of Magnetite, Iridium,
    /// OrganicNanotubes and Petrochemicals.
    /// </summary>
    static void ShowRewardResources(UnlockReward reward)
    {
        RewardResourceWindow window = WindowManager.Instance.ShowWindow<RewardResourceWindow>();
        window.Initialize();
        window.SetAmount(reward.Amount);

        ResourceManager.Instance.IncreaseResources(EBlockType.Magnetite, reward.Amount);
        ResourceManager.Instance.IncreaseResources(EBlockType.Iridium, reward.Amount);
        ResourceManager.Instance.IncreaseResources(EBlockType.OrganicNanotubes, reward.Amount);
        ResourceManager.Instance.IncreaseResources(EBlockType.Petrochemicals, reward.Amount);
    }

    /// <summary>
    /// Also shows a Credits reward, which pays credits instead of diamonds.
    /// </summary>
    static void ShowRewardDiamonds(UnlockReward reward)
    {
        RewardDiamondWindow window = WindowManager.Instance.ShowWindow<RewardDiamondWindow>();
        window.Initialize();
        window.SetAmount(reward.Amount);

        // The window shows the amount the same way for both types; only the currency credited
        // differs.
        if (reward.UnlockRewardType == EUnlockRewardType.Credits)
            ResourceManager.Instance.IncreaseCredits(reward.Amount);
        else
            ResourceManager.Instance.IncreaseHardCurrency(reward.Amount);
    }

    /// <summary>
    /// Unlocks the galaxy in PlayerStats before choosing the sprite. An asteroid type outside the
    /// four cases passes a null sprite to SetSprite.
    /// </summary>
    static void ShowRewardGalaxy(UnlockReward reward)
    {
        RewardUnlockWindow window = WindowManager.Instance.ShowWindow<RewardUnlockWindow>();
        window.Initialize();
        EAsteroidType type = (EAsteroidType)reward.Amount;

        

        PlayerStats.Instance.UnlockGalaxy(type);

        Sprite Unlockedsprite = null;

        switch (type)
        {
            case EAsteroidType.Rock:
                Unlockedsprite = AssetHandler.Instance.RockGalaxy;
                break;
            case EAsteroidType.Gas:
                Unlockedsprite = AssetHandler.Instance.GasGalaxy;
                break;
            case EAsteroidType.Ice:
                Unlockedsprite = AssetHandler.Instance.IceGalaxy;
                break;
            case EAsteroidType.Fire:
                Unlockedsprite = AssetHandler.Instance.FireGalaxy;
                break;
            
        }

        // Unlike research, no one is added: an asteroid type value of 2 gives GalaxyName02.
        int index = (int)type;
        window.SetName("GalaxyName0" + index);
        window.SetSprite(Unlockedsprite);
    }
}
