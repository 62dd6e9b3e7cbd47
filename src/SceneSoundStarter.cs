/*
 * When the scene starts, asks BGMManager to crossfade to the space station or galaxy track chosen
 * in Music; BGMManager must already exist.
 */
using UnityEngine;

public class SceneSoundStarter : MonoBehaviour {

    public enum SceneMusic
    {
        SpaceStation,
        Galaxy
    }

    public SceneMusic Music;

    public void Start()
    {
        if (Music == SceneMusic.SpaceStation)
        {
            BGMManager.Instance.CrossFade(BGMManager.Instance.SpaceStationBGM);
        }

        if(Music == SceneMusic.Galaxy)
        {
            BGMManager.Instance.CrossFade(BGMManager.Instance.GalaxyMusicBGM);
        }
    }
}
