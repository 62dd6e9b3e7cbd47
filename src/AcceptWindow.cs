/*
 * A one-button window: each text setter hands its key to a LocalizedText's Identifier, while each
 * getter returns the text that field currently holds, so reading a property right after setting it
 * need not give the key back.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One-button dialog; the text setters take localization keys.
/// </summary>
public class AcceptWindow : Window
{
    #region Properties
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
    #endregion

    #region UI Stuff
    public LocalizedText TitleTextfield;
    public LocalizedText ContentTextfield;
    public LocalizedText OkButtonTextfield;

    public Button OkButton;
    #endregion

    #region Methods and Functions
    /// <summary>
    /// Each call adds one more listener to the OK button; none are removed here, so repeated calls
    /// stack handlers.
    /// </summary>
    public void AddOkEvent(UnityAction action)
    {
        OkButton.onClick.AddListener(action);
    }
    #endregion
}
