/*
 * Plays one-shot sound effects through a single AudioSource added in Awake; callers pick one of
 * the clips assigned in the inspector and pass it to PlaySound. Awake also publishes the instance
 * and applies the player's stored mute setting, so it must run before other scripts use Instance.
 * Setting Mute updates the source and writes the choice back to PlayerStats, so it persists with
 * the player's other settings.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    public static SFXManager Instance { get; private set; }

    public AudioClip GameWonSFX;
    public AudioClip FeatureUnlockedSFX;
    public AudioClip FeatureBoughtSFX;
    public AudioClip SelectionSFX;
    public AudioClip CancelSFX;
    public AudioClip AccessDeniedSFX;
    public AudioClip EnterSessionSFX;
    public AudioClip ChainAddSFX;
    public AudioClip CollectResourceSFX;
    public AudioClip CollectCreditsSFX;
    public AudioClip CollectDiamondsSFX;
    public AudioClip CollectRareMaterialsSFX;
    public AudioClip CollectEnergySFX;
    public AudioClip ItemActivationSFX;

    public AudioClip AsteroidExplosionSFX;
    public AudioClip RubbleHitSFX;
    public AudioClip ContainerHitSFX;

    public AudioClip ContainerOpenedSFX;
    public AudioClip PowerupRecolorSFX;
    public AudioClip PowerupCrossSFX;
    public AudioClip PowerupHazardCleanerSFX;

    public AudioClip GasMergingSFX;
    public AudioClip GasExplosionSFX;
    public AudioClip IceFreezingSFX;
    public AudioClip IceHitSFX;
    public AudioClip VolcanoActivatedSFX;
    public AudioClip VolcanoExplodedSFX;

    AudioSource soundSource;

    public void Awake()
    {
        Instance = this;
        soundSource = gameObject.AddComponent<AudioSource>();
        soundSource.volume = 1;

        Mute = PlayerStats.Instance.SoundMuted;
    }

    public void PlaySound(AudioClip clip, float pitch = 1f)
    {
        // The pitch is set on the shared source, so it stays until the next call, and one-shots
        // still playing from this source also pick it up.
        soundSource.pitch = pitch;
        soundSource.PlayOneShot(clip);
    }

    public bool Mute
    {
        get
        {
            return soundSource.mute;
        }
        set
        {
            soundSource.mute = value;
            PlayerStats.Instance.SoundMuted = value;
        }
    }
}
