/*
 * Plays looping background music through two AudioSources added to this object, and crossfades
 * between clips by lowering one source's volume while raising the other's over a fixed time. Awake
 * must run before any other member is used, because it creates both sources and applies the stored
 * mute setting. CrossFade starts a fade that Update advances each frame; when the fade ends, the
 * two sources swap roles so that musicSource always holds the clip being heard. Mute keeps both
 * sources and the player's saved setting in step.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {

    public static BGMManager Instance { get; private set; }

    //Used for crossfade.
    float crossFadeProgress;
    public AudioClip GalaxyMusicBGM;
    public AudioClip SpaceStationBGM;
    public AudioClip AsteroidBGM;
    public AudioClip CometClipBGM;

    AudioSource musicSource;
    AudioSource crossfadeSource; // This audio source will contain the crosfade music.

    bool crossFadeStarted;
    const float crossFadeDuration = 0.8f;

	public void Awake()
    {
        Instance = this;

        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.volume = 1f;
        musicSource.loop = true;

        crossfadeSource = gameObject.AddComponent<AudioSource>();
        crossfadeSource.volume = 0f;
        crossfadeSource.loop = true;

        Mute = PlayerStats.Instance.MusicMuted;
	}

    public void Update()
    {
        if (crossFadeStarted)
        {
            crossFadeProgress += Time.deltaTime / crossFadeDuration;

            if (crossFadeProgress >= 1f)
            {
                // When the fade completes, the sources trade roles: the old one is stopped and its
                // clip cleared so it is free for the next fade, and the new one becomes
                // musicSource at full volume.
                AudioSource temp = musicSource;

                crossFadeProgress = 1f; // To be sure that the values end exactly at 1.

                crossFadeStarted = false;
                musicSource.Stop();

                musicSource = crossfadeSource;
                crossfadeSource = temp;
                crossfadeSource.clip = null;

                musicSource.volume = 1f;
            }
            else
            {
                musicSource.volume = 1f - crossFadeProgress;
                crossfadeSource.volume = crossFadeProgress;
            }
        }
    }

    public void PlayMusic(AudioClip clip, float pitch = 1f)
    {
        if (musicSource.clip != clip)
        {
            musicSource.pitch = pitch;
            musicSource.clip = clip;
            musicSource.Play();
        }
    }

    public void CrossFade(AudioClip clip)
    {
        // If nothing is playing yet, the clip starts at once without a fade; if the clip is
        // already current, nothing happens.
        if (musicSource.clip == null)
        {
            PlayMusic(clip);
        }
        else if (musicSource.clip != clip)
        {
            // A second CrossFade during a running fade replaces the incoming clip and restarts
            // progress at 0.
            crossfadeSource.clip = clip;
            crossfadeSource.pitch = 1f;
            crossfadeSource.Play();

            crossFadeProgress = 0;
            crossFadeStarted = true;
        }
    }

    public bool Mute
    {
        get
        {
            return musicSource.mute;
        }
        set
        {
            musicSource.mute = value;
            crossfadeSource.mute = value;
            PlayerStats.Instance.MusicMuted = value;
        }
    }
}
