/*
 * A panel with the base slide behaviour and an empty show hook.
 */
using UnityEngine;
using UnityEngine.UI;  

public class HallOfFameUI : BasePanel
{
    protected override void OnShow()
    {
    }
}
