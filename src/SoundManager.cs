/*
 * Plays the menu music (Sound/menuBg, looped) on an AudioSource of its own: on from the start,
 * switched off when a race starts and on again when the player is back in the menus. Registers
 * itself with ComponentFactory. Muting follows Config.isPlaySound through AudioListener.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    AudioSource menuSource;

    void Awake()
    {
        ComponentFactory.Register(this);
        menuSource = gameObject.AddComponent<AudioSource>();
        menuSource.clip = Resource.LoadResource(Config.ResourcePath.soundPath + "menuBg") as AudioClip;
        menuSource.loop = true;
    }

    void Start()
    {
        PlayBGSound(true);
    }

    public void PlayBGSound(bool menu)
    {
        if (!menu)
            menuSource.Stop();
        else if (!menuSource.isPlaying)
            menuSource.Play();
    }
}
