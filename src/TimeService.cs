/*
 * Requests a timestamp from a remote time endpoint through Unity's WWW and logs either the error
 * or the response text.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeService
{
    public TimeService()
    {
    }

    /// <summary>
    /// Coroutine: yielding the WWW suspends it until the download finishes, so error and text are
    /// read only after completion.
    /// </summary>
    public IEnumerator Test()
    {
        WWW www = new WWW("http://time-service.example/time/stamp.php");
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
        }
    }

    public DateTime GetCurrentTime()
    {
        WWW www = new WWW("http://time-service.example/time/stamp.php");
       MonoBehaviour.FindObjectOfType<MonoBehaviour>().StartCoroutine(waitForWWW(www));
        Debug.Log(www.text);
        return new DateTime();
    }

    private IEnumerator waitForWWW(WWW www)
    {
        // isDone is logged before and after the yield to show the request state around the wait.
        Debug.Log(www.isDone);
        yield return www;

        Debug.Log(www.isDone);

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
        }
    }
}
