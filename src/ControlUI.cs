/*
 * A panel using only the base slide behaviour; showing it does nothing extra.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlUI : BasePanel
{
    protected override void OnShow()
    {
    }
}
