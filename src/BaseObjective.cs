/*
 * Describes one level goal as a type, an optional block type and a target amount, and turns it
 * into an icon, a pass/fail check and a bold label. The check reads live game state on each call:
 * the focused asteroid's health through CameraHandler, credits that ResourceManager converts from
 * the grid's destroyed blocks, and the shared BaseBlock.DestroyedBlockCount tally. It only means
 * something while a level is running, and it has to be polled again after each change.
 */
using UnityEngine;

public class BaseObjective : IObjective
{
    public EObjectiveType ObjectiveType { get; set; }

    public EObjectiveTarget ObjectiveTarget { get; set; }

    public EBlockType BlockType { get; set; }

    public int Amount { get; set; }

    /// <summary>
    /// Static, taking the objective as argument. CollectOrDestroy shows the icon of the objective's
    /// own block type, OpenContainer always shows the container icon, and any type not listed falls
    /// back to the default block icon.
    /// </summary>
    public static Sprite GetObjectiveIcon(BaseObjective objective)
    {
        switch (objective.ObjectiveType)
        {
            case EObjectiveType.CollectCredits:
                return AssetHandler.Instance.Credits;
                
            case EObjectiveType.CollectOrDestroy:
                return BaseBlock.Icons[objective.BlockType];

            case EObjectiveType.ReduceHealthTo:
            case EObjectiveType.ReduceHealthBy:
                return AssetHandler.Instance.ObjectiveReduceHealth;

            case EObjectiveType.DestroyAsteroid:
                return AssetHandler.Instance.ObjectiveDestroyAsteroid;

            case EObjectiveType.OpenContainer:
                return BaseBlock.Icons[EBlockType.Container];

            default:
                return BaseBlock.Icons[EBlockType.Default];
        }
    }

    /// <summary>
    /// Evaluates the objective against live state: the focused asteroid's health and the
    /// destroyed-block tally. CollectCredits counts the credits the blocks destroyed so far pay;
    /// an unknown type never counts as met.
    /// </summary>
    public virtual bool CheckObjectiveCondition()
    {
        switch (ObjectiveType)
        {
            case EObjectiveType.ReduceHealthTo:
                return (CameraHandler.Focus.Health <= Amount);

            case EObjectiveType.ReduceHealthBy:
                // Example: MaxHealth 100 and Amount 30 count as met once Health drops below 70;
                // exactly 70 does not yet count because the comparison is strict.
                return (CameraHandler.Focus.Health < CameraHandler.Focus.MaxHealth - Amount);

            case EObjectiveType.DestroyAsteroid:
                return (CameraHandler.Focus.Health <= 0);

            case EObjectiveType.CollectCredits:
                // With no BaseGrid instance the credit total is taken as 0, so the goal then holds
                // only for an Amount of 0 or less.
                return (BaseGrid.Instance == null ? 0 : ResourceManager.Instance.ConvertResourcesToCredits(CameraHandler.Focus.Level, BaseGrid.Instance.BlocksDestroyed)) >= Amount;

            case EObjectiveType.OpenContainer:
                // A block type never destroyed has no key in the tally and counts as unmet, even
                // when Amount is 0.
                return (BaseBlock.DestroyedBlockCount.ContainsKey(EBlockType.Container)
                    ? BaseBlock.DestroyedBlockCount[EBlockType.Container] >= Amount
                    : false);

            case EObjectiveType.CollectOrDestroy:
                // Reads the tally for the objective's BlockType, while OpenContainer above ignores
                // BlockType and always reads the container count.
                return (BaseBlock.DestroyedBlockCount.ContainsKey(BlockType)
                    ? BaseBlock.DestroyedBlockCount[BlockType] >= Amount
                    : false);

            default:
                return false;
        }
    }

    public void SetObjectiveType(EObjectiveType objectiveType)
    {
        ObjectiveType = objectiveType;
    }

    public void SetObjectiveTarget(EObjectiveTarget objectiveTarget)
    {
        ObjectiveTarget = objectiveTarget;
    }

    public void SetBlockType(EBlockType blockType)
    {
        BlockType = blockType;
    }

    public void SetAmount(int amount)
    {
        Amount = amount;
    }

    public override string ToString()
    {
        // Returns a rich-text bold label. Both health types break out and end with an empty
        // string, as does any type not listed.
        switch (ObjectiveType)
        {
            case EObjectiveType.CollectCredits:
                return string.Format("<b>{0}</b>",
                    LocalizationManager.GetLocalizedText("AsteroidObjectiveCollect", ELanguage.Auto));

            case EObjectiveType.ReduceHealthTo:
            case EObjectiveType.ReduceHealthBy:
                break;

            case EObjectiveType.DestroyAsteroid:
                return string.Format("<b>{0}</b>",
                    LocalizationManager.GetLocalizedText("AsteroidObjectiveDestroy", ELanguage.Auto));

            case EObjectiveType.OpenContainer:
                return string.Format("<b>{0}</b>",
                    LocalizationManager.GetLocalizedText("AsteroidObjectiveOpen", ELanguage.Auto));

            case EObjectiveType.CollectOrDestroy:
                return string.Format("<b>{0}</b>",
                    LocalizationManager.GetLocalizedText("AsteroidObjectiveCollect", ELanguage.Auto));
        }

        return string.Empty;
    }
}
