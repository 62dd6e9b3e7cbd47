/*
 * A general dialog. Its title, content and button labels are set through localization identifiers,
 * and its OK and Cancel buttons run click actions that the caller adds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class DialogWindow : Window
{
    #region Properties
    /// <summary>
    /// The getter returns the field's current text, but the setter assigns a localization
    /// identifier. Reading the property after setting it therefore gives the displayed text, not
    /// the identifier that was set. The other three properties work the same way.
    /// </summary>
    public string TitleText
    {
        get
        {
            return TitleTextfield.text;
        }
        set
        {
            TitleTextfield.Identifier = value;
        }
    }

    public string ContentText
    {
        get
        {
            return ContentTextfield.text;
        }
        set
        {
            ContentTextfield.Identifier = value;
        }
    }

    public string OkButtonText
    {
        get
        {
            return OkButtonTextfield.text;
        }
        set
        {
            OkButtonTextfield.Identifier = value;
        }
    }

    public string CancelButtonText
    {
        get
        {
            return CancelButtonTextfield.text;
        }
        set
        {
            CancelButtonTextfield.Identifier = value;
        }
    }
    #endregion

    #region UI Stuff
    public LocalizedText TitleTextfield;
    public LocalizedText ContentTextfield;

    public LocalizedText OkButtonTextfield;
    public LocalizedText CancelButtonTextfield;

    public Button OkButton;
    public Button CancelButton;
    #endregion

    #region Methods and Functions
    /// <summary>
    /// Each call adds one more listener, and this class never removes any. Every action added so
    /// far runs on each click.
    /// </summary>
    public void AddOkEvent(UnityAction action)
    {
        OkButton.onClick.AddListener(action);
    }

    public void AddCancelEvent(UnityAction action)
    {
        CancelButton.onClick.AddListener(action);
    }
    #endregion
}
