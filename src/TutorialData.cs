using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Tutorial Data
/// Save and Load tutorial data via PlayerPrefs
/// </summary>
public class TutorialData
{
	/// <summary>
	/// Set the throw away TutorialData
	/// </summary>
	private TutorialData() { this.Reset(); }

	/// <summary>
	/// Player prefs key for the tutorial data contents
	/// </summary>
	private static String PlayerPrefsKey = "TutorialData";

	/// <summary>
	/// The instance of TutorialData
	/// Using this variable is unrecommended because it only load the PlayerPrefs once. Only TutorialManager should use it.
	/// </summary>
	private static TutorialData instance = null;

	/// <summary>
	/// Gets the single instance of TutorialData
	/// </summary>
	/// <value>The instance</value>
	public static TutorialData Instance
	{
		get
		{
			// Loaded lazily on first access and cached afterwards, so later PlayerPrefs changes
			// are not seen here.
			if (instance == null) instance = TutorialData.Load();
			return instance;
		}
	}

	/// <returns>true if the tutorial enabled</returns>
	/// <value>true if the tutorial enabled</value>
	public bool IsEnabled { get; set; }
	/// <returns>The current tutorial step</returns>
	/// <value>The current tutorial step</value>
	public ETutorialStep CurrentStep { get; set; }
	/// <returns>The progress of the current tutorial step</returns>
	/// <value>The progress of the current tutorial step</value>
	public int CurrentProgress { get; set; }
	/// <returns>The list of unique event which has been triggered</returns>
	/// <value>The list of unique event which has been triggered</value>
	public List<TutorialUniqueEventData> UniqueEventProgress { get; set; }

	/// <summary>
	/// Reset the current tutorial progress.
	/// This function doesn't save the reset values to PlayerPrefs.
	/// </summary>
	public void Reset()
	{
		CurrentStep = ETutorialStep.Welcome;
		CurrentProgress = 0;
		IsEnabled = true;
		UniqueEventProgress = new List<TutorialUniqueEventData>();
	}

	/// <summary>
	/// Load the tutorial progress.
	/// </summary>
	/// <returns>The load.</returns>
	private static TutorialData Load()
	{
		try
		{
			// No saved key means a first run, and the fresh defaults from Reset are returned.
			if (PlayerPrefs.HasKey(TutorialData.PlayerPrefsKey))
			{
				TutorialData temp;

				using (StringReader reader = new StringReader(PlayerPrefs.GetString(TutorialData.PlayerPrefsKey)))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(TutorialData));
					temp = serializer.Deserialize(reader) as TutorialData;
				}

				// A deserialized null falls back to defaults instead of leaving Instance null.
				return temp ?? new TutorialData();
			}
		}
		catch (Exception e)
		{
			// Any parse failure is logged and swallowed, so corrupt data silently restarts the
			// tutorial from Welcome.
			Debug.LogError(e.Message);
			if (e.InnerException != null) Debug.Log(e.InnerException.Message);
		}

		return new TutorialData();
	}

	/// <summary>
	/// Save the given tutorial data to PlayerPrefs.
	/// </summary>
	/// <param name="target">Target.</param>
	public static void Save(TutorialData target)
	{
		try
		{
			using (StringWriter textWriter = new StringWriter())
			{
				XmlSerializer serializer = new XmlSerializer(typeof(TutorialData));
				serializer.Serialize(textWriter, target);
				// Only sets the value in PlayerPrefs; nothing here calls PlayerPrefs.Save to flush
				// it to disk.
				PlayerPrefs.SetString(TutorialData.PlayerPrefsKey, textWriter.ToString());
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
			if (e.InnerException != null) Debug.Log(e.InnerException.Message);
		}
	}
}

/// <summary>
/// Tutorial unique event data.
/// Store if the event already triggered and which event type
/// </summary>
[Serializable]
public class TutorialUniqueEventData
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TutorialUniqueEventData"/> class.
	/// Use when serializing events
	/// </summary>
	public TutorialUniqueEventData() { }

	/// <summary>
	/// Initializes a new instance of the <see cref="TutorialUniqueEventData"/> class.
	/// </summary>
	/// <param name="gameAction">Game action.</param>
	/// <param name="eventType">Event type.</param>
	public TutorialUniqueEventData(EGameAction gameAction, Type eventType)
	{
		this.GameAction = gameAction;
		this.EventType = eventType;
		this.HasTriggered = false;
	}

	/// <returns>The game action</returns>
	/// <value>The game action</value>
	public EGameAction GameAction { get; set; }

	/// <returns>The type of the event</returns>
	/// <value>The type of the event; not saved, as XmlSerializer cannot write a Type</value>
	[XmlIgnore]
	public Type EventType { get; set; }

	/// <returns><c>true</c>, if the event had already triggered, <c>false</c> otherwise.</returns>
	/// <value><c>true</c>, if the event had already triggered, <c>false</c> otherwise.</value>
	public Boolean HasTriggered { get; set; }
}
