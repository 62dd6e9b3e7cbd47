/*
 * Destroys its GameObject once the attached ParticleSystem has had live particles and then has
 * none, unless removeOnFinish is cleared.
 */
using UnityEngine;

public class ParticleEffectHelper : MonoBehaviour
{
    private ParticleSystem emitter;
    private bool emitterStarted = false;

    public bool removeOnFinish = true;

    public void Start()
    {
        emitter = GetComponent<ParticleSystem>();
    }

    public void Update()
    {
        // The latch stops destruction in the frames before emission starts, when the count is
        // still zero.
        if (emitter.particleCount > 0)
        {
            emitterStarted = true;
        }

        if (removeOnFinish == true &&
            emitterStarted == true &&
            emitter.particleCount == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
