// Stand-in for Unity's Standard Assets image effect BlurOptimized: there is no rendering here, so it only keeps its settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public int downsample = 1;
		public float blurSize = 3.0f;
		public int blurIterations = 2;
		public Shader blurShader;

		public void OnDisable() { }
	}
}
