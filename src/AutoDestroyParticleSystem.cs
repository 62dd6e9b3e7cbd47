/*
 * Each frame, removes this component, not its object, once the assigned particle system is no
 * longer alive.
 */
using UnityEngine;

public class AutoDestroyParticleSystem : MonoBehaviour
{
	public ParticleSystem ParticleSystem { get; set; }

	public void Update()
	{
		if (!ParticleSystem.IsAlive())
		{
			Destroy(this);
		}
	}
}
