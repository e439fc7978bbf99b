/*
 * Sound on/off toggle button. On Start it shows the icon stored in PlayerPrefs and mutes or
 * unmutes both persistent audio sources from the XML Sound flag. OnClick flips the state and
 * writes it to both PlayerPrefs and the XML, and Open forces sound on. The icon comes from one
 * store and the mute state from the other, so every change writes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundBT : MonoBehaviour
{
    public Sprite soundActive;
    public Sprite soundInactive;

    private Image mImage;

    private void Awake()
    {
        mImage = GetComponent<Image>();
    }

    void Start()
    {
        //得到上次状态
        bool isSoundActive = PlayerPrefs.GetInt("playsound", 1) == 1;

        if (isSoundActive)
        {
            mImage.sprite = soundActive;
        }
        else
        {
            mImage.sprite = soundInactive;
        }
        //初始化xml
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        //播放音乐
        SoundController.Sound.audiosource.mute = !bool.Parse(XMLSave.instance.Xml.GetElementsByTagName("Sound")[0].InnerText);
        // The music source copies the effect source's mute, so both follow the single XML flag.
        MusicController.Music.audiosource.mute = SoundController.Sound.audiosource.mute; 
    }

    public void OnClick()
    {
        // The on/off decision reads the current sprite's asset name: "b_sound1" is treated as on
        // and any other name as off, so the soundActive sprite must carry that name.
        if (mImage.sprite.name == "b_sound1")
        {
            PlayerPrefs.SetInt("playsound", 0);
            mImage.sprite = soundInactive;
            SoundController.Sound.audiosource.mute = true;
            MusicController.Music.audiosource.mute = true;
            //改变xml
            if (XMLSave.instance.Path == null)
            {
                XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
            }
            // The file is reloaded before editing so the change is applied to its current
            // contents, and is then written straight back.
            XMLSave.instance.LoadXML();
            XMLSave.instance.Xml.GetElementsByTagName("Sound")[0].InnerText = "false";
            XMLSave.instance.SaveXml();
        }
        else
        {
            PlayerPrefs.SetInt("playsound", 1);
            mImage.sprite = soundActive;
            // The click sound is triggered on the effect source just before that source is
            // unmuted.
            SoundController.Sound.SE_4();
            SoundController.Sound.audiosource.mute = false;
            MusicController.Music.audiosource.mute = false;
            //改变xml
            if (XMLSave.instance.Path == null)
            {
                XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
            }
            XMLSave.instance.LoadXML();
            XMLSave.instance.Xml.GetElementsByTagName("Sound")[0].InnerText = "true";
            XMLSave.instance.SaveXml();
        }
    }
    /// <summary>
    /// Forces sound on regardless of the current icon, without playing the click sound.
    /// </summary>
    public void Open()
    {
        PlayerPrefs.SetInt("playsound", 1);
        mImage.sprite = soundActive;
        SoundController.Sound.audiosource.mute = false;
        MusicController.Music.audiosource.mute = false;
        //改变xml
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        XMLSave.instance.Xml.GetElementsByTagName("Sound")[0].InnerText = "true";
        XMLSave.instance.SaveXml();
    }
}
