/*
 * Runs a 180-second level countdown as a coroutine that restarts itself once per second and writes
 * the remaining time to timeText. From 40 seconds down it switches on the Djs object, muted
 * according to the XML Sound flag. Pause and Coucontinue stop and restart the ticking, while
 * PauseDjsMusic and CoucontinueDjsMusic pause and resume its audio. Ticking ends once the time
 * passes 0 or the game has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeLimit : MonoBehaviour
{
    public static TimeLimit instance;
    public Text timeText;
    public float limitTime;
    public GameObject Djs;
    private Coroutine limitCoroutine;
    private void Awake()
    {
        // The most recent Awake overwrites instance, so each level scene's own timer is the one
        // other scripts reach.
        instance = this;
    }
    void Start()
    {
        limitTime = 180;
        limitCoroutine = StartCoroutine(Limit());
    }
    IEnumerator Limit()
    {
        yield return new WaitForSeconds(1f);
        // For example, the display runs 180, 179 down to 0; limitTime then becomes -1, and the
        // next tick takes the else branch and shows "0".
        if (limitTime > -1 && !GameControl.instance.isGameEnded)
        {
            timeText.text = limitTime.ToString();
            // Checking activeSelf means the XML is read and Djs switched on only once during the
            // final 40 seconds.
            if (limitTime <= 40 && !Djs.activeSelf)
            {
                if (XMLSave.instance.Path == null)
                {
                    XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
                }
                XMLSave.instance.LoadXML();
                Djs.GetComponent<AudioSource>().mute = !bool.Parse(XMLSave.instance.Xml.GetElementsByTagName("Sound")[0].InnerText);
                Djs.SetActive(true);
            }
            limitTime--;
            // Each tick stores the newly started coroutine so Pause can stop the one that is
            // pending; its wait runs in scaled time, so a time scale of 0 also holds the
            // countdown.
            limitCoroutine = StartCoroutine(Limit());
        }
        else
        {
            if (Djs.activeSelf) { Djs.SetActive(false); }
            if (limitTime <= 0)
            {
                timeText.text = "0";
            }
            StopCoroutine(Limit());
        }
    }
    //暂停倒数声
    public void PauseDjsMusic() 
    {
        if (Djs.activeSelf && Djs.GetComponent<AudioSource>().isPlaying)
        {
            Djs.GetComponent<AudioSource>().Pause();
        }
    }
    //继续倒数声
    public void CoucontinueDjsMusic()
    {
        //倒数继续
        if (limitTime > -1 && !GameControl.instance.isGameEnded && limitTime <= 40)
        {
            if (!Djs.activeSelf)
            {
                if (XMLSave.instance.Path == null)
                {
                    XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
                }
                XMLSave.instance.LoadXML();
                Djs.GetComponent<AudioSource>().mute = !bool.Parse(XMLSave.instance.Xml.GetElementsByTagName("Sound")[0].InnerText);
                Djs.SetActive(true);
            }
            Djs.GetComponent<AudioSource>().Play();
        }
    }
    public void Pause()
    {
        if (limitCoroutine != null)
        {
            StopCoroutine(limitCoroutine);
        }
    }
    public void Coucontinue()
    {
        if (limitTime > -1)
        {
            // A restart begins with a fresh one-second wait, so any part of a second already
            // waited before Pause is lost.
            limitCoroutine = StartCoroutine(Limit());
        }
    }
    public void CloseDjs()
    {
        Djs.SetActive(false);
    }
}
