/*
 * Fans Unity's logMessageReceived callback out to registered ILogOutputHandler instances, each
 * with an on/off flag. Init subscribes to the callback and registers the file handler as enabled,
 * though the file handler writes nothing until its Active is set. Dispose reverses that and
 * disposes the file handler's singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogOutput
{
    readonly Dictionary<ILogOutputHandler, bool> m_handlerEnabled = new Dictionary<ILogOutputHandler, bool>();

    private static LogOutput m_instance;
    private LogOutput()
    {

    }

    public static LogOutput Instance
    {
        get { return m_instance ?? (m_instance = new LogOutput()); }
    }


    public void Init()
    {
        Application.logMessageReceived += HandleLog;
        AddHandler(LogFileOutputHandler.Instance);
    }

    public void Dispose()
    {
        RemoveHandler(LogFileOutputHandler.Instance);
        LogFileOutputHandler.Instance.Dispose();
        Application.logMessageReceived -= HandleLog;

        m_handlerEnabled.Clear();
    }

    public void AddHandler(ILogOutputHandler _handler, bool _enable = true)
    {
        m_handlerEnabled[_handler] = _enable;
    }

    public void RemoveHandler(ILogOutputHandler _handler)
    {
        m_handlerEnabled.Remove(_handler);
    }

    /// <summary>
    /// Uses the indexer like AddHandler, so enabling an unregistered handler registers it.
    /// </summary>
    public void EnableHandler(ILogOutputHandler _handler, bool _enable)
    {
        m_handlerEnabled[_handler] = _enable;
    }

    private void HandleLog(string _logString, string _stackTrace, LogType _type)
    {
        // Disabled handlers stay registered but are skipped.
        foreach (var handler in m_handlerEnabled.Keys)
        {
            if (m_handlerEnabled[handler])
                handler.HandleLog(_logString, _stackTrace, _type);
        }
    }
}
