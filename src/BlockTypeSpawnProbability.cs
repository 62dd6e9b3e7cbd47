/*
 * Records whether a block type spawns, whether it overrides a probability, and the keys of its
 * spawn curve. The keys are stored as a CustomKeyframe array so XML serialization can carry them.
 * NormalKeyframes converts between that array and Unity Keyframe arrays. SpawnCurve builds an
 * AnimationCurve from those keys on first read and keeps it.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class BlockTypeSpawnProbability {
	public BlockTypeSpawnProbability() {
	}
	public BlockTypeSpawnProbability(EBlockType blockType, bool spawnBlockType, bool overrideProbability, Keyframe[] frames = null) {
		BlockType = blockType;
		SpawnBlockType = spawnBlockType;
		OverrideProbability = overrideProbability;
		NormalKeyframes = frames;
	}

	public EBlockType BlockType{
		get;
		set;
	}

	public bool SpawnBlockType{
		get;
		set;
	}
	public bool OverrideProbability {
		get;
		set;
	}

	public CustomKeyframe[] Keyframes {
		get { return keyframes; }
		set { keyframes = value;}
	}

	/// <summary>
	/// The getter builds a new Keyframe array on every read, so editing the returned elements does
	/// not change the stored keys. XmlIgnore leaves this property out of XML, and Keyframes carries
	/// the same data instead.
	/// </summary>
	[XmlIgnore]
	public Keyframe[] NormalKeyframes {
		get {
			if (keyframes == null) {
				return null;
			} else {
				Keyframe[] normalKeyframes = new Keyframe[keyframes.Length];
				for (int i = 0; i < keyframes.Length; i++) {
					normalKeyframes[i] = keyframes[i].ToKeyframe();
				}
				return normalKeyframes;
			}
		}
		set {
			if (value == null) {
				keyframes = null;
			} else {
				keyframes = new CustomKeyframe[value.Length];
				for (int i = 0; i < value.Length; i++) {
					keyframes[i] = new CustomKeyframe(value[i]);
				}
			}
		}
	}

	private AnimationCurve spawnCurve;
	public AnimationCurve SpawnCurve {
		get{
			// The curve is cached on first read. Later assignments to NormalKeyframes or Keyframes
			// do not rebuild it.
			if (spawnCurve == null) { spawnCurve = new AnimationCurve(NormalKeyframes); }
			return spawnCurve;
		}
	}

	private CustomKeyframe[] keyframes;
}	
