/*
 * Switches between menu and level music. Each switch always stops the other track, and then it
 * starts the requested one only if music is enabled in Preferences and it isn't already playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    //Singleton
    private static SoundManager instance;
    
    //Musics
    public AudioSource menuMusic;
    public AudioSource levelMusic;
    
    //SoundManager Getter
    public static SoundManager Instance {
        get {
            return instance;
        }
    }
    
    void Awake() {
        instance = this;
    }
    
    public void PlayMenu() {
        Play(menuMusic, levelMusic);
    }
    
    public void PlayLevel() {
        Play(levelMusic, menuMusic);
    }
    
    //Start a Music if not Playing and Stop the Other
    void Play(AudioSource music, AudioSource other) {
        if(other.isPlaying)
            other.Stop();
        
        // With music disabled, both tracks end up stopped.
        if(!Preferences.Instance.musicEnabled) {
            if(music.isPlaying)
                music.Stop();
        } else if(!music.isPlaying) {
            music.Play();
        }
    }
}
