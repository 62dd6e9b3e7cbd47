/*
 * Contract for taking one Unity log message with its stack trace and LogType.
 */
using UnityEngine;

public interface ILogOutputHandler
{
	void HandleLog(string _logString, string _stackTrace, LogType _type);
}
