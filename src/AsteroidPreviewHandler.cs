/*
 * Caches the scene UI for an asteroid preview panel with three objective slots and fills it from a
 * Level. Awake must run first: it sets the static Instance and looks up each element by its scene
 * object name. Every named object must exist, or reading .transform on the null result throws.
 * UpdateContent writes the asteroid's name key, one-based number and energy cost, then fills both
 * sets of objective slots and the remaining counts. UpdateAlpha and UpdatePosition fade and slide
 * the whole panel through the anchor's CanvasGroup and RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class AsteroidPreviewHandler : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the handler that woke last replaces any earlier one.
    /// </summary>
    public static AsteroidPreviewHandler Instance { get; private set; }

    /// <summary>
    /// Each slot array holds exactly three entries, and index i matches position i in
    /// level.Objectives.
    /// </summary>
    public Transform[] AsteroidObjectiveBases { get; private set; }
    public Transform[] AsteroidObjectiveIcons { get; private set; }
    public Transform[] AsteroidObjectiveTexts { get; private set; }
    public Transform[] AsteroidObjectiveValues { get; private set; }
    /// <summary>
    /// The in-session slots are hidden by setting CanvasGroup alpha to 0, and their GameObjects
    /// stay active.
    /// </summary>
    public Transform[] AsteroidObjectiveBasesInSession { get; private set; }
    public Transform[] AsteroidObjectiveIconsInSession { get; private set; }
    public Transform[] AsteroidObjectiveTextsInSession { get; private set; }
    /// <summary>
    /// A hook's alpha is set to 1 once its objective's condition is met, and the remaining-count
    /// text fades out in its place.
    /// </summary>
    public Transform[] AsteroidObjectiveHooks { get; private set; }


    public Transform AsteroidPreviewAnchor { get; private set; }
    public Transform AsteroidPreview { get; private set; }
    public Transform AsteroidPreviewName { get; private set; }
    public Transform AsteroidPreviewNumber { get; private set; }
    public Transform AsteroidPreviewEnergyCost { get; private set; }

    /// <summary>
    /// Both come from AsteroidPreviewAnchor, which must carry a CanvasGroup and a RectTransform for
    /// UpdateAlpha and UpdatePosition to work.
    /// </summary>
    private CanvasGroup MainCanvasGroup;
    private RectTransform MainRect;


    public void Awake()
    {
        Instance = this;

        AsteroidObjectiveBases = new Transform[]
        {
            GameObject.Find("AsteroidPreviewItemBase_1").transform,
            GameObject.Find("AsteroidPreviewItemBase_2").transform,
            GameObject.Find("AsteroidPreviewItemBase_3").transform,
        };

        AsteroidObjectiveIcons = new Transform[]
        {
            GameObject.Find("AsteroidPreviewItemIcon_1").transform,
            GameObject.Find("AsteroidPreviewItemIcon_2").transform,
            GameObject.Find("AsteroidPreviewItemIcon_3").transform,
        };

        AsteroidObjectiveTexts = new Transform[]
        {
            GameObject.Find("AsteroidPreviewItemName_1").transform,
            GameObject.Find("AsteroidPreviewItemName_2").transform,
            GameObject.Find("AsteroidPreviewItemName_3").transform,
        };

        AsteroidObjectiveValues = new Transform[]
        {
            GameObject.Find("AsteroidPreviewItemRequired_1").transform,
            GameObject.Find("AsteroidPreviewItemRequired_2").transform,
            GameObject.Find("AsteroidPreviewItemRequired_3").transform,
        };

        AsteroidObjectiveBasesInSession = new Transform[]
        {
            GameObject.Find("AsteroidPreviewBaseInSession_1").transform,
            GameObject.Find("AsteroidPreviewBaseInSession_2").transform,
            GameObject.Find("AsteroidPreviewBaseInSession_3").transform,
        };

        AsteroidObjectiveIconsInSession = new Transform[]
        {
            GameObject.Find("AsteroidPreviewIconInSession_1").transform,
            GameObject.Find("AsteroidPreviewIconInSession_2").transform,
            GameObject.Find("AsteroidPreviewIconInSession_3").transform,
        };

        AsteroidObjectiveTextsInSession = new Transform[]
        {
            GameObject.Find("AsteroidPreviewTextInSession_1").transform,
            GameObject.Find("AsteroidPreviewTextInSession_2").transform,
            GameObject.Find("AsteroidPreviewTextInSession_3").transform,
        };

        AsteroidObjectiveHooks = new Transform[]
        {
            GameObject.Find("AsteroidPreviewHook_1").transform,
            GameObject.Find("AsteroidPreviewHook_2").transform,
            GameObject.Find("AsteroidPreviewHook_3").transform,
        };

        AsteroidPreviewAnchor = GameObject.Find("AsteroidPreviewAnchor").transform;
        AsteroidPreview = GameObject.Find("AsteroidPreview").transform;
        AsteroidPreviewName = GameObject.Find("AsteroidPreviewName").transform;
        AsteroidPreviewNumber = GameObject.Find("AsteroidPreviewNumber").transform;
        AsteroidPreviewEnergyCost = GameObject.Find("AsteroidPreviewEnergyCost").transform;

        MainCanvasGroup = AsteroidPreviewAnchor.GetComponent<CanvasGroup>();
        MainRect = AsteroidPreviewAnchor.GetComponent<RectTransform>();
    }


    /// <summary>
    /// index is zero-based. It selects a child of AsteroidManager, and index + 1 is displayed and
    /// passed to EnergyManager.GetCost, so index 0 shows "1".
    /// </summary>
    public void UpdateContent(int index, Level level)
    {
        // The child's GameObject name is used as the localization identifier, so the child order
        // under AsteroidManager must follow the asteroid index.
        AsteroidPreviewName.GetComponent<LocalizedText>().Identifier = AsteroidManager.Instance.transform.GetChild(index).name;
        AsteroidPreviewNumber.GetComponent<Text>().text = (index + 1).ToString();
        // The localized label and the cost are separated by two spaces.
        AsteroidPreviewEnergyCost.GetComponent<Text>().text = string.Format("{0}  {1}", LocalizationManager.GetLocalizedText("AsteroidPlay", ELanguage.Auto),  EnergyManager.GetCost(level.AsteroidType, index + 1).ToString());

        UpdateObjectiveUI(level);
        UpdateSessionTexts(level);
    }


    /// <summary>
    /// Always visits three slots, whatever the objective count. A slot beyond the array's length,
    /// or one holding null, is hidden. With two objectives, for example, slot 2 is deactivated, its
    /// text is cleared and its in-session base goes to alpha 0.
    /// </summary>
    private void UpdateObjectiveUI(Level level)
    {
        for (int i = 0; i < 3; ++i)
        {
            if (level.Objectives != null && level.Objectives.Length > i && level.Objectives[i] != null)
            {
                AsteroidObjectiveBases[i].gameObject.SetActive(true);
                AsteroidObjectiveIcons[i].GetComponent<Image>().sprite = BaseObjective.GetObjectiveIcon(level.Objectives[i]);
                AsteroidObjectiveTexts[i].GetComponent<Text>().text = level.Objectives[i].ToString();
                AsteroidObjectiveValues[i].GetComponent<Text>().text = level.Objectives[i].Amount.ToString();

                AsteroidObjectiveBasesInSession[i].GetComponent<CanvasGroup>().alpha = 1f;
                AsteroidObjectiveIconsInSession[i].GetComponent<Image>().sprite = BaseObjective.GetObjectiveIcon(level.Objectives[i]);
            }
            else
            {
                AsteroidObjectiveBases[i].gameObject.SetActive(false);
                // Only the name text is cleared here. The icon and the value keep their old
                // content but are hidden along with the inactive base.
                AsteroidObjectiveTexts[i].GetComponent<Text>().text = string.Empty;

                AsteroidObjectiveBasesInSession[i].GetComponent<CanvasGroup>().alpha = 0f;
            }
        }
    }


    /// <summary>
    /// Can be called again during play to refresh the counts. With no objectives array it returns
    /// at once, and the in-session texts keep their previous content.
    /// </summary>
    public void UpdateSessionTexts(Level level)
    {
        if (level.Objectives == null) return;
        for (int i = 0; i < level.Objectives.Length; ++i)
        {
            // Stays empty for an unknown objective type, which is only logged.
            string text = string.Empty;
            // Indexes the three-slot session arrays by objective position, so more than three
            // objectives would run past them. As in UpdateObjectiveUI, null entries are skipped.
            if (level.Objectives[i] == null) continue;
            switch (level.Objectives[i].ObjectiveType)
            {
                case EObjectiveType.DestroyAsteroid:
                    // Destroying the asteroid is a single target, so the count shown is always 1.
                    text = "1";
                    break;
                case EObjectiveType.OpenContainer:
                    // Remaining is Amount minus the containers destroyed so far, with a missing
                    // key counting as 0, and it never drops below 0. Amount 5 with 3 destroyed
                    // shows "2", and 7 destroyed shows "0".
                    text = string.Format("{0}", Mathf.Max(0, level.Objectives[i].Amount - (!BaseBlock.DestroyedBlockCount.ContainsKey(EBlockType.Container) ? 0 : BaseBlock.DestroyedBlockCount[EBlockType.Container])));
                    break;
                case EObjectiveType.CollectOrDestroy:
                    // Works the same way as the container case, but counts the objective's own
                    // BlockType.
                    text = string.Format("{0}", Mathf.Max(0, level.Objectives[i].Amount - (!BaseBlock.DestroyedBlockCount.ContainsKey(level.Objectives[i].BlockType) ? 0 : BaseBlock.DestroyedBlockCount[level.Objectives[i].BlockType])));
                    break;
                // The health goals show the damage still to deal, CollectCredits the credits
                // still to earn.
                case EObjectiveType.ReduceHealthTo:
                    // Health is rounded up before the target is subtracted. Health 42.3 becomes
                    // 43, so a target of 20 shows "23".
                    text = string.Format("{0}", Mathf.Max(0, Mathf.CeilToInt(CameraHandler.Focus.Health) - level.Objectives[i].Amount));
                    break;
                case EObjectiveType.ReduceHealthBy:
                    // Health − MaxHealth is minus the damage dealt so far. With max 100, health 70
                    // and Amount 50 this gives ceil(−30) + 50 = 20.
                    text = string.Format("{0}", Mathf.Max(0, Mathf.CeilToInt(CameraHandler.Focus.Health - CameraHandler.Focus.MaxHealth) + level.Objectives[i].Amount));
                    break;
                case EObjectiveType.CollectCredits:
                    // Earned credits come from converting BaseGrid's destroyed blocks. With no
                    // grid the earned amount counts as 0.
                    text = string.Format("{0}", Mathf.Max(0, level.Objectives[i].Amount - (BaseGrid.Instance == null ? 0 : ResourceManager.Instance.ConvertResourcesToCredits(level, BaseGrid.Instance.BlocksDestroyed))));
                    break;
                default:
                    Debug.LogError("Unknown level objective: " + level.Objectives[i].ObjectiveType);
                    break;
            }

            AsteroidObjectiveTextsInSession[i].GetComponent<Text>().text = text;
            // Completion comes from the objective's own check, not from the displayed number. A
            // completed slot hides its count and shows its hook.
            bool completed = level.Objectives[i].CheckObjectiveCondition();
            AsteroidObjectiveTextsInSession[i].GetComponent<CanvasGroup>().alpha = completed ? 0f : 1f;
            AsteroidObjectiveHooks[i].GetComponent<CanvasGroup>().alpha = completed ? 1f : 0f;
        }
    }


    /// <summary>
    /// Fades the anchor and all of its children through one CanvasGroup.
    /// </summary>
    public void UpdateAlpha(float alpha)
    {
        MainCanvasGroup.alpha = alpha;
    }


    /// <summary>
    /// Changes only the x of the world-space position. y and z keep their current values.
    /// </summary>
    public void UpdatePosition(float x)
    {
        var pos = MainRect.position;
        pos.x = x;
        MainRect.position = pos;
    }
}
