/*
 * A dialog that slides and fades in over about ten frames, stays until a button closes it, then
 * fades out and destroys itself. Show picks a prefab from MessageBoxManager.Instance, places it
 * under Canvas/Messages and sets the title and body, and Start wires both buttons to Close.
 * OpenMessageBoxes counts each box from Show until Close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessageBox : MonoBehaviour
{
    public EMessageBoxState MessageBoxState { get; private set; }

    /// <summary>
    /// Runs from 0 to about 1 in steps of 0.1 per frame and doubles as the CanvasGroup alpha.
    /// </summary>
    public float FadeValue { get; private set; }

    public static int OpenMessageBoxes { get; private set; }

    public string Title
    {
        get { return transform.FindChild("Title").GetComponent<Text>().text; }
        // The setter hands the value to LocalizedText as an identifier, while the getter reads the
        // Text shown on screen, so reading back need not return what was set.
        set { transform.FindChild("Title").GetComponent<LocalizedText>().Identifier = value; }
    }

    public string Text
    {
        get { return transform.FindChild("Content").GetComponent<Text>().text; }
        set { transform.FindChild("Content").GetComponent<LocalizedText>().Identifier = value; }
    }

    public string OkButtonText
    {
        get { return transform.FindChild("OKButton").GetComponent<Text>().text; }
        set { transform.FindChild("OKButton").GetComponent<LocalizedText>().Identifier = value; }
    }

    public string CancelButtonText
    {
        get { return transform.FindChild("CancelButton").GetComponent<Text>().text; }
        set { transform.FindChild("CancelButton").GetComponent<LocalizedText>().Identifier = value; }
    }

    void Start()
    {
        MessageBoxState = EMessageBoxState.FadeIn;

        AddEvent("CancelButton", Close);
        // AddEvent skips a missing child, so an OK-only prefab without a CancelButton raises no
        // error here.
        AddEvent("OKButton", Close);
    }

    void Update()
    {
        switch (MessageBoxState)
        {
            case EMessageBoxState.FadeIn:
                // Moves down by 3 × (1 − FadeValue) each frame, so the step shrinks from 3 to 0 as
                // the box fades in; at FadeValue 0.5 it moves 1.5.
                transform.Translate(Vector3.down * (1.0f - FadeValue) * 3.0f);
                FadeValue += 0.1f;

                if (FadeValue >= 1)
                {
                    MessageBoxState = EMessageBoxState.Active;
                }
                break;

            case EMessageBoxState.Active:
                break;

            case EMessageBoxState.FadeOut:
                // The same formula while fading out, so the step grows from 0 toward 3 as the box
                // vanishes.
                transform.Translate(Vector3.down * (1.0f - FadeValue) * 3.0f);
                FadeValue -= 0.1f;

                if (FadeValue <= 0)
                {
                    Destroy(transform.gameObject);
                }
                break;
        }

        // Runs in every state, so the alpha always tracks FadeValue.
        transform.GetComponent<CanvasGroup>().alpha = FadeValue;
    }

    public void AddEvent(string button, UnityAction action)
    {
        if (transform.FindChild(button) != null)
        {
            transform.FindChild(button).GetComponent<Button>().onClick.AddListener(action);
        }
    }

    /// <summary>
    /// A box already fading out is not counted down again.
    /// </summary>
    public void Close()
    {
        if (MessageBoxState == EMessageBoxState.FadeOut)
            return;
        MessageBoxState = EMessageBoxState.FadeOut;
        MessageBox.OpenMessageBoxes--;
    }

    public static MessageBox Show(EMessageBoxType messageBoxType, string title, string text)
    {
        // Counted here and decremented only in Close.
        MessageBox.OpenMessageBoxes++;
        Transform messageBoxPrefab = null;

        switch (messageBoxType)
        {
            case EMessageBoxType.CancelOK:
                messageBoxPrefab = MessageBoxManager.Instance.MessageBoxCancelOKPrefab;
                break;
            case EMessageBoxType.OK:
                messageBoxPrefab = MessageBoxManager.Instance.MessageBoxOKPrefab;
                break;
            default:
                messageBoxPrefab = MessageBoxManager.Instance.MessageBoxOKPrefab;
                break;
        }

        var messageBox = Instantiate(messageBoxPrefab, Vector3.zero, Quaternion.identity) as Transform;
        // Needs a GameObject named Canvas with a child named Messages; passing false keeps the
        // prefab's local layout instead of its world position.
        messageBox.SetParent(GameObject.Find("Canvas").transform.FindChild("Messages").transform, false);

        MessageBox messageBoxComponent = messageBox.GetComponent<MessageBox>();
        messageBoxComponent.Title = title;
        messageBoxComponent.Text = text;

        return messageBoxComponent;
    }
}
