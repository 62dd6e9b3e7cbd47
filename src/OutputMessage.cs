/*
 * Immutable record of one log entry holding the message text, stack trace and Unity LogType.
 */
using UnityEngine;

public class OutputMessage
{
    public readonly string m_message;
    public readonly string m_stackTrace;
    public readonly LogType m_type;

    public OutputMessage(string _message, string _stackTrace, LogType _type)
    {
        this.m_message = _message;
        m_stackTrace = _stackTrace;
        this.m_type = _type;
    }
}
