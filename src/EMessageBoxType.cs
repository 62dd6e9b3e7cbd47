/// <summary>
/// Button sets a message box can show: cancel and OK, or only OK.
/// </summary>
public enum EMessageBoxType
{
    CancelOK,
    OK,    
}
