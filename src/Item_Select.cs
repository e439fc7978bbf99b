/*
 * Keeps the row of things still to find and the count of what remains, lave. Start fills objs from
 * four children, and Init, which must run after it, builds items from the group at GroupNum. In
 * picture mode Init uses the group's existing children. In text mode it replaces them with ten
 * text labels filled through LanguageControl. Update removes at most one deactivated item per
 * frame: it shifts the visible slots left, pulls the next hidden item into slot 4, mirrors the
 * shift in Item_Button.items, and lays the row out again. Item_Button and LanguageControl both
 * read lave and items.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Select : MonoBehaviour
{
    public static Item_Select instance;
    public GameObject[] objs;               //所有子集
    public GameObject[] items;              //选中的子集
    public int lave;                        //剩余项
    public bool kind;                       //区别于文字模式还是图片模式
    public GameObject TextPerfab;
    public Material ItemMaterial;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        objs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            objs[i] = transform.GetChild(i).gameObject;
        }
        // Defaults used before Init resizes items and resets lave.
        lave = 10;
        items = new GameObject[10];
    }
    public void Init()
    {
        if (kind)
        {
            //物体数
            objs[GameControl.instance.GroupNum].SetActive(true);
            items = new GameObject[objs[GameControl.instance.GroupNum].transform.childCount];
            lave = items.Length;
            for (int i = 0; i < objs[GameControl.instance.GroupNum].transform.childCount; i++)
            {
                items[i] = objs[GameControl.instance.GroupNum].transform.GetChild(i).gameObject;
                // Group 0 clears the material, group 2 gets ItemMaterial, and other groups keep
                // whatever material they have.
                if (GameControl.instance.GroupNum == 0)
                {
                    items[i].GetComponent<Image>().material =null;
                }
                else if(GameControl.instance.GroupNum == 2)
                {
                    items[i].GetComponent<Image>().material = ItemMaterial;
                }
                Item item = items[i].AddComponent<Item>();
                item.Num = i;
                item.InitNum = i;
                if (i < 5)
                {
                    // The first five items fill slots centred at -670, -335, 0, 335 and 670. The
                    // rest are parked off-screen at x = 5000 until Update moves them in.
                    items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 335 - 670, 0);
                }
                else
                {
                    items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(5000, 0);
                }
                
                // Caps the height at the bar height minus 20 and keeps the aspect ratio. With a
                // 200-high bar, a 300x360 item becomes 150x180.
                if(items[i].GetComponent<RectTransform>().sizeDelta.y > GetComponent<RectTransform>().sizeDelta.y-20)
                {
                    items[i].GetComponent<RectTransform>().sizeDelta = new Vector2(
                        (GetComponent<RectTransform>().sizeDelta.y - 20)*items[i].GetComponent<RectTransform>().sizeDelta.x/items[i].GetComponent<RectTransform>().sizeDelta.y,
                        GetComponent<RectTransform>().sizeDelta.y-20);
                }
                // Grows the item by 10% a step until one side reaches 50; 20x30 becomes about
                // 35x53 after six steps. A 0x0 item would never grow.
                while(items[i].GetComponent<RectTransform>().sizeDelta.x<50&& items[i].GetComponent<RectTransform>().sizeDelta.y<50)
                {
                    items[i].GetComponent<RectTransform>().sizeDelta = items[i].GetComponent<RectTransform>().sizeDelta *1.1f;
                }
            }
        }
        else
        {
            //物体数
            objs[GameControl.instance.GroupNum].SetActive(true);
            for (int i = 0; i < objs[GameControl.instance.GroupNum].transform.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays stable during
                // this loop.
                Destroy(objs[GameControl.instance.GroupNum].transform.GetChild(i).gameObject);
            }


            items = new GameObject[10];

            if (XMLSave.instance.Path == null)
            {
                XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
            }
            XMLSave.instance.LoadXML();
            LanguageControl.instance.NowLanguage = XMLSave.instance.Xml.GetElementsByTagName("Language")[0].InnerText;

            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Instantiate(TextPerfab, objs[GameControl.instance.GroupNum].transform);
                // Parked off-screen; SetAnchoredPosition, reached through ChangeLanguage, places
                // the visible labels.
                items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-5000, 0);

                items[i].AddComponent<Item>();
                items[i].GetComponent<Item>().Num = i;
                items[i].GetComponent<Item>().InitNum = i;

                items[i].AddComponent<TextSpacing>();
                items[i].GetComponent<Text>().color = new Color(210 / 255f, 192 / 255f, 139 / 255f);
                if(items[i].GetComponent<ContentSizeFitter>() == null)
                {
                    items[i].AddComponent<ContentSizeFitter>();
                }
                items[i].GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                items[i].GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;

            }
            if (XMLSave.instance.Path == null)
            {
                XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
            }
            XMLSave.instance.LoadXML();
            LanguageControl.instance.NowLanguage = XMLSave.instance.Xml.GetElementsByTagName("Language")[0].InnerText;
            // ChangeLanguage sets the label texts and then calls SetTextSpacing and
            // SetAnchoredPosition, so the row is measured with the final text.
            LanguageControl.instance.ChangeLanguage(LanguageControl.instance.NowLanguage);
        }
    }
    // Update is called once per frame

    //物品操作
    void Update()
    {
        int num = lave;
        //判断显示多少物品
        if (lave > 5)
        {
            num = 5;
        }
        //物体消失移动
        for (int i = 0; i < num; i++)
        {
            // i moves past the removed slot, and lave drops by one. The loops below then copy each
            // later slot one to the left.
            if (items[i] != null && !items[i].activeSelf)
            {
                i++;
                lave--;
                if (lave >= 5)
                {
                    for (; i < 5; i++)
                    {
                        items[i - 1] = items[i];

                        Item_Button.instance.items[i - 1] = Item_Button.instance.items[i];
                        Item_Button.instance.items[i - 1].GetComponent<Image>().raycastTarget = true;
                    }
                    // Slots above 4 are never shifted, so 4 + (removed count) is the next unshown
                    // item. With 10 items and lave now 9, slot 4 takes items[5]; after the next
                    // removal it takes items[6].
                    items[4] = items[4 + (items.Length - lave)];
                    
                    Item_Button.instance.items[4] = Item_Button.instance.items[4 + (items.Length - lave)];
                    Item_Button.instance.items[4].GetComponent<Image>().raycastTarget = true;
                    if (kind)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            items[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(j * 335 - 670, 0);
                        }
                    }
                    else
                    {
                        SetAnchoredPosition();
                    }
                    for (int j = 0; j < 5; j++)
                    {
                        items[j].GetComponent<Item>().Num = j;
                    }
                }
                else
                {
                    // Once fewer than five remain, nothing is pulled in. For example, lave 5 to 4
                    // with slot 0 removed copies slots 1-4 into 0-3.
                    for (; i < lave + 1; i++)
                    {
                        items[i - 1] = items[i];

                        Item_Button.instance.items[i - 1] = Item_Button.instance.items[i];
                        Item_Button.instance.items[i - 1].GetComponent<Image>().raycastTarget = true;
                    }
                    if (kind)
                    {
                        for (int j = 0; j < lave; j++)
                        {
                            items[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(j * 335 - 670, 0);
                        }
                    }
                    else
                    {
                        SetAnchoredPosition();
                    }
                    // Item.Num tracks the current slot, while InitNum keeps the original index
                    // used for text lookups.
                    for (int j = 0; j < lave; j++)
                    {
                        items[j].GetComponent<Item>().Num = j;
                    }
                }
                // Only one removal is handled per frame; another hidden item is found on a later
                // frame.
                break;
            }
        }
    }

    /// <summary>
    /// Spreads the visible labels across 1340 units, the same span as the picture slots. Each
    /// label's width is preferredWidth plus (length - 1) times its spacing. The gap is (1340*num/5
    /// - total width)/(num - 1). The first label's left edge sits at -670, and each centre follows
    /// the previous one by the gap plus two half-widths. With five labels 200 wide, the gap is 85
    /// and the centres are -570, -285, 0, 285 and 570. With one label the gap is never used.
    /// </summary>
    public void SetAnchoredPosition()
    {
        int num = lave;
        if (num > 5)
        {
            num = 5;
        }
        float allwidth = 0;
        //总宽度
        for (int i = 0; i < num; i++)
        {
            float width = items[i].GetComponent<Text>().preferredWidth+(items[i].GetComponent<Text>().text.Length - 1) * items[i].GetComponent<TextSpacing>()._textSpacing;
            allwidth += width;
            //每个文字距离
        }
        float distance = (1340f * (num / 5f)- allwidth) / (num - 1);
        items[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(((items[0].GetComponent<Text>().preferredWidth + (items[0].GetComponent<Text>().text.Length - 1f) * items[0].GetComponent<TextSpacing>()._textSpacing) / 2f - 670f), 0);    //第一个文字位置
        for (int i = 1; i < num; i++)
        {
            items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(
                items[i - 1].GetComponent<RectTransform>().anchoredPosition.x
                + distance
                + (items[i].GetComponent<Text>().preferredWidth + (items[i].GetComponent<Text>().text.Length - 1f) * items[i].GetComponent<TextSpacing>()._textSpacing) / 2f
                + (items[i - 1].GetComponent<Text>().preferredWidth + (items[i - 1].GetComponent<Text>().text.Length - 1f) * items[i-1].GetComponent<TextSpacing>()._textSpacing) / 2, 0);
            //每个文字位置
        }
    }
}
