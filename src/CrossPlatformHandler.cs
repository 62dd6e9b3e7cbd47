using UnityEngine;

public class CrossPlatformHandler : MonoBehaviour {
	void Start() {
#if UNITY_IOS
		Handheld.SetActivityIndicatorStyle(UnityEngine.iOS.ActivityIndicatorStyle.Gray);
#endif
	}

	void Update() {
		
	}
}
