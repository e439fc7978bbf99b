/*
 * Builds the clickable item buttons and runs the hint feature for the hidden-object scene. Start
 * activates the group at GameControl.GroupNum plus two other random groups, and turns each child
 * of the real group into a button with a shadow. Update handles a pending hint when isTip is set:
 * it marks one unhinted visible item and pans GameTouch.BG to it. Update also tints the visible
 * items for the debug flag. Item_Select.Update shifts this class's items array in step with its
 * own, so slot k means the same object in both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//道具按钮
public class Item_Button : MonoBehaviour
{
    public static Item_Button instance;
    public GameObject[] objs;               //所有对象          
    public GameObject[] items;              //显示在左侧的物品
    public GameObject TipWindow;            //提示窗口
    public GameObject LoadingImage;
    public bool isTip;                     //是否提示     
    bool isDebugMod;                       //是否开启调试模式      
    public float timeScaleSave;            //储存时间比例
    public GameObject Tx;                  //提示界限对象
    public GameObject TipTx;               //提示界限对象
    public Text testText;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Assumes at least four children, one per group; GroupNum indexes into them.
        objs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            objs[i] = transform.GetChild(i).gameObject;
        }

        //随机选择
        int decoy1, decoy2;
        decoy1 = Random.Range(0, 4);
        decoy2 = Random.Range(0, 4);
        // Rerolls until decoy1 differs from GroupNum, so two decoy groups are shown next to the
        // real one; this needs at least three of the four children to be distinct choices.
        while (decoy1 == GameControl.instance.GroupNum)
        {
            decoy1 = Random.Range(0, 4);
        }
        // decoy2 must differ from both GroupNum and decoy1; with four groups there is always one
        // free value left, so the loop ends.
        while (decoy2 == GameControl.instance.GroupNum || decoy2 == decoy1)
        {
            decoy2 = Random.Range(0, 4);
        }
        objs[decoy1].SetActive(true);
        objs[decoy2].SetActive(true);

        items = new GameObject[objs[GameControl.instance.GroupNum].transform.childCount];
        for (int i = 0; i < objs[GameControl.instance.GroupNum].transform.childCount; i++)
        {
            items[i] = objs[GameControl.instance.GroupNum].transform.GetChild(i).gameObject;
            
            // Only the first five items, the ones in Item_Select's visible row, take clicks;
            // Item_Select.Update turns raycasts on as later items move into slots 0-4.
            if (i < 5)
                items[i].GetComponent<Image>().raycastTarget = true;

            ColorBlock cb = new ColorBlock();
            cb.colorMultiplier = 1;
            cb.normalColor = Color.white;
            cb.highlightedColor = Color.white;
            cb.pressedColor = Color.white;
            cb.disabledColor = Color.white;
            items[i].AddComponent<Button>().colors = cb;
            //小图片添加阴影
            if (items[i].GetComponent<RectTransform>().sizeDelta.x < 100 || items[i].GetComponent<RectTransform>().sizeDelta.y < 100)
            {
                //设置阴影一
                SpriteRenderer itemSprite = items[i].AddComponent<SpriteRenderer>();
                itemSprite.sprite = items[i].GetComponent<Image>().sprite;
                itemSprite.drawMode = SpriteDrawMode.Sliced;
                itemSprite.size = items[i].GetComponent<RectTransform>().sizeDelta;
                itemSprite.sortingOrder = 5;
                //设置阴影二
                SpriteRenderer copySprite = Instantiate(itemSprite, items[i].transform);
                copySprite.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, -2f);
                copySprite.sortingOrder = 4;
                Destroy(copySprite.GetComponent<Button>());
                Destroy(copySprite.GetComponent<Image>());
                copySprite.color = new Color(0, 0, 0, 0.5f);
                //调整原图大小
                if (items[i].GetComponent<RectTransform>().sizeDelta.x > items[i].GetComponent<RectTransform>().sizeDelta.y)
                {
                    items[i].GetComponent<RectTransform>().sizeDelta = new Vector2(100 * itemSprite.size.x / itemSprite.size.y, 100);
                }
                else
                {
                    items[i].GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100 * itemSprite.size.y / itemSprite.size.x);
                }
                items[i].GetComponent<Button>().colors = new ColorBlock();
            }
            else //小图片无阴影添加
            {
                // Large items keep their Image and get a UI Shadow with the same (1, -2) offset,
                // unless they already have one.
                if (items[i].GetComponent<Shadow>() == null)
                    items[i].AddComponent<Shadow>().effectDistance = new Vector2(1f, -2f);

            }
        }



        objs[GameControl.instance.GroupNum].SetActive(true);
    }
    // Update is called once per frame

    //物品提示
    void Update()
    {
        //随机一个物品显示提示
        if (isTip)
        {
            MusicController.Music.SE_Play();
            // Hints are limited to the visible row: num = min(5, Item_Select.lave), so with 3
            // items left only slots 0-2 can be chosen.
            int num = 5;
            if(Item_Select.instance.lave < 5)
            {
                num = Item_Select.instance.lave;
            }
            int tipnum = Random.Range(0, num);
            // An item with a ParticleSystem anywhere below it counts as already hinted. Without
            // this check the reroll loop below would never end once every visible item is hinted.
            bool anyUnhinted = false;
            for (int i = 0; i < num; i++)
            {
                if (items[i].GetComponentInChildren<ParticleSystem>() == null)
                {
                    anyUnhinted = true;
                    break;
                }
            }
            if (anyUnhinted)
            {
                while (items[tipnum].GetComponentInChildren<ParticleSystem>() != null)
                {
                    tipnum = Random.Range(0, num);
                }
                // TipTx is spawned as a child, so later hint requests see this item as already
                // hinted.
                Instantiate(TipTx, items[tipnum].transform);

                //找到Content对于根对象的偏移量
                Vector2 pos = items[tipnum].GetComponent<RectTransform>().anchoredPosition;
                Transform tran = items[tipnum].transform.parent;
                while (GameTouch.instance.BG.transform != tran)
                {
                    pos = Vector2.Scale(pos, tran.localScale);
                    tran = tran.parent;
                }
                pos = -Vector2.Scale(pos, tran.localScale);
                pos = GameTouch.instance.PositionLimit(pos);
                GameTouch.instance.BG.GetComponent<RectTransform>().anchoredPosition = pos;
            }
            // Cleared whether or not a hint was placed, so one request gives at most one hint.
            isTip = false;
        }

        if (isDebugMod)
        {
            // Runs every frame over the first lave items and recolours both the Image and any
            // shadow SpriteRenderer; turning debug off restores white.
            for (int i = 0; i < Item_Select.instance.lave; i++)
            {
                if (items[i].GetComponent<SpriteRenderer>() != null)
                {
                    items[i].GetComponent<SpriteRenderer>().color = Color.green;
                }
                items[i].GetComponent<Image>().color = Color.green;
            }
        }
        else
        {
            for (int i = 0; i < Item_Select.instance.lave; i++)
            {
                if (items[i].GetComponent<SpriteRenderer>() != null)
                {
                    items[i].GetComponent<SpriteRenderer>().color = Color.white;
                }
                items[i].GetComponent<Image>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Opens or closes the first Image under TipWindow, depending on whether it is active,
    /// including when it is inactive.
    /// </summary>
    public void Tip()
    {
        GameTouch.instance.repeatClick = 0;
        SoundController.Sound.SE_4();
        MusicController.Music.SE_Pause();
        if (!TipWindow.GetComponentInChildren<Image>(true).gameObject.activeSelf)
        {
            TipWindow.GetComponentInChildren<Image>(true).gameObject.SetActive(true);
            // Language codes other than these four leave the text as it was.
            switch (LanguageControl.instance.NowLanguage)
            {
                case "CN":
                    TipWindow.GetComponentInChildren<Text>(true).text = "在看提示之间… \n需要观看15秒到30秒的视频广告\n才能显示提示。观看吗？";
                    break;
                case "US":
                    TipWindow.GetComponentInChildren<Text>(true).text = "Watch the video to see where \nthe hidden object is.";
                    break;
                case "KO":
                    TipWindow.GetComponentInChildren<Text>(true).text = "Hint 전에.. \n15초, 30초간 동영상을 본 후 힌트를\n표시할 수 있습니다. 재생은 해도\n되겠습니까?";
                    break;
                case "JP":
                    TipWindow.GetComponentInChildren<Text>(true).text = "Hintの前に…\n15秒〜30秒の動画を閲覧いただ\nくことでHintを表示すること\nができます。再生してよろしい\nですか？";
                    break;
            }
            //暂停时间
            Time.timeScale = 0;
            TimeLimit.instance.PauseDjsMusic();
        }
        else
        {
            Time.timeScale = 1;
            MusicController.Music.SE_Play();
            TimeLimit.instance.CoucontinueDjsMusic();
            TipWindow.GetComponentInChildren<Image>(true).gameObject.SetActive(false);
        }
    }
    //调试模式
    public void DebugMod()
    {
        GameTouch.instance.repeatClick = 0;
        if (!isDebugMod)
        {
            isDebugMod = true;
        }
        else
        {
            isDebugMod = false;
        }

    }

    public void TipMod()
    {
        GameTouch.instance.repeatClick = 0;
        SoundController.Sound.SE_4();
        MusicController.Music.SE_Pause();
        // Does nothing while a hint is still waiting for Update. Otherwise it asks admobdemo to
        // show its video, hides the window, and shows LoadingImage until SetDisPlayVideo hides it.
        if (!isTip)
        {
            admobdemo.instance.once = true;
            admobdemo.instance.DisplayVideo = true;
            admobdemo.instance.ShowRewardedVideo();
            LoadingImage.SetActive(true);
            TipWindow.GetComponentInChildren<Image>(true).gameObject.SetActive(false);
        }

    }

    //测试用
    public void TipTest()
    {
        isTip = true;
    }

    //隐藏物品
    public void SetItem(GameObject obj)
    {
        // The 1-second delay uses scaled time. Deactivating obj is what Item_Select.Update detects
        // in order to remove the item from the row.
        StartCoroutine(WaitSetitem(obj));
    }
    public IEnumerator WaitSetitem(GameObject obj)
    {
        yield return new WaitForSeconds(1f);
        obj.SetActive(false);
    }

    /// <summary>
    /// Undoes the pause from Tip: restores time, resumes the effect unless the game has ended,
    /// clears DisplayVideo, and hides the loading image.
    /// </summary>
    public void SetDisPlayVideo()
    {
        Time.timeScale = 1;
        if (!GameControl.instance.isGameEnded)
        {
            MusicController.Music.SE_Play();
        }
        if (admobdemo.instance.DisplayVideo)
        {
            admobdemo.instance.DisplayVideo = false;
        }
        TimeLimit.instance.CoucontinueDjsMusic();
        LoadingImage.SetActive(false);
    }
}
