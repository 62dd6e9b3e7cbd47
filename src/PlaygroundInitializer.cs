/*
 * A Unity component that starts the native Playground service on Android through the Java
 * PlaygroundManager class, ticks its Facade every frame and tears it down when destroyed. Static
 * events let other code act before and after start and destroy. Each instance subscribes to the
 * post-start and pre-destroy events to register and unregister its event handler with the facade.
 * Before a flow opens, the chosen blur method covers the screen behind the native UI. The handler
 * undoes this when the flow closes, which also tracks whether authentication is running.
 */
using UnityEngine;
using Playground;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Class to facilitate launching and closing the Playground actions
/// </summary>
public class PlaygroundInitializer : MonoBehaviour
{
	/// <summary>
	/// Within this class only the Android id is used; it goes to the Java init call.
	/// </summary>
	public string applicationIdIOS;
	public string applicationIdAndroid;
	public string applicationIdWinPhone;
	public string applicationIdEditor;
	/// <summary>
	/// Passed to the Java init call together with the Android id.
	/// </summary>
	public string buildId;

	/// <summary>
	/// Passed as the third argument of the Java init call.
	/// </summary>
	public bool useDevForFirstParty = false;

	[Tooltip ("When changing this value, make sure the value in Assets/Editor/PlaygroundXcodeUpdatePostBuild.py is also updated.")]
	public string facebookAppId;

	/// <summary>
	/// BeforeLaunchingFlow sets kRunning for the authentication flow. AfterClosingFlow and
	/// DestroyPlayground set it back to kInitial.
	/// </summary>
	public enum LaunchingState
	{
		kInitial,
		kLaunching,
		kRunning
	}
	
	/// <summary>
	/// Makes SetupBlur add blur components only once, until DestroyBlur clears it.
	/// </summary>
	bool m_blurSetupped = false;

	/// <summary>
	/// BeforeLaunchingFlow branches on this value; None leaves the background untouched.
	/// </summary>
	public enum BlurMethod
	{
		UnityEffect,
		NativeAlgorithm,
		BlackFading,
		None
	}

	[Tooltip ("The background blur method when open playground native UI. Choose UnityEffect to use shader for bluring. Choose NativeAlgorithm to create a screen shot and blur it, then set it as background image. Or choose None if you want to implement your own effect.")]
	public BlurMethod blurMethod = BlurMethod.UnityEffect;
	
	/// <summary>
	/// StartPlayground passes this to Playground.Color in alpha, red, green, blue order.
	/// </summary>
	[Tooltip ("The color of playground native UI elements.")]
	public UnityEngine.Color32 highlightColor = new UnityEngine.Color32(67, 173, 230, 255);

	[Tooltip ("Email of test account for auto-login in editor mode.")]
	public string uplayEmailEditor = "testemail@xxx.com";

	[Tooltip ("Password of test account for auto-login in editor mode.")]
	public string uplayPasswordEditor = "testpassword";

	/// <summary>
	/// Null until StartPlayground runs and null again after DestroyPlayground; Update and
	/// DestroyPlayground check it.
	/// </summary>
	private Facade m_facade = null;
	private LaunchingState m_authenticationState = LaunchingState.kInitial;

	public LaunchingState AuthenticationState
	{
		get { return m_authenticationState; }
	}
	
	/// <summary>
	/// Objects that receive BlurOptimized components; DestroyBlur empties this list.
	/// </summary>
	public List<GameObject> Scenes = new List<GameObject>();

	/// <summary>
	/// Created on first use by the EventHandler property.
	/// </summary>
	private PlaygroundEventHandler m_flowEventHandler = null;
	
	/// <summary>
	/// Native call that copies screen pixels into a buffer; UseDefaultBlurEffectImpl logs a nonzero
	/// result as failure.
	/// </summary>
	[DllImport("openglscreenshot", EntryPoint="OpenGLScreenshotGetPixels")]
	private static extern int OpenGLScreenshotGetPixels(
			int x,
			int y,
			int width,
			int height,
			System.IntPtr buffer);
	
