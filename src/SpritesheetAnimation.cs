/*
 * Plays an explosion sheet that is loaded once from Resources and shared by all instances. It
 * shows each frame for two Updates and destroys the object after the last one; Start overrides
 * Frames, Loop and DestroyWhenFinished.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class SpritesheetAnimation : MonoBehaviour {

	public Sprite[] Frames;
	public bool Loop;
    public bool DestroyWhenFinished;
	
	private UnityEngine.UI.Image image;

	private int currentFrame = 0;
	private int delay = 0;
	
	private static Sprite[] Explosion { get; set; }

	public bool HasFinished {
		get { return currentFrame == Frames.Length; }
	}

	void Start (){
		if (Explosion == null) {
			Explosion = Resources.LoadAll<Sprite>("Effects/Materials/animation_sheets/testTileset");
		}
		image = GetComponent<UnityEngine.UI.Image>();
		Frames = Explosion;
		Loop = false;
		DestroyWhenFinished = true;
		image.sprite = Frames[currentFrame];
	}
	
	void Update(){
		if (image != null) {
			if (currentFrame < Frames.Length) {
				image.sprite = Frames[currentFrame];

				// delay goes 0 then 1, so the frame advances on every second call.
				if (delay < 1) {
					delay++;
				} else {
					if (Loop) {
						currentFrame = (currentFrame + 1) % Frames.Length;
					} else {
						currentFrame++;
					}
					delay = 0;
				}
			}
		}
		if (HasFinished && DestroyWhenFinished)
			Destroy(gameObject);
	}
}
