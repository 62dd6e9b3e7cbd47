using UnityEngine;

public class CameraScript : MonoBehaviour {

	public Material ScanEffect;

	/// <summary>
	/// Runs the whole camera image through the ScanEffect material every frame.
	/// </summary>
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, ScanEffect);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