	/// <summary>
	/// These events are static, so every instance's handlers run whenever any instance starts or
	/// destroys Playground, until OnDestroy unsubscribes them.
	/// </summary>
	PlaygroundInitializer()
	{
		OnPostPlaygroundStart += new PostPlaygroundStart(RegisterEventHandler);
		OnPrePlaygroundDestroy += new PrePlaygroundDestroy(UnregisterEventHandler);
	}

	/// <summary>
	/// A new delegate for the same instance and method compares equal, so this removes the
	/// subscription made in the constructor.
	/// </summary>
	~PlaygroundInitializer()
	{
		OnPostPlaygroundStart -= new PostPlaygroundStart(RegisterEventHandler);
		OnPrePlaygroundDestroy -= new PrePlaygroundDestroy(UnregisterEventHandler);
	}

	/// <summary>
	/// Runs through OnPostPlaygroundStart, so the facade's flow events reach this instance's
	/// AfterClosingFlow.
	/// </summary>
	private void RegisterEventHandler(Facade facade)
	{
		facade.GetEventsClient().RegisterEventCallback(EventHandler);
	}

	/// <summary>
	/// Runs through OnPrePlaygroundDestroy, which DestroyPlayground raises while m_facade is still
	/// set.
	/// </summary>
	private void UnregisterEventHandler(Facade facade)
	{
		facade.GetEventsClient().UnregisterEventCallback(EventHandler);
	}

	/// <summary>
	/// Returns the same instance each time, so register and unregister hand the events client one
	/// object.
	/// </summary>
	private PlaygroundEventHandler EventHandler
	{
		get
		{
			if (null == m_flowEventHandler)
			{
				m_flowEventHandler = new PlaygroundEventHandler(this);
			}
			return m_flowEventHandler;
		}
	}
	
