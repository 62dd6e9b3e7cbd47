/*
 * Bootstraps native services on Android. Awake loads the native libraries through
 * java.lang.Runtime and creates the playground, SDK and store handlers, and Start initializes the
 * playground. When the playground starts, the SDK is initialized; its completion only raises a
 * flag, and the next Update then initializes the store and both trackers. Each frame also updates
 * the playground and store, and focus changes are forwarded to the trackers.
 */
using UnityEngine;

public class UbiServiceHandler : MonoBehaviour {

	private PlaygroundHandler			playground;
	private MSDKHandler 				msdk;
	private Store						dynamicStore;
	private bool						initOnNextUpdate;
	
	public void Awake()
	{
		//java side library loading
		AndroidJavaClass runtimeClass = new AndroidJavaClass("java.lang.Runtime");
		// Libraries load in Awake, in the order listed, before Start calls playground.Init.
		AndroidJavaObject runtimeInstance = runtimeClass.CallStatic<AndroidJavaObject>("getRuntime");
		runtimeInstance.Call("loadLibrary", "simpleEAL");
		runtimeInstance.Call("loadLibrary", "ubiservices");
		runtimeInstance.Call("loadLibrary", "mobilesdk");
		
		runtimeInstance.Call("loadLibrary", "stlport_shared");
		runtimeInstance.Call("loadLibrary", "openglscreenshot");
		
		runtimeInstance.Call("loadLibrary", "playground");
		runtimeInstance.Call("loadLibrary", "playground_java");
		runtimeInstance.Call("loadLibrary", "playground_csharp");
		
		msdk = new MSDKHandler();
		dynamicStore = new Store();
		
		playground = new PlaygroundHandler(GetComponent<PlaygroundInitializer>());

		// Static events tie the SDK to the playground's lifetime: it starts after the playground
		// starts and uninitializes when the playground is destroyed.
		PlaygroundInitializer.OnPostPlaygroundStart += InitializeMsdk;
		PlaygroundInitializer.OnPostPlaygroundDestroy += UninitializeMsdk;
	}

	public void Start()
	{
		playground.Init();
	}
	
	void InitializeMsdk(Playground.Facade facade)
	{
		UnityEngine.Debug.Log("InitializeMsdk called");
		PlaygroundInitializer initializer = GetComponent<PlaygroundInitializer>();
		msdk.OnMSDKInitComplete += OnMSDKInitComplete;
		msdk.Init(initializer.buildId);
	}
	
	void UninitializeMsdk()
	{
		MSDK.msdk_Uninit();
	}
	
	void OnMSDKInitComplete()
	{
		UnityEngine.Debug.Log("MSDK Init complete!");
		//calling "Init" directly sometimes cause slow device to crash
		//assumtion is that MSDK is not totally initialized at first Update calls
		//cheap fix is to wait for the next update before calling Init.
		initOnNextUpdate = true;
	}
	
	void Init()
	{
		dynamicStore.init();
		TrackingFlurry.Instance.Init();
		TrackingDNA.Instance.Init();
	}
	
	public void Update()
	{	
		if(initOnNextUpdate)
		{
			// Cleared before Init so each completion runs Init only once.
			initOnNextUpdate = false;
			Init();
		}
		
		playground.Update();
		dynamicStore.Update();
	}
	
	void OnApplicationFocus(bool focus)
	{		
		// TrackingFlurry is not a component, so this forwarding is how it learns of focus changes;
		// TrackingFlurry.Instance is also built here if nothing touched it yet.
		TrackingFlurry.Instance.OnApplicationFocus(focus);
		TrackingDNA.Instance.OnApplicationFocus(focus);
	}
}
