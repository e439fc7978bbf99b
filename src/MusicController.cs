/*
 * Keeps one background-music player alive across scene loads and picks the track by scene. Build
 * indexes 0 and 1 play the first clip and every other scene plays the second. The pause, play and
 * stop calls all act on the same source. A duplicate copy brought in by a newly loaded scene
 * destroys itself, so only one source ever plays music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicController : MonoBehaviour
{
    public static MusicController Music;
    public AudioClip[] MusicClips;
    public AudioSource audiosource;
    private int SceneNum;
    void Awake()
    {   
        // The first instance survives scene changes and becomes the static Music; later copies
        // from reloaded scenes are destroyed.
        if (Music == null)
        {
            DontDestroyOnLoad(gameObject);
            Music = this;
        }
        else if (Music != this)
        {   
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        BGM_1();
    }
    public void BGM_1()
    {
        // The clip is reassigned only when it differs, and Play is called only when nothing is
        // playing, so a repeated call leaves the current track running.
        if (audiosource.clip != MusicClips[0])
        {
            audiosource.clip = MusicClips[0];
        }
        if (!audiosource.isPlaying) 
        {
            audiosource.Play();
        }
    }
    public void BGM_2()
    {
        if (audiosource.clip != MusicClips[1])
        {
            audiosource.clip = MusicClips[1];
        }
        if (!audiosource.isPlaying)
        {
            audiosource.Play();
        }
    }
    public void BGM_3()
    {
        if (audiosource.clip != MusicClips[2])
        {
            audiosource.clip = MusicClips[2];
        }
        if (!audiosource.isPlaying)
        {
            audiosource.Play();
        }
    }
    public void BGM_4()
    {
        if (audiosource.clip != MusicClips[3])
        {
            audiosource.clip = MusicClips[3];
        }
        if (!audiosource.isPlaying)
        {
            audiosource.Play();
        }
    }
    public void SE_Pause()
    {
        if (audiosource.isPlaying)
        {
            audiosource.Pause();
        }
    }
    public void SE_Play() 
    {
        if (!audiosource.isPlaying)
        {
            audiosource.Play();
        }
    }
    public void SE_Stop()
    {
        audiosource.Stop();
    }
    private void Update()
    {
        // SceneNum starts at 0, so the first frame in scene 0 sees no change and Start's BGM_1
        // covers that case; moving to scene 3, for example, switches to BGM_2.
        if (SceneNum != SceneManager.GetActiveScene().buildIndex)
        {
            SceneNum = SceneManager.GetActiveScene().buildIndex;
            if (SceneNum != 0 && SceneNum != 1)
            {
                BGM_2();
            }
            else
            {
                BGM_1();
            }
        }
    }
}
