using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Supplies the current time, from a server timestamp once it arrives and from the device clock
/// until then.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager Instance { get; private set; }

    private int onlineTime;
    private bool onlineTimeReceived;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        WWW www = new WWW("http://time.example/time/stamp.php");
        // The coroutine runs on the first MonoBehaviour found in the scene, not necessarily on
        // this one.
        FindObjectOfType<MonoBehaviour>().StartCoroutine(WaitForWWW(www));
    }

    private IEnumerator WaitForWWW(WWW www)
    {
        yield return www;
        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            // The response must be a plain integer, read as Unix seconds; anything else leaves the
            // device clock in use.
            onlineTimeReceived = Int32.TryParse(www.text, out onlineTime);
        }
    }

    /// <summary>
    /// Adds the server seconds to the Unix epoch (UTC) and adds the time since app start.
    /// </summary>
    public DateTime CurrentTime()
    {
        if (onlineTimeReceived)
        {
            DateTime result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) + TimeSpan.FromSeconds(onlineTime) +
                              TimeSpan.FromSeconds(Time.realtimeSinceStartup);
            return result;
        }

        return DateTime.UtcNow;
    }
}
