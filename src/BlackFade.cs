/*
 * Draws a full-screen texture whose alpha Update eases toward 0.8 or toward 0; FadeIn and FadeOut
 * only choose the direction, and nothing is drawn while alpha is 0.
 */
using UnityEngine;

public class BlackFade : MonoBehaviour
{
	public Texture2D FadeTexture;

	private const float fadeSpeed=0.7f;
	private const float maxAlpha=0.8f;
	private const int drawDepth=-1000;

	private float alpha;
	private bool fadeIn;
	private bool fadeOut;

	public void Update() {
		if (fadeIn) {
			// This rate covers the whole 0 to 0.8 range in 0.7 seconds; at 60 frames per second
			// each frame adds about 0.019.
			alpha+=Time.deltaTime/fadeSpeed*maxAlpha;
			if (alpha>maxAlpha) {
				alpha=maxAlpha;
				fadeIn=false;
			}
		} else if (fadeOut) {
			alpha-=Time.deltaTime/fadeSpeed*maxAlpha;
			if (alpha<0) {
				alpha=0;
				fadeOut=false;
			}
		}
	}

	public void OnGUI() {
		if (alpha!=0) {
			GUI.depth=drawDepth;
			Color color=GUI.color;
			GUI.color=new Color(color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
		}
	}

	public void FadeIn() {
		fadeIn=true;
		fadeOut=false;
	}

	public void FadeOut() {
		fadeIn=false;
		fadeOut=true;
	}
}
