/*
 * Records a particle effect as cropped frames with alpha, where alpha is recovered from the red
 * difference between the screen's right and left halves. After each camera render, a sizing pass
 * grows a box around every pixel with nonzero alpha until all particle systems finish or
 * MaxFramesCaptures is reached. The emitters are then rewound and replayed. Once they run, each
 * frame is cropped to that box and saved into a fresh numbered folder, either as its own PNG or in
 * one sprite sheet written when capture ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AlphaRecorder : MonoBehaviour
{
	/// <summary>
	/// Assigned to Time.captureFramerate, so game time advances 1/FrameRate seconds per rendered
	/// frame, however slow the capture is.
	/// </summary>
	public int FrameRate = 30;

	public int MaxFramesCaptures = 30;

	public bool exportSpriteSheet = true;

	string folder = "Output";

	string folderPath = string.Empty;

	/// <summary>
	/// Counts sizing frames, goes back to 0 when sizing ends, then counts captured frames and
	/// numbers their files.
	/// </summary>
	int frame;

	bool capturingSize = false;

	bool firstSizeTrack = true;

	/// <summary>
	/// Inclusive crop bounds in left-half pixels, seeded by the first hit. If no pixel ever has
	/// alpha they stay 0 and the crop is 1 by 1.
	/// </summary>
	int minX;
	int minY;
	int maxX;
	int maxY;

	bool emitterStarted = false;

	bool spriteSheetCreated = false;

	List<Texture2D> frames;

	void Start()
	{
		Time.captureFramerate = FrameRate;

		folderPath = folder;
		int folderIndex = 1;

		while(Directory.Exists(folderPath))
		{
			folderPath = folder + folderIndex;
			folderIndex++;
		}

		Directory.CreateDirectory(folderPath);

		capturingSize = true;

		frames = new List<Texture2D>();
	}

	void OnPostRender()
	{
		WaitForFrame();

		if (capturingSize)
		{
			CalculateSize();
			frame++;

			if (AllEmitterDone() || frame >= MaxFramesCaptures)
			{
				capturingSize = false;
				frame = 0;
				ResetEmitters();

				Debug.Log(string.Format("Calculated Size: {0}, {1}, {2}, {3}", minX, minY, maxX, maxY));
			}
		}
		else
		{
			if (!emitterStarted)
			{
				// The frame on which emitters are first seen running is skipped, not captured.
				// With no particle systems this never becomes true.
				emitterStarted = !AllEmitterDone();
				return;
			}

			if (!AllEmitterDone() && frame < MaxFramesCaptures)
			{
				Capture();
			}
			else if (!spriteSheetCreated && exportSpriteSheet)
			{
				Export();
			}
		}
	}

	void CalculateSize()
	{
		int width = Screen.width;
		int height = Screen.height;

		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		Texture2D result = new Texture2D(width / 2, height, TextureFormat.RGBAFloat, false);

		// From here width is the half-screen offset that pairs left pixel x with right pixel x +
		// width.
		width /= 2;

		for (int y = 0; y < result.height; y++)
		{
			for (int x = 0; x < result.width; x++)
			{
				Color texColor = tex.GetPixel(x + width, y);
				// Alpha is 1 minus the red difference: equal reds give 1, and a difference of 1
				// gives 0.
				float alpha = texColor.r - tex.GetPixel(x, y).r;

				alpha = 1.0f - alpha;

				if (alpha != 0)
				{
					if (firstSizeTrack)
					{
						firstSizeTrack = false;
						minX = maxX = x;
						minY = maxY = y;
					}

					if (x < minX)
					{
						minX = x;
					}

					if (x > maxX)
					{
						maxX = x;
					}

					if (y < minY)
					{
						minY = y;
					}

					if (y > maxY)
					{
						maxY = y;
					}
				}
			}
		}

		Destroy(tex);
		Destroy(result);
	}

	void Capture()
	{
		int width = Screen.width;
		int height = Screen.height;

		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		// Crop bounds include maxX and maxY, so the frame is (maxX - minX + 1) by (maxY - minY + 1)
		// pixels.
		Texture2D result = new Texture2D(maxX - minX + 1, maxY - minY + 1, TextureFormat.RGBAFloat, false);

		Color resultColor = Color.clear;

		width /= 2;

		for (int y = minY; y <= maxY; y++)
		{
			for (int x = minX; x <= maxX; x++)
			{
				Color texColor = tex.GetPixel(x + width, y);
				float alpha = texColor.r - tex.GetPixel(x, y).r;

				alpha = 1.0f - alpha;

				if (alpha == 0)
				{
					resultColor = Color.clear;
				}
				else
				{
					// Divides the left-half color by alpha: alpha 0.5 and red 0.3 store red 0.6.
					resultColor = (tex.GetPixel(x, y) / alpha);
				}

				resultColor.a = alpha;

				result.SetPixel(x - minX, y - minY, resultColor);
			}
		}

		if (!exportSpriteSheet)
		{
			byte[] bytes = result.EncodeToPNG();
			string filename = string.Format("{0}/frame{1}.png", folderPath, frame);
			File.WriteAllBytes(filename, bytes);
		}
		
		frames.Add(result);

		Destroy(tex);

		frame++;
	}

	void Export()
	{
		// 10 frames give ceil(sqrt 10) = 4 columns and ceil(10 / 4) = 3 rows, leaving two cells
		// transparent.
		int columns = (int)Mathf.Ceil(Mathf.Sqrt(frames.Count));
		int rows = (int) Mathf.Ceil((float)frames.Count / columns);

		int width = maxX - minX + 1;
		int height = maxY - minY + 1;

		Texture2D spritesheet = new Texture2D(width * columns, height * rows, TextureFormat.RGBAFloat, false);
		Color32[] pixels = new Color32[spritesheet.width * spritesheet.height];

		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = Color.clear;
		}

		spritesheet.SetPixels32(pixels);

		for (int i = 0; i < frames.Count; i++)
		{
			// Frame i sits at column i % columns and row i / columns from the bottom-left; with 4
			// columns, frame 5 starts at (width, height).
			CopyPixels(frames[i], spritesheet, (i % columns) * width, (i / columns) * height);
		}

		spritesheet.Apply();

		byte[] bytes = spritesheet.EncodeToPNG();
		string filename = string.Format("{0}/spritesheet.png", folderPath);

		File.WriteAllBytes(filename, bytes);

		spriteSheetCreated = true;

		Debug.Log("spritesheet created");
	}

	void CopyPixels(Texture2D src, Texture2D dest, int destX, int destY)
	{
		Color32[] pixels = src.GetPixels32();

		dest.SetPixels32(destX, destY, src.width, src.height, pixels);
	}

	void ResetEmitters()
	{
		FindObjectsOfType<ParticleSystem>().ToList().ForEach(p => p.time = 0);

		FindObjectsOfType<ParticleSystem>().ToList().ForEach(p => p.Play());
	}

	bool AllEmitterDone()
	{
		// An inactive object counts as done, and no systems at all also count as done.
		return FindObjectsOfType<ParticleSystem>().All(p => (!p.isPlaying && p.particleCount == 0) || !p.gameObject.activeInHierarchy);
	}

	IEnumerator WaitForFrame()
	{
		yield return new WaitForEndOfFrame();
	}
}
