/*
 * Plays frames cut from the Image's own texture by the shared SpriteSheetFactory. It advances a
 * fractional frame counter at FPS and shows the counter's whole part. Normal wraps, PingPong
 * reverses at either end, and PlayOnce stops at the last frame and can destroy the object.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class SpriteSheetAni : MonoBehaviour {
	public int Rows; 
	public int Columns; 
	public int Images; 
	public int FPS = 24; 
	public LoopType Type;
	public bool DestroyWhenFinished;
	private int shownFrame = -1;
	private bool isStopped = false;
	private UnityEngine.UI.Image image;
	private float currentFrame;
	private int playDir = 1;
	
	private List<Sprite> sprites;
	// Use this for initialization
	void Start () {
		image = GetComponent<UnityEngine.UI.Image>();
		sprites = GameObject.FindObjectOfType<SpriteSheetFactory>().GetSprites(image.sprite.texture, Rows, Columns, Images);
		SetSprite();
		isStopped = false;
	}
	
	// Update is called once per frame
	void Update () {
		currentFrame += FPS * Time.deltaTime * playDir;

		if(!isStopped){
			if(currentFrame >= Images){
				if(Type == LoopType.Normal){
					// For example, 10 Images at 24 FPS with a 0.5 s frame take the counter from 0
					// to 12, which wraps to 2.
					currentFrame -= Images;
				} else if(Type == LoopType.PingPong){
					currentFrame = Images -1 ;
					playDir *= -1;
				} else if(Type == LoopType.PlayOnce){
					isStopped = true;
					if (DestroyWhenFinished)
						Destroy(gameObject);
				}
			} else if (currentFrame < 0 && Type == LoopType.PingPong){
				currentFrame = 1;
				playDir *= -1;
            }
		}
		if(!isStopped && currentFrame < Images && currentFrame >= 0){
			SetSprite();
        }
	}
	void SetSprite(){

		// The Image is reassigned only when the whole part of the counter changes.
		if(shownFrame != (int) currentFrame){
			image.sprite = sprites[(int)currentFrame];
			shownFrame = (int) currentFrame;
		}
	}

	public bool HasFinished {
		get { return isStopped; }
	}
}
