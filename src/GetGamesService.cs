/*
 * Asks the profile service which applications the signed-in user owns and reports through
 * OnServiceComplete whether the list contains ANNO6_APP_ID. HasHDGame is the entry point and runs
 * the HTTP GET in GetHDGame, which raises the event with the answer. On a WebException, HasHDGame
 * logs the server's error body and raises the event with false instead. The session supplies the
 * user id, ticket and session id used in the logs and headers.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

public class GetGamesService
{
	private string appId;
	private Playground.SessionInfo session;

	public delegate void ServiceComplete(bool userHasGame);
	public event ServiceComplete OnServiceComplete;

	public GetGamesService(Playground.SessionInfo sessionInfo)
	{
		appId = MSDKConfig.APPLICATION_ID_ANDROID;
		session = sessionInfo;
	}

	public void HasHDGame()
	{
		try {
			GetHDGame();
		} catch (WebException ex) {
			Debug.LogError("Critical error while trying to receive the games");
			Debug.LogError(ex);
			if (ex.Response != null) {
				// The error body is read only to log what the server returned, and closing the
				// response releases its connection.
				string responseFromServer = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
				Debug.Log(responseFromServer);
				ex.Response.Close();
			}
			// The owned game could not be confirmed, so the caller hears it is missing.
			if (OnServiceComplete != null) {
				OnServiceComplete(false);
			}
		}


    }

	private void GetHDGame()
	{
        string url = PlaygroundHandler.Instance.GetServiceUrl("profiles/applications", 2);
        Debug.Log("GetGames service calls url: " + url);
        Debug.Log("userid: " + session.GetUserId().GetString());

        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
		request.Method = "GET";
		request.Headers["Ubi-AppId"] = appId;
		request.Headers["Authorization"] = "Ubi_v1 t=" + session.GetTicket();
		request.Headers["Ubi-SessionId"] = session.GetSessionId();

        Debug.Log("request games for profile: " + session.GetUserId().GetString());
        // GetResponse is synchronous, so the caller's thread waits for the whole round trip before
        // the event can be raised.
        HttpWebResponse response = (HttpWebResponse) request.GetResponse();
		bool hasHD = false;
		using (StreamReader streamReader = new StreamReader(response.GetResponseStream())) {
			
			string result = streamReader.ReadToEnd();
            Debug.Log("Result of get game: " + result);

            //Make the JSON Object : get it for the dictionnary
            JSONObject json = new JSONObject(result, -2, false, false);
            // Expects a top-level applications array whose entries each carry an applicationId
            // string. The loop keeps scanning after a match, so duplicate entries change nothing.
            List<JSONObject> applications = json["applications"].list;

            foreach (JSONObject application in applications) {
                string applicationId = application["applicationId"].str;
                Debug.Log(applicationId + " == " + MSDKConfig.ANNO6_APP_ID + " = " + (applicationId == MSDKConfig.ANNO6_APP_ID));
                if (applicationId == MSDKConfig.ANNO6_APP_ID) {
                    hasHD = true;
                }
            }
        }
        Debug.Log("Has HD: " + hasHD);
        if(OnServiceComplete != null)
        {
            OnServiceComplete(hasHD);
        }
    }
}
