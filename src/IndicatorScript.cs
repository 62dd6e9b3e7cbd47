/*
 * Drives a particle-system indicator. It recolours its particles between a primary and a secondary
 * colour. Each frame it sizes the particles by how directly its forward axis faces the camera,
 * measured from its parent AsteroidBase. It also spawns child floating indicators and tracks them
 * in a queue, which Start creates, so SpawnFloatingIndicator needs Start to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IndicatorScript : MonoBehaviour {

    public Transform FloatingIndicator;
    public Transform ElementDestructionBoulders;

    public Color PrimaryColor = Color.white;
    public Color SecondaryColor = Color.white;

    private Queue<Transform> FloatingIndicatorQueue;

	// Use this for initialization
	void Start () {
        FloatingIndicatorQueue = new Queue<Transform>();
        UsePrimaryColor ();
	}

    /// <summary>
    /// This overload can run before Start. It applies the primary colour at once, and Start then
    /// applies it again.
    /// </summary>
    public void Initialize(Color primaryColor, Color secondaryColor) {
        PrimaryColor = primaryColor;
        SecondaryColor = secondaryColor;
        UsePrimaryColor();

        name = "Indicator";
    }

    public void Initialize() {
        name = "Indicator";
    }

    public void UsePrimaryColor() {
        transform.GetComponent<ParticleSystem>().startColor = PrimaryColor;
        // Setting startColor only affects particles emitted later, so the live particles are
        // copied out, recoloured and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount];
        GetComponent<ParticleSystem>().GetParticles(particles);

        for(int i = 0; i < particles.Length; i++){
            particles[i].color = PrimaryColor;
        }

        GetComponent<ParticleSystem>().SetParticles(particles, particles.Length);
    }

    public void UseSecondaryColor() {
		transform.GetComponent<ParticleSystem>().startColor = SecondaryColor;
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount];
		GetComponent<ParticleSystem>().GetParticles(particles);

		for(int i = 0; i < particles.Length; i++){
			particles[i].color = SecondaryColor;
		}

		GetComponent<ParticleSystem>().SetParticles(particles, particles.Length);
    }

	// Update is called once per frame
	void Update () {       
		//SETTING ANGLE BASED PARTICLE SIZE
		float angle = Vector3.Dot(transform.forward, (CameraHandler.Instance.transform.position - transform.GetParentWithScript<AsteroidBase> (false).position).normalized);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount];
        GetComponent<ParticleSystem>().startSize = Mathf.Clamp01(angle) * 0.08f;
		GetComponent<ParticleSystem>().GetParticles(particles);

		int i = 0;
		while(i < particles.Length){
			particles[i].size = Mathf.Clamp01(angle) * 0.08f;
			i++;
		}

		GetComponent<ParticleSystem>().SetParticles(particles, particles.Length);
        //SETTING ANGLE BASED PARTICLE SIZE
	}

    public void SpawnFloatingIndicator() {
        Transform particle = Instantiate(FloatingIndicator, transform.position, transform.rotation) as Transform;
        particle.parent = transform;
        particle.GetComponent<ParticleSystem>().startColor = transform.GetComponent<ParticleSystem>().startColor;
        // Each spawned copy is turned about z by 72 degrees per second of the emitter's playback
        // time plus 27. At time 1.5 that is 108 + 27 = 135 degrees.
        particle.Rotate(0, 0, 72 * transform.GetComponent<ParticleSystem>().time + 27);
        // Indicators already destroyed are dropped from the front, so the queue holds live ones only.
        while (FloatingIndicatorQueue.Count > 0 && FloatingIndicatorQueue.Peek() == null) FloatingIndicatorQueue.Dequeue();
        FloatingIndicatorQueue.Enqueue(particle);
    }
}
