/*
 * Adds resource amounts to a "resources" entity on the user's profile through blocking HTTP calls.
 * SendResources reads the current entity with a GET, adds the amounts locally, then either creates
 * the entity with a POST or replaces it with a PUT carrying the revision it read. Every request is
 * authenticated with the ticket and session id of the SessionInfo given at construction. URLs come
 * from PlaygroundHandler.Instance, so that handler must be initialised first. Subscribers to
 * OnServiceComplete are called after a create or update response has been read.
 */
using System;
using UnityEngine;
using System.Net;
using System.Text;
using System.IO;
using Playground;

public class ResourceTransferService
{
	/// <summary>
	/// The Android application id is sent as the app id header whatever the platform.
	/// </summary>
	private string appId;
    private SessionInfo session;

    public delegate void ServiceComplete();
    /// <summary>
    /// Backing delegate for OnServiceComplete; the synchronized accessors serialise add and remove
    /// on this instance.
    /// </summary>
    ServiceComplete df;

    public event ServiceComplete OnServiceComplete
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            df += value;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            df -= value;
        }
    }

	public ResourceTransferService(SessionInfo sessionInfo)
	{
		this.appId = MSDKConfig.APPLICATION_ID_ANDROID;
        this.session = sessionInfo;
	}

    /// <summary>
    /// Callers get no result back; success shows only through OnServiceComplete.
    /// </summary>
    public void SendResources(int iridium, int nanotubes, int petrochemicals, int magnetites)
    {
        try
        {
            ResourceEntityWrapper eResource = GetEntity();
            eResource.Add(iridium, nanotubes, petrochemicals, magnetites);

            // IsEmpty still reflects the GET result after Add, so it chooses between create and
            // update.
            if (eResource.IsEmpty)
            {
                CreateEntity(eResource);
            }
            else
            {
                UpdateEntity(eResource);
            }
        }
        catch (WebException ex)
        {
            // GetResponse throws WebException for failed connections and error statuses; only that
            // type is caught here, so other exceptions reach the caller.
            Debug.LogError("Critical error while transfering resources!");
            Debug.LogError(ex);

            // Response is null when no server reply arrived, such as on a connection failure;
            // otherwise its body is logged and the response closed.
            if (ex.Response != null)
            {
                String response = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                Debug.Log(response);
                ex.Response.Close();
            }
        }
    }

    private ResourceEntityWrapper GetEntity()
    {
        String url = PlaygroundHandler.Instance.GetServiceUrl("profiles/entities", 2);
        // The gateway URL holds a {profileId} placeholder that is filled with the session's user
        // id.
        url = url.Replace("{profileId}", session.GetUserId().GetString());
        // The type filter limits the listing to resources entities, and the wrapper reads the
        // first of them.
        url += "?type=resources";

        Debug.Log("Get entity url: " + url);

        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
        httpRequest.Method = "GET";
        httpRequest.Headers["Ubi-AppId"] = this.appId;
        // The same three headers are set on every request in this class.
        httpRequest.Headers["Authorization"] = "ubi_v1 t=" + session.GetTicket();
        httpRequest.Headers["Ubi-SessionId"] = session.GetSessionId();

        HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
        using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            string result = streamReader.ReadToEnd();
            Debug.Log("Result get: " + result);

            return new ResourceEntityWrapper(result);
        }
    }

    private void CreateEntity(ResourceEntityWrapper entity)
    {
        String url = PlaygroundHandler.Instance.GetServiceUrl("profiles/entities", 2);
        url = url.Replace("{profileId}", session.GetUserId().GetString());

        Debug.Log("ResourceTransfer service calls url: " + url);

        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
        httpRequest.Method = "POST";
        httpRequest.Headers["Ubi-AppId"] = this.appId;
        httpRequest.Headers["Authorization"] = "ubi_v1 t=" + session.GetTicket();
        httpRequest.Headers["Ubi-SessionId"] = session.GetSessionId();
        httpRequest.ContentType = "application/json";

        // The body names the space, entity name, tags and type, and ToJSON supplies obj as a
        // "resources" object.
        JSONObject jsonTags = new JSONObject(JSONObject.Type.ARRAY);
        jsonTags.Add("Companion");

        JSONObject jsonBody = new JSONObject();
        jsonBody.AddField("spaceId", MSDKConfig.SPACE_ID_ANDROID);
        jsonBody.AddField("name", "resources");
        jsonBody.AddField("tags", jsonTags);
        jsonBody.AddField("type", "resources");
        jsonBody.AddField("obj", entity.ToJSON());

        // The body must be fully written and the writer closed before GetResponse, which sends the
        // request.
        using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
        {
            streamWriter.Write(jsonBody.ToString());
            streamWriter.Flush();
        }

        HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
        using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            string result = streamReader.ReadToEnd();
            Debug.Log("Result create: " + result);

            // df is null when nothing has subscribed; the check avoids a NullReferenceException.
            if (df != null)
            {
                df();
            }
        }
    }

    private void UpdateEntity(ResourceEntityWrapper entity)
    {
        // Updates use the single-entity endpoint, whose URL holds an {entityId} placeholder filled
        // from the GET result.
        String url = PlaygroundHandler.Instance.GetServiceUrl("profiles/entity", 2);
        url = url.Replace("{entityId}", entity.EntityID);

        Debug.Log("ResourceTransfer service calls url: " + url);

        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
        httpRequest.Method = "PUT";
        httpRequest.Headers["Ubi-AppId"] = this.appId;
        httpRequest.Headers["Authorization"] = "ubi_v1 t=" + session.GetTicket();
        httpRequest.Headers["Ubi-SessionId"] = session.GetSessionId();
        httpRequest.ContentType = "application/json";

        JSONObject jsonTags = new JSONObject(JSONObject.Type.ARRAY);
        jsonTags.Add("Companion");

        JSONObject jsonBody = new JSONObject();
        jsonBody.AddField("spaceId", MSDKConfig.SPACE_ID_ANDROID);
        jsonBody.AddField("name", "resources");
        // Unlike the create body, the update body carries the revision read by GetEntity.
        jsonBody.AddField("revision", entity.Revision);
        jsonBody.AddField("tags", jsonTags);
        jsonBody.AddField("type", "resources");
        jsonBody.AddField("obj", entity.ToJSON());

        using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
        {
            Debug.Log(jsonBody.ToString());
            streamWriter.Write(jsonBody.ToString());
            streamWriter.Flush();
        }

        HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
        using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            string result = streamReader.ReadToEnd();
            Debug.Log("Result update: " + result);

            if (df != null)
            {
                df();
            }
        }
    }
}
