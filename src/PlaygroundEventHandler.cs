/*
 * Turns Playground callbacks and pending futures into plain C# events for the game. Other code
 * stores a future in one of the four properties, and Update must then be called regularly. On each
 * call Update checks every set future, raises the matching event once it has finished successfully
 * and clears the property, so each completion is reported once. Failures of the user and config
 * futures are logged with their code and description and then cleared.
 */
using Playground;
using UnityEngine;

public class PlaygroundEventHandler : EventHandlerInterface
{
	private bool sendLoginEvent;
	public delegate void NotificationEvent();
	public event NotificationEvent OnLogin;
	public event NotificationEvent OnLogout;
	public event NotificationEvent OnSessionRefreshed;

	public delegate void UserDataEvent(UplayProfile client);
	public event UserDataEvent OnUserDataReceived;

	public FutureVoid logoutFuture { get; set; }
	public FutureVoid sessionFuture { get; set; }
	public FutureVoid configFuture { get; set; }
	public FutureUplayProfile userFuture { get; set; }
	
	public override void OnAuthenticationSucceeded(Credentials credentials)
	{
		base.OnAuthenticationSucceeded(credentials);
		TrackingDNA.Instance.setLoggedPlateform(credentials.GetCredentialsType().ToString());

		Debug.Log("[Playground Event]: User logged in with credentials: " + credentials.GetCredentialsType() + " valid: " + credentials.AreValid());
		// Login is only flagged here, and OnLogin is raised from the next Update call.
		sendLoginEvent = true;
	}

	public void Update()
	{
		if(logoutFuture != null)
		{
			if(!logoutFuture.IsProcessing() && logoutFuture.HasSucceeded())
			{
				// The future is cleared before OnLogout runs, so a handler that starts a new
				// logout keeps its new future.
				logoutFuture = null;
				if(OnLogout != null)
				{
					OnLogout();
				}
			}
		}

		if(userFuture != null)
		{
			if(!userFuture.IsProcessing() && userFuture.HasSucceeded())
			{	
				if(OnUserDataReceived != null)
				{
					OnUserDataReceived(userFuture.GetResult());
				}
				userFuture = null;
			}
			else if(!userFuture.IsProcessing() && userFuture.HasFailed())
			{
				Debug.LogWarning(userFuture.GetError().code + " - " + userFuture.GetError().description);
				userFuture = null;
			}
		}

		if(sessionFuture != null)
		{
			if(!sessionFuture.IsProcessing() && sessionFuture.HasSucceeded())
			{
				sessionFuture = null;
				if(OnSessionRefreshed != null)
				{
					OnSessionRefreshed();
				}
			}
		}

		if(configFuture != null)
		{
			if(!configFuture.IsProcessing() && configFuture.HasSucceeded())
			{
				configFuture = null;
				UnityEngine.Debug.Log("Got config!");
			}
			else if(!configFuture.IsProcessing() && configFuture.HasFailed())
			{
				Debug.LogWarning(configFuture.GetError().code + " - " + configFuture.GetError().description);
				configFuture = null;
			}
		}
		
		// The login event is raised after all futures have been checked in the same Update call.
		if(sendLoginEvent)
		{
			sendLoginEvent = false;
			if(OnLogin != null)
			{
				OnLogin();
			}
		}
	}

}
