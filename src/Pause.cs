/*
 * Toggles pause from one button. At time scale 1 it freezes time, pauses the music and the
 * countdown sound, and swaps to the continue button. At time scale 0 it reverses each of those
 * steps.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public GameObject PauseButton;
    public GameObject ContinueButton;
    //Mức hiệu quả tỷ lệ thời gian
    public void OnClick()
    {
        GameTouch.instance.repeatClick = 0;
        SoundController.Sound.SE_4();
        // A time scale that is neither exactly 1 nor 0 matches neither branch, so the click only
        // resets repeatClick and plays the sound.
        if (Time.timeScale == 1)
        {
            PauseButton.SetActive(false);
            ContinueButton.SetActive(true);
            MusicController.Music.SE_Pause();
            TimeLimit.instance.PauseDjsMusic();
            Time.timeScale = 0;
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            MusicController.Music.SE_Play();
            TimeLimit.instance.CoucontinueDjsMusic();
            ContinueButton.SetActive(false);
            PauseButton.SetActive(true);
        }
    }
}
