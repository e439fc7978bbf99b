/*
 * Plays sound effects from one source that persists across scene loads. Each SE_n plays
 * SoundClips[n-1] as a one-shot, so the array needs an entry at that index for each SE method in
 * use. SE_Stop halts everything the source is playing. A duplicate copy from a reloaded scene
 * destroys itself.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Sound;
    public AudioClip[] SoundClips;
    public AudioSource audiosource;
    void Awake()
    {
        // The singleton works like MusicController's: the first instance is kept and later copies
        // are destroyed.
        if (Sound == null)
        {
            DontDestroyOnLoad(gameObject);
            Sound = this;
        }
        else if (Sound != this)
        {
            Destroy(gameObject);
        }
    }
    public void SE_1() 
    {
        // PlayOneShot lets overlapping effects mix on the one source instead of replacing its
        // clip.
        audiosource.PlayOneShot(SoundClips[0]);
    }
    public void SE_2()
    {
        audiosource.PlayOneShot(SoundClips[1]);
    }
    public void SE_3()
    {
        audiosource.PlayOneShot(SoundClips[2]);
    }
    public void SE_4()
    {
        audiosource.PlayOneShot(SoundClips[3]);
    }
    public void SE_5()
    {
        audiosource.PlayOneShot(SoundClips[4]);
    }
    public void SE_6()
    {
        audiosource.PlayOneShot(SoundClips[5]);
    }
    public void SE_7()
    {
        audiosource.PlayOneShot(SoundClips[6]);
    }
    public void SE_8()
    {
        audiosource.PlayOneShot(SoundClips[7]);
    }
    public void SE_9()
    {
        audiosource.PlayOneShot(SoundClips[8]);
    }
    public void SE_10()
    {
        audiosource.PlayOneShot(SoundClips[9]);
    }
    public void SE_Stop()
    {
        audiosource.Stop();
    }
}
