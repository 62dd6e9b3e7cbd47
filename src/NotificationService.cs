/*
 * Posts companion notifications to the signed-in user's profile. SendCompanionLinked and
 * SendResourcesUpdated each pass their notification type to SendMessage. SendMessage builds the
 * profile notifications URL, sends a JSON body with the type and the game's space id, and logs the
 * reply. Both public methods catch WebException, log it with any error body, and return without
 * reporting failure, so callers cannot tell whether the notification arrived. Each request blocks
 * the calling thread until the server answers.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;

public class NotificationService
{
    private const string companionLinked = "COMPANION_LINKED";
    private const string companionResourcesUpdated = "COMPANION_RESOURCES_UPDATED";
    private Playground.SessionInfo session;

    public NotificationService(Playground.SessionInfo sessionInfo)
    {
        session = sessionInfo;
    }

    public void SendCompanionLinked()
    {
        try {
            SendMessage(companionLinked);
        } catch (WebException ex) {
            Debug.LogError("Critical error while sending the notification 'companionLinked'!");
            Debug.LogError(ex);
            if (ex.Response != null) {
                string responseFromServer = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                Debug.Log(responseFromServer);
                ex.Response.Close();
            }
        }
    }

    public void SendResourcesUpdated()
    {
        try {
            SendMessage(companionResourcesUpdated);
        } catch (WebException ex) {
            Debug.LogError("Critical error while sending the notification 'companionResourcesUpdated'!");
            Debug.LogError(ex);
            if (ex.Response != null) {
                string responseFromServer = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                Debug.Log(responseFromServer);
                ex.Response.Close();
            }
        }
    }

    private void SendMessage(string type)
    {
        string url = PlaygroundHandler.Instance.GetServiceUrl("profiles/notifications", 2);
        // The service URL template carries a {profileId} placeholder filled with the session's
        // user id, and Replace leaves the URL as it is if the placeholder is absent.
        url = url.Replace("{profileId}", session.GetUserId().GetString());
        Debug.Log("Notification service calls url: " + url);

        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "POST";
        request.Headers["Ubi-AppId"] = MSDKConfig.ANNO6_APP_ID;
        request.Headers["Authorization"] = "ubi_v1 t=" + session.GetTicket();
        request.Headers["Ubi-SessionId"] = session.GetSessionId();
        request.ContentType = "application/json";

        JSONObject body = new JSONObject();
        // deliveryConfirmation is true for every notification, and content is given the text {}.
        body.AddField("deliveryConfirmation", true);
        body.AddField("notificationType", type);
        body.AddField("spaceId", MSDKConfig.ANNO6_SPACE_ID);
        body.AddField("content", "{}");

        string json = body.ToString();
        Debug.Log(json);
        // The body has to be written and the request stream closed before GetResponse is called,
        // and the using block does the closing.
        using (var streamWriter = new StreamWriter(request.GetRequestStream())) {
            streamWriter.Write(json);
            streamWriter.Flush();
        }
        
        HttpWebResponse response = (HttpWebResponse) request.GetResponse();
        using (StreamReader streamReader = new StreamReader(response.GetResponseStream())) {
            string result = streamReader.ReadToEnd();
            Debug.Log("Result send message: " + result);
        }
    }
}
