/*
 * Wraps a PlaygroundInitializer's facade to run login, logout, session, configuration and profile
 * calls. Init must run before anything else: it sets the setup flags, creates and registers
 * EventHandler, and publishes this object as Instance. The asynchronous calls return nothing; each
 * stores its future in a field of EventHandler, and Update pumps EventHandler once Init has run.
 * Login state is read live from the authentication client.
 */
using System;
using UnityEngine;
using Playground;

public class PlaygroundHandler
{
    private PlaygroundInitializer playground;
    /// <summary>
    /// Stays false until Init, so Update never touches EventHandler before it exists.
    /// </summary>
    private bool isInitialized = false;
    private bool configFetched = false;
    public PlaygroundHandler(PlaygroundInitializer pgInstance)
    {
        this.playground = pgInstance;
    }

    /// <summary>
    /// Assigned in Init; ResourceTransferService reads gateway URLs through it.
    /// </summary>
    public static PlaygroundHandler Instance { get; private set; }
    public PlaygroundEventHandler EventHandler { get; private set; }

	public void Init()
    {
        PlaygroundSetup.SetNeedInitializeUbiservices(false);
        PlaygroundSetup.SetWorkWithMsdk(true);
        Instance = this;
        EventHandler = new PlaygroundEventHandler();
        // The profile is asked for after each login; ProfileUI shows it when it arrives.
        EventHandler.OnLogin += GetUserProfile;
        playground.GetFacade().GetEventsClient().RegisterEventCallback(this.EventHandler);
        this.isInitialized = true;
    }

    public void FetchPlaygroundConfig()
    {
        Facade facade = playground.GetFacade();
        Debug.Log("" + facade + " _ " + (facade != null && facade.GetAuthenticationClient().IsAuthenticated()));

        // Without a facade or an authenticated user, no fetch starts and configFuture keeps its
        // previous value.
        if (facade != null && facade.GetAuthenticationClient().IsAuthenticated())
        {
            EventHandler.configFuture = facade.GetConfigurationClient().FetchConfig();
        }
    }

    public void BindUbiServiceFacade(IntPtr facadePointer)
    {
        Playground.PlaygroundSetup.BindUbiservicesFacadeFromAddress(facadePointer);
    }

    public void Login()
    {
        // A second call while authenticated does not relaunch the authentication flow.
        if (!LoggedIn)
        {
            playground.LaunchAuthentication();
        }
    }

    public void Logout()
    {
        if (LoggedIn)
        {
            EventHandler.logoutFuture = playground.GetFacade().GetAuthenticationClient().Logout();
        }
    }

    public bool LoggedIn
    {
        get
        {
            Facade facade = playground.GetFacade();
            return facade != null && facade.GetAuthenticationClient().IsAuthenticated();
        }
    }

    /// <summary>
    /// Unlike LoggedIn, this method and the accessors below do not check the facade for null, so
    /// they expect one to exist.
    /// </summary>
    public bool IsSessionValid()
    {
        return playground.GetFacade().GetAuthenticationClient().IsSessionValid();
    }

    public void RefreshSession()
    {
        EventHandler.sessionFuture = playground.GetFacade().GetAuthenticationClient().RefreshSession();
    }

    public String GetSessionID()
    {
        return playground.GetFacade().GetAuthenticationClient().GetSessionInfo().GetSessionId();
    }

    public bool IsSessionExpired()
    {
        return playground.GetFacade().GetAuthenticationClient().GetSessionInfo().IsExpired();
    }

    public SessionInfo GetSessionInfo()
    {
        return playground.GetFacade().GetAuthenticationClient().GetSessionInfo();
    }

    public void GetUserProfile()
    {
        // Each call replaces EventHandler.userFuture.
        EventHandler.userFuture = playground.GetFacade().GetProfileClient().GetUserProfile(new Playground.Guid(), 0x202);
    }

    public String GetUserAvatarUrl()
    {
        return playground.GetFacade().GetProfileClient().GetAvatarUrl();
    }

    public String GetServiceUrl(String serviceName, uint version)
    {
        return playground.GetFacade().GetConfigurationClient().GetGatewayResourcesUrl(serviceName, version);
    }

    public void Update()
    {
        if (isInitialized)
        {
            EventHandler.Update();
        }
    }
}
