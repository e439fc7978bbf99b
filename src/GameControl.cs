/*
 * Runs the game flow across scenes as one persistent object, saving progress to an XML file
 * through XMLSave. Each frame, Update compares the active build index with SceneNum to spot a
 * scene change. Scene 1 restores the book page from the saved "Paper" value, and higher scenes
 * start Item_Select. In scenes above 1, GameEnded ends the round once, as a win when no items are
 * left or a loss when the time limit runs out. Coroutines then show the result panels and ads, and
 * GameEndedBack saves the page and returns to scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class GameControl : MonoBehaviour
{

    /// <summary>
    /// Set by the first GameControl to wake; later copies destroy themselves in Awake.
    /// </summary>
    public static GameControl instance;

    /// <summary>
    /// Kept within 1 to 16 by Start and used to build the "New_" and "Level_" XML tag names.
    /// </summary>
    public int LevelNum;
    public int GroupNum;

    /// <summary>
    /// Build index seen on the previous frame; a mismatch with the active scene is how Update
    /// detects a scene change.
    /// </summary>
    public int SceneNum;
    public int LastSceneNum;

    [SerializeField] private GameObject EndedWindow;
    /// <summary>
    /// Latches after the first win or loss so GameEnded runs its outcome only once per scene;
    /// Update clears it on each scene change.
    /// </summary>
    public bool isGameEnded = false;
    public bool isClear = false;

    /// <summary>
    /// Counts wins in a row; a loss or a cleared state sets it back to 0, and its parity in
    /// WaitLastItem chooses between a banner and an interstitial.
    /// </summary>
    public int WinNum = 0;
    public bool WinOrLose;

    public GameObject _privacy;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Any out-of-range level, 0 included, falls back to level 1.
        if(LevelNum < 1 || LevelNum > 16)
        {
            LevelNum = 1;
        }

        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        XMLSave.instance.Xml.GetElementsByTagName("New_" + LevelNum)[0].InnerText = "false";
        XMLSave.instance.SaveXml();
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneNum != SceneManager.GetActiveScene().buildIndex)
        {
            isGameEnded = false;

            // The reference is replaced only when the new scene has an object with this name;
            // otherwise the previous one is kept.
            if (GameObject.Find("EndedWindow"))
            {
                EndedWindow = GameObject.Find("EndedWindow");
            }

            LastSceneNum = SceneNum;
            SceneNum = SceneManager.GetActiveScene().buildIndex;

            if (SceneNum == 1)
            {
                admobdemo.instance.RemoveBanner();
                admobdemo.instance.ShowBannerTop();

                if (XMLSave.instance.Path == null)
                {
                    XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
                }
                XMLSave.instance.LoadXML();
                // Reopens the book at the page saved by the last finished level.
                BookPro.book.currentPaper = int.Parse(XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText);
                BookPro.book.UpdatePages();
            }
            else
            {
                admobdemo.instance.RemoveBanner();
                // A level has begun: its Item_Select and Item_Button have started.
                if (SceneNum > 1)
                    Item_Select.instance.Init();
            }
        }

        // Runs every frame in level scenes; the isGameEnded latch inside keeps the outcome from
        // repeating.
        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
            GameEnded();
        }
    }

    //ゲーム終了時どうするのか
    void GameEnded()
    {
        //ゲームが終わっていないなら
        if (!isGameEnded)
        {
            //全てのアイテムが取れた
            if (Item_Select.instance.lave == 0)
            {
                isGameEnded = true;
                WinNum++;
                WinOrLose = true;

                if (XMLSave.instance.Path == null)
                {
                    XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
                }
                XMLSave.instance.LoadXML();
                // Integer division maps two scenes to one page: scenes 3 and 4 give 1, scenes 5
                // and 6 give 2.
                XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText = ((SceneNum - 1) / 2).ToString();

                if (!isClear)
                {
                    // Saves GroupNum + 1 as this level's progress, but only until the level is
                    // cleared.
                    XMLSave.instance.Xml.GetElementsByTagName("Level_" + LevelNum)[0].InnerText = (GroupNum + 1).ToString();
                    XMLSave.instance.SaveXml();

                    // Once GroupNum is 3 or more, isClear stays set, so later wins no longer write
                    // "Level_" and reset WinNum to 0.
                    if (GroupNum > 2)
                        isClear = true;
                }
                if (isClear)
                {
                    WinNum = 0;
                }
                XMLSave.instance.SaveXml();

                StartCoroutine(WaitLastItem(1f));
            }
            else if (TimeLimit.instance.limitTime < 0)
            {
                isGameEnded = true;
                WinNum = 0;
                WinOrLose = false;

                MusicController.Music.SE_Stop();
                TimeLimit.instance.CloseDjs();
                SoundController.Sound.SE_1();
                // Centres the content of child 1 before showing it as the time-out result.
                EndedWindow.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                EndedWindow.transform.GetChild(1).gameObject.SetActive(true);

                if (XMLSave.instance.Path == null)
                {
                    XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
                }
                XMLSave.instance.LoadXML();
                XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText = ((SceneNum - 1) / 2).ToString();
                XMLSave.instance.SaveXml();

                //広告出す！
                StartCoroutine(WaitInterstitial(3f));
            }


        }
    }

    /// <summary>
    /// Plays after a delay so the last item's pickup can finish before sound stops and a result
    /// panel appears.
    /// </summary>
    IEnumerator WaitLastItem(float time)
    {
        yield return new WaitForSeconds(time);
        MusicController.Music.SE_Stop();
        TimeLimit.instance.CloseDjs();
        SoundController.Sound.SE_7();
        if (!WinOrLose)
        {
            EndedWindow.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            EndedWindow.transform.GetChild(1).gameObject.SetActive(true);
            StartCoroutine(WaitInterstitial(2f));
        }
        else if (isClear)
        {
            EndedWindow.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            EndedWindow.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            EndedWindow.transform.GetChild(0).gameObject.SetActive(true);
            StartCoroutine(WaitInterstitial(2f));
        }
        else
        {
            // Example: the first win makes WinNum 1 (odd), so the panel moves up 260 units and a
            // middle banner shows at once; the second win makes it 2, so the panel stays centred
            // and an interstitial follows.
            if (WinNum % 2 == 1)
            {
                EndedWindow.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 260);
                EndedWindow.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 260);
                EndedWindow.transform.GetChild(0).gameObject.SetActive(true);
                admobdemo.instance.ShowBannerMiddle();
                // The odd case skips WaitInterstitial, so the return listeners are attached here
                // instead.
                EndedWindow.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(GameEndedBack);
                EndedWindow.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(GameEndedBack);
            }
            else
            {
                EndedWindow.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                EndedWindow.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                EndedWindow.transform.GetChild(0).gameObject.SetActive(true);
                StartCoroutine(WaitInterstitial(2f));
            }
        }
    }
    /// <summary>
    /// Waits, shows the interstitial and the loading image, then lets either panel's button call
    /// GameEndedBack.
    /// </summary>
    IEnumerator WaitInterstitial(float time)
    {
        yield return new WaitForSeconds(time);
        //広告出す！
        admobdemo.instance.ShowInterstitial();
        Item_Button.instance.LoadingImage.SetActive(true);
        EndedWindow.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(GameEndedBack);
        EndedWindow.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(GameEndedBack);
    }

    /// <summary>
    /// Resets the time scale before reloading so scene 1 does not start paused, saves the page for
    /// the book, and clears sound and banner.
    /// </summary>
    public void GameEndedBack()
    {
        Time.timeScale = 1f;

        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText = ((SceneNum - 1) / 2).ToString();
        XMLSave.instance.SaveXml();


        SoundController.Sound.SE_Stop();
        admobdemo.instance.RemoveBanner();
        // Loading scene 1 makes the next Update see a new build index and restore the book page.
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Shows or hides the panel assigned to _privacy.
    /// </summary>
    public void ShowPanel_privacy()
    {
        _privacy.SetActive(true);
    }
    public void ShowPanel_provacy_close()
    {
        _privacy.SetActive(false);
    }
}
