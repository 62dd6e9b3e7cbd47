/*
 * Writes Unity log messages to timestamp-named text files in a log folder under the persistent
 * data path, opening a new file each time logging is activated. The lazily created singleton
 * prunes old files when it is constructed. Setting Active to true opens a new file, and setting it
 * to false flushes and closes it. HandleLog, called from LogOutput, appends entries only while a
 * file is open.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;

public class LogFileOutputHandler : ILogOutputHandler
{
    private const int maxLogs = 10;
    private readonly string m_Path = Application.persistentDataPath + "/log/";
    private StreamWriter m_fileHandle;

    private static LogFileOutputHandler m_instance;
    private bool m_Active;

    /// <summary>
    /// Reading or writing Active creates the singleton on first use, which prunes old files.
    /// </summary>
    public static bool Active
    {
        get { return Instance.m_Active; }
        set
        {
            if (Instance.m_Active != value)
            {
                if (Instance.m_Active)
                {
                    if (Instance.m_fileHandle != null)
                    {
                        Instance.m_fileHandle.Flush();
                        Instance.m_fileHandle.Dispose();
                        Instance.m_fileHandle = null;
                    }
                }

                Instance.m_Active = value;

                if (Instance.m_Active)
                {
                    // The file name is the current time as a Windows file time in hexadecimal, so
                    // each activation gets its own file.
                    string path = string.Format("{0}/{1}.txt", Instance.m_Path, DateTime.Now.ToFileTime().ToString("x"));
                    File.Create(path).Dispose();
                    // The writer appends as UTF-8 without a byte-order mark.
                    Instance.m_fileHandle = new StreamWriter(path, true, new UTF8Encoding(false));
                }
            }
        }
    }

    private LogFileOutputHandler()
    {
        if (!Directory.Exists(m_Path))
            Directory.CreateDirectory(m_Path);
        else
        {
            var files = Directory.GetFiles(m_Path);

            if (files.Length > maxLogs)
            {
                // Sorts names in descending order and deletes everything past the first maxLogs;
                // for example, with 12 files the 10 greatest names stay and the other two are
                // deleted.
                Array.Sort(files, (string s, string s1) => s1.CompareTo(s));
                for (int i = maxLogs; i < files.Length; ++i)
                    File.Delete(files[i]);
            }
        }
    }

    public static LogFileOutputHandler Instance
    {
        get { return m_instance ?? (m_instance = new LogFileOutputHandler()); }
    }

    public void Dispose()
    {
        if (m_fileHandle != null)
        {
            m_fileHandle.Dispose();
            m_fileHandle = null;
        }
        // Dropping the singleton means the next Instance access builds a new one, with Active
        // false, and prunes the folder again.
        m_instance = null;
    }

    public void HandleLog(string _logString, string _stackTrace, LogType _type)
    {
        if (m_fileHandle != null)
        {
            // Each entry is the log type, the message, then the stack trace, flushed at once so
            // the file stays current even if the process stops.
            lock (m_fileHandle)
            {
                m_fileHandle.Write(_type.ToString());
                m_fileHandle.Write(" - ");
                m_fileHandle.Write(_logString);
                m_fileHandle.Write("\n");
                m_fileHandle.WriteLine(_stackTrace);
                m_fileHandle.Flush();
            }
        }
    }
}