	/// <summary>
	/// Reads Unity's current Android activity from the UnityPlayer static field on every access.
	/// </summary>
	private AndroidJavaObject currentActivity {
		get {
			AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			return actClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	/// <summary>
	/// Raises the pre-start event, then loads the Java library, sets the activity and initialises
	/// the Java side. It then wraps the native facade pointer, applies the skin colour, sets up the
	/// social login and raises the post-start event.
	/// </summary>
	public void StartPlayground()
	{
		if (null != OnPrePlaygroundStart)
		{
			OnPrePlaygroundStart(this);
		}
		
		Playground.Color color = new Playground.Color(highlightColor.a,highlightColor.r,highlightColor.g,highlightColor.b);
		
		AndroidJavaClass playgroundManager = new AndroidJavaClass(
				"com.ubisoft.playground.presentation.PlaygroundManager");

		// Init the Playground from Java part
		// Load required libraries
		playgroundManager.CallStatic("loadLibrary","playground_java");
		
		// Set activity
		playgroundManager.CallStatic("setActivity", currentActivity);
		
		// Initialize java part
		// Need to call it before JNI_OnLoad() in case of an application invoked by the Player client.
		playgroundManager.CallStatic("init", applicationIdAndroid, buildId, useDevForFirstParty);
		
		// Get Facade from java
		long ptrFacade = playgroundManager.CallStatic<long>("getFacadeCPtr");
		System.IntPtr pFacade = new System.IntPtr(ptrFacade);
		m_facade = new Facade(pFacade, false);
		
		SkinConfig skin = new SkinConfig();
		skin.SetHighlightColor(color);
		// The skin's native pointer is turned into a 64-bit integer so it can be passed to the
		// Java call.
		long ptrSkin = ((System.IntPtr)SkinConfig.getCPtr(skin)).ToInt64();
		playgroundManager.CallStatic("updateSkin", ptrSkin);
		
		Playground.FirstParty.InitFacebook(facebookAppId);
		
		// Raised only after m_facade is set, so handlers such as RegisterEventHandler get a live
		// facade.
		if (null != OnPostPlaygroundStart)
		{
			OnPostPlaygroundStart(m_facade);
		}
	}	
	
	// should use instead of m_facade
	public Facade GetFacade()
	{
		// Returns null before StartPlayground or after DestroyPlayground.
		return m_facade;
	}
	
	public delegate void PrePlaygroundStart(PlaygroundInitializer playgroundInitializer);
	public delegate void PostPlaygroundStart(Facade facade);

	public delegate void PrePlaygroundDestroy(Facade facade);
	public delegate void PostPlaygroundDestroy();
	
	/// <summary>
	/// Static, so subscribers are shared by all instances.
	/// </summary>
	static public event PrePlaygroundStart OnPrePlaygroundStart;
	static public event PostPlaygroundStart OnPostPlaygroundStart;
	static public event PrePlaygroundDestroy OnPrePlaygroundDestroy;
	static public event PostPlaygroundDestroy OnPostPlaygroundDestroy;
	
	/// <summary>
	/// Teardown runs only when a facade exists, but the post-destroy event fires in every case.
	/// </summary>
	public void DestroyPlayground()
	{
		if (null != m_facade)
		{
			if (null != OnPrePlaygroundDestroy)
			{
				OnPrePlaygroundDestroy(m_facade);
			}
			
			// Also empties Scenes, so objects must be added again before a later blur.
			DestroyBlur();
			
			m_facade = null;
			m_authenticationState = LaunchingState.kInitial;
			
			Playground.FirstParty.UninitFacebook();
			
			AndroidJavaClass playgroundManager = new AndroidJavaClass(
					"com.ubisoft.playground.presentation.PlaygroundManager");
			playgroundManager.CallStatic("uninit");
		}
		
		if (null != OnPostPlaygroundDestroy)
		{
			OnPostPlaygroundDestroy();
		}
	}
	
	// Unity Lifecycle
	void Awake()
	{
		// Starting here sets the facade before this component's first Update.
		StartPlayground();
	}
	
	/// <summary>
	/// Adds a disabled BlurOptimized to each scene object with downsample 2, size 10 and 4
	/// iterations. A missing shader is only logged.
	/// </summary>
	void SetupBlur()
	{
		if (m_blurSetupped) return;
		
		foreach(var scene in Scenes) 
		{
			var blurEffect = scene.AddComponent< UnityStandardAssets.ImageEffects.BlurOptimized >();
			
			if (null != blurEffect)
			{
				blurEffect.downsample = 2;
				blurEffect.blurSize 	    = 10.0f;
				blurEffect.blurIterations = 4;
				blurEffect.blurShader = Shader.Find("Hidden/FastBlur");
				// Left off so the blur shows only once EnableUnityBlur(true) runs.
				blurEffect.enabled = false;
				
				if (null == blurEffect.blurShader)
				{
					Debug.Log("Cannot find blur shader");
				}
			}
			else
			{
				Debug.Log("Cannot instantiate BlurOptimized");
			}
		}
		
		m_blurSetupped = true;
	}
	
	/// <summary>
	/// Calls OnDisable on each effect before destroying it, then empties Scenes and clears the
	/// setup guard.
	/// </summary>
	void DestroyBlur() {
		
		foreach(var scene in Scenes) 
		{
			var blurEffect =  scene.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
			
			if (blurEffect != null)
			{
				blurEffect.OnDisable();
				Destroy(blurEffect);
			}
		}
		
		Scenes.Clear();
		
		m_blurSetupped = false;
	}
	
	/// <summary>
	/// Objects without a BlurOptimized component are skipped.
	/// </summary>
	void EnableUnityBlur(bool value)
	{
		foreach(var scene in Scenes) 
		{
			var blurEffect =  scene.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
			if (blurEffect != null)
			{
				blurEffect.enabled = value;
			}
		}			
	}
	
	/// <summary>
	/// Teardown comes first, so this instance's UnregisterEventHandler still runs through the
	/// pre-destroy event.
	/// </summary>
	void OnDestroy()
	{
		DestroyPlayground();
		OnPostPlaygroundStart -= new PostPlaygroundStart(RegisterEventHandler);
		OnPrePlaygroundDestroy -= new PrePlaygroundDestroy(UnregisterEventHandler);
	}


	/// <summary>
	/// Waits for the end of the frame, then reads the whole screen into one int per pixel. A
	/// 1080x1920 screen gives 2,073,600 ints, which go to the Java setBackground call.
	/// </summary>
	private IEnumerator UseDefaultBlurEffectImpl()
	{
		yield return new UnityEngine.WaitForEndOfFrame();
		
		var buffer = new int[Screen.width * Screen.height];
		
		// Starts unallocated so the finally block can check IsAllocated if Alloc throws.
		System.Runtime.InteropServices.GCHandle gcHandle = new System.Runtime.InteropServices.GCHandle();
		try 
		{
			// Pinning keeps the buffer in place while native code writes into it.
			gcHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			System.IntPtr addr = gcHandle.AddrOfPinnedObject();
			
			int result = OpenGLScreenshotGetPixels(0, 0, Screen.width, Screen.height, addr);
			
			if (0 != result)
			{
				Debug.LogWarning("Unable to obtain OpenGLScreenshot, result [" + result + "]");
			}
		}
		finally 
		{
			// In the finally block, so the buffer is sent even when the read failed or threw.
			var playgroundManager = new AndroidJavaObject("com.ubisoft.playground.presentation.PlaygroundManager");
			playgroundManager.CallStatic("setBackground", buffer, Screen.width, Screen.height);	
			if (gcHandle.IsAllocated)
			{
				gcHandle.Free();
			}
		}
	}
	
	/// <summary>
	/// Needs StartPlayground to have set m_facade; the background and state are prepared before the
	/// flow is asked for.
	/// </summary>
	public void LaunchAuthentication()
	{
		BeforeLaunchingFlow(Flows.kAuthenticationFlow);
		m_facade.GetFlowsClient().LaunchAuthenticationFlow();
	}
	
	/// <summary>
	/// Tells the activity that a flow is running, covers the screen by the blur method, and marks
	/// authentication as running.
	/// </summary>
	void BeforeLaunchingFlow(Flows flow)
	{
		currentActivity.Call("setPlaygroundFlowRunning", true);
		
		if (blurMethod == BlurMethod.UnityEffect)
		{
			SetupBlur();
			EnableUnityBlur(true);
		}	
		else if (blurMethod == BlurMethod.NativeAlgorithm)
		{
			var playgroundManager = new AndroidJavaObject("com.ubisoft.playground.presentation.PlaygroundManager");
			// A screenshot is taken only when the Java side reports no semi-transparent blur of
			// its own.
			if (!playgroundManager.CallStatic<bool>("hasSemiTransparentBlur"))
			{
				StartCoroutine(UseDefaultBlurEffectImpl());
			}
		}	
		else if (blurMethod == BlurMethod.BlackFading)
		{
			// Needs a BlackFade component on the same GameObject.
			GetComponent<BlackFade>().FadeIn();
		}
		
		if(flow == Flows.kAuthenticationFlow)
		{
			m_authenticationState = LaunchingState.kRunning;
		}
	}
	
	/// <summary>
	/// Undoes the blur or fade, tells the activity no flow is running, and resets the
	/// authentication state.
	/// </summary>
	void AfterClosingFlow(Flows flow)
	{				
		if (blurMethod == BlurMethod.UnityEffect)
		{
			EnableUnityBlur(false);
		}
		else if (blurMethod == BlurMethod.BlackFading)
		{
			GetComponent<BlackFade>().FadeOut();
		}
		
		currentActivity.Call("setPlaygroundFlowRunning", false);
		
		if(flow == Flows.kAuthenticationFlow)
		{
			m_authenticationState = LaunchingState.kInitial;
		}
	}

	public void Logout()
	{
		
	}	
	
	public void Update()
	{
		if (null != m_facade)
		{
			// Converts frame time to whole milliseconds, cut off rather than rounded: 0.0167 s
			// gives 16.
			ulong delta = (ulong)(Time.deltaTime * 1000.0f);
			m_facade.Update(delta);
		}
	}
	
	/// <summary>
	/// Forwards facade flow callbacks to the initializer that created it.
	/// </summary>
	private class PlaygroundEventHandler : EventHandlerInterface
	{
		public PlaygroundEventHandler(PlaygroundInitializer initializer)
		{
			m_initializer = initializer;
		}
		
		public override void OnFlowClosed( Flows flow)
		{
			m_initializer.AfterClosingFlow(flow);
		}

		/// <summary>
		/// Treated as an authentication flow launch, so the background is prepared and the state
		/// becomes kRunning.
		/// </summary>
		public override void OnTOSReacceptanceNeeded()
		{
			m_initializer.BeforeLaunchingFlow(Flows.kAuthenticationFlow);
		}
		
		private PlaygroundInitializer m_initializer;
	}
}
