/*
 * Fills a container with FAQ question and answer pairs each time the window opens. Every frame it
 * resizes the container to the sum of the entries' heights.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class FaqWindow : Window
{
    private const int MAX_FAQS = 11;

    #region Properties

    #endregion

    #region UI Stuff

    public FaqEntry FaqEntry;
    public GameObject FaqAnwer;

    public RectTransform Container;

    #endregion

    #region Local Vars

    List<FaqEntry> entries;

    #endregion

    #region Methods and Functions
    #endregion

    #region Window Stuff

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnCloseButtonPressed()
    {
        WindowManager.Instance.HideActiveWindow();
    }

    protected override void OnShow()
    {
        base.OnShow();
        Init();
    }

    private void Init()
    {
        entries = new List<FaqEntry>();

        // Makes MAX_FAQS pairs. D2 pads the index, so the keys run from OptionsFAQ01Q and
        // OptionsFAQ01A up to OptionsFAQ11Q and OptionsFAQ11A.
        for (int i = 1; i <= MAX_FAQS; ++i)
        {
            string question = string.Format("OptionsFAQ{0:D2}Q", i);
            string anwser = string.Format("OptionsFAQ{0:D2}A", i);

            GameObject anew = Instantiate(FaqAnwer.gameObject);
            GameObject e = Instantiate(FaqEntry.gameObject);

            // The question entry is parented before its answer, so each answer comes right after
            // its question in the container's child order. Passing false keeps each prefab's local
            // layout rather than its world position.
            e.transform.SetParent(Container, false);
            anew.transform.SetParent(Container, false);
            
            FaqEntry entry = e.GetComponent<FaqEntry>();
            entry.Init(question, anwser, anew);

            entries.Add(entry);
        }
    }

    /// <summary>
    /// Sums the entry heights again every frame, so expanding or collapsing one entry resizes the
    /// scroll container. Depends on Init having built entries.
    /// </summary>
    public void Update()
    {
        float height = 0.0f;
        foreach (FaqEntry e in entries)
        {
            height += e.Height;
        }

        Container.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
    #endregion
}
