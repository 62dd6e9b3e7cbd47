/*
 * Ends the current session on the server by sending an HTTP DELETE to the authentication sessions
 * endpoint with the session's ticket and id. Logout only logs a WebException, along with any error
 * body from the server, and returns nothing, so success shows up only in the log.
 */
using UnityEngine;
using System.IO;
using System.Net;

public class LogoutService
{
    private Playground.SessionInfo session;

    public LogoutService(Playground.SessionInfo sessionInfo)
    {
        session = sessionInfo;
    }

    public void Logout()
    {
        try {
            InternalLogout();
        } catch (WebException ex) {
            Debug.LogError("Critical error while Logout");
            Debug.LogError(ex);
            if (ex.Response != null) {
                string responseFromServer = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                Debug.Log(responseFromServer);
                ex.Response.Close();
            }
        }
    }

    private void InternalLogout()
    {
        string url = PlaygroundHandler.Instance.GetServiceUrl("authentication/sessions", 2);

        Debug.Log("Logout service calls url: " + url);

        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "DELETE";
        request.Headers["Ubi-AppId"] = MSDKConfig.ANNO6_APP_ID;
        request.Headers["Authorization"] = "ubi_v1 t=" + session.GetTicket();
        request.Headers["Ubi-SessionId"] = session.GetSessionId();
        request.ContentType = "application/json";
        
        // GetResponse blocks until the server answers, and an error HTTP status surfaces as the
        // WebException caught in Logout.
        HttpWebResponse response = (HttpWebResponse) request.GetResponse();
        using (StreamReader streamReader = new StreamReader(response.GetResponseStream())) {
            string result = streamReader.ReadToEnd();
            Debug.Log("Result send message: " + result);
        }
    }
}
