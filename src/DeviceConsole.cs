/*
 * Shows an on-screen log console drawn with IMGUI. Start registers the single Instance and hooks
 * Unity's log callback into the three-argument Log, which stores each message with its stack trace
 * once and turns the console on for errors and exceptions. The tagged Log lets a caller keep one
 * line per tag that is overwritten in place. Update eases a visibility factor toward the enabled
 * state and scrolls with drag momentum. OnGUI draws entries colored by log type in a bottom panel
 * whose height is scaled by that factor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A value type, so Log must write a modified copy back into the list for UpdateText to stick.
/// </summary>
public struct ConsoleLog
{
	public ConsoleLog(string text, LogType consoleLogType, string tag)
	{
		Text = text;
		ConsoleLogType = consoleLogType;
		Tag = tag;
	}

	public ConsoleLog(string text, LogType consoleLogType)
	{
		Text = text;
		ConsoleLogType = consoleLogType;
		Tag = string.Empty;
	}

	public string Tag { get; private set; }

	public string Text { get; private set; }

	public LogType ConsoleLogType { get; private set; }

	public void UpdateText(string newText)
	{
		Text = newText;
	}
}

public class DeviceConsole : MonoBehaviour
{
	public static DeviceConsole Instance;

	public bool IsEnabled = true;

	public List<ConsoleLog> Logs { get; private set; }

	public int MaxLineCount = 6;

	/// <summary>
	/// Eases between 0 and 1, scales the panel height, and hides the panel below 0.01.
	/// </summary>
	float visibility;

	public int Lines;
	
	public float Height { get; private set; }

	public Vector2 ScrollSpeed = Vector2.zero;
	public Vector2 ScrollPosition = Vector2.zero;
	
	public static void Log(string text, LogType consoleLogType = LogType.Error, string tag = "")
	{
		if(Instance == null || !Instance.IsEnabled)
		{
			return;
		}

		// With a tag, an existing entry with that tag gets its text replaced and keeps its
		// original log type, instead of a new line being added.
		if (tag != string.Empty)
		{
			bool newLog = true;

			for (int i = 0; i < Instance.Logs.Count; i++)
			{
				ConsoleLog log = Instance.Logs[i];

				if (log.Tag != string.Empty && log.Tag.Equals(tag))
				{
					log.UpdateText(text);
					// Writes the copy back, since indexing the list returns a copy of the struct.
					Instance.Logs[i] = log;

					newLog = false;
					break;
				}
			}

			if (newLog)
			{
				Instance.Logs.Add(new ConsoleLog(text, consoleLogType, tag));
				// Scrolls 50 units per line and counts at least MaxLineCount lines: 3 logs with
				// MaxLineCount 6 give y = 300.
				Instance.ScrollPosition = new Vector2(0, Mathf.Max(Instance.Logs.Count, Instance.MaxLineCount) * 50);
			}
		}
		else
		{
			Instance.Logs.Add(new ConsoleLog(text, consoleLogType, tag));
			Instance.ScrollPosition = new Vector2(0, Mathf.Max(Instance.Logs.Count, Instance.MaxLineCount) * 50);
		}
	}

	public static void Log(string text, string stackTrace, LogType type) {
		// By precedence this reads Instance == null || (!IsEnabled && not exception && not error),
		// so errors and exceptions pass while disabled and then turn the console on.
		if(Instance == null || !Instance.IsEnabled && type != LogType.Exception && type != LogType.Error)
		{
			return;
		}

		if (type == LogType.Exception || type == LogType.Error)
		{
			Instance.IsEnabled = true;
		}

		// An identical text plus stack trace already stored is dropped, so a repeating message
		// appears once.
		foreach(ConsoleLog log in Instance.Logs)
		{
			if(log.Text == text + "\n" + stackTrace)
			{
				return;
			}
		}

		Instance.Logs.Add(new ConsoleLog(text + "\n" + stackTrace, type));
	}

	void Start () {
		// Messages logged before this runs are dropped, because Instance is still null.
		Instance = this;
		Logs = new List<ConsoleLog>();
		Application.logMessageReceived += Log;
	}

	void Update () {
		
		if(IsEnabled)
		{
			// Moves a third of the remaining distance each frame: from 0 it goes 0.33, 0.56, 0.70.
			visibility += (1.0f - visibility) / 3.0f;
		}
		else
		{
			visibility -= visibility / 3.0f;
		}

		if (InputHandler.DeltaDrag.magnitude > 0)
		{
			ScrollSpeed = InputHandler.DeltaDrag;
		}
		else
		{
			// Without drag, the speed decays by 1/30 each frame, which gives momentum.
			ScrollSpeed -= ScrollSpeed / 30.0f;
		}

		ScrollPosition += ScrollSpeed;
	}

	void OnGUI () {
		
		if(!IsEnabled)
		{
			return;
		}

		float lines = 0;

		foreach(ConsoleLog log in Logs)
		{
			// Measured in pixels: each entry's wrapped height at screen width, plus a 10-pixel gap
			// per entry below.
			lines += GUI.skin.label.CalcHeight(new GUIContent(log.Text), Screen.width);
		}

		lines += Logs.Count * 10;

		Height = lines * visibility;

		if (visibility > 0.01f)
		{
			GUI.Box(new Rect(0, Screen.height - Height, Screen.width, Height), string.Empty);

			// The content rect uses the unscaled total, so the view clips while the panel is still
			// growing.
			ScrollPosition = GUI.BeginScrollView(new Rect(0, Screen.height - Height, Screen.width, Height), ScrollPosition, new Rect(0, 0, Screen.width - GUI.skin.verticalScrollbar.fixedWidth, lines));

			float accumulatedHeight = 0;
			float cHeight = 0;

			for (int i = 0; i < Logs.Count; i++)
			{
				cHeight = GUI.skin.label.CalcHeight(new GUIContent(Logs[i].Text), Screen.width);

				switch(Logs[i].ConsoleLogType)
				{
					case LogType.Error:
						GUI.contentColor = Color.red;
						break;
					case LogType.Assert:
						GUI.contentColor = Color.cyan;
						break;
					case LogType.Warning:
						GUI.contentColor = Color.yellow;
						break;
					case LogType.Log:
						GUI.contentColor = Color.white;
						break;
					case LogType.Exception:
						GUI.contentColor = Color.red;
						break;
				}

				GUI.Label(new Rect(10.0f, 5.0f + accumulatedHeight, Screen.width, cHeight), Logs[i].Text);

				GUI.contentColor = Color.white;

				// Uses the same 10-unit gap as the total, so the labels fill exactly lines.
				accumulatedHeight += cHeight + 10;
			}

			GUI.EndScrollView();
		}
	}
}
