/*
 * Loads the saved language and arranges the flag icons under the "LanguageChange" object, with the
 * current language's flag moved to the last array slot and the last sibling position. FixedUpdate
 * fans the other flags out above the last one while isExpand is true, and snaps all of them back
 * to initPosition otherwise. ChangeLanguage refills Item_Select's text labels for a language, then
 * resets spacing and layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageControl : MonoBehaviour
{
    public static LanguageControl instance;
    public string NowLanguage;
    private GameObject languageChange;
    public bool isExpand = false;
    public Image[] countryIcon;
    public float moveSpeed;
    [SerializeField]
    private Vector3 initPosition;

    public void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        //加载国家设定
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        NowLanguage = XMLSave.instance.Xml.GetElementsByTagName("Language")[0].InnerText;

        languageChange = GameObject.Find("LanguageChange");
        countryIcon = languageChange.GetComponentsInChildren<Image>();
        
        //切换国旗图标
        for (int i = 0; i < countryIcon.Length; i++)
        {
            countryIcon[i].GetComponent<LanguageNum>().Num = i;
            // Swaps the matching flag with the last one, both in sibling order and in the array,
            // then renumbers LanguageNum.Num to the new array order.
            if (countryIcon[i].GetComponent<LanguageNum>().Language == NowLanguage)
            {
                int siblingIndex = countryIcon[i].transform.GetSiblingIndex();
                int lastSiblingIndex = countryIcon[countryIcon.Length - 1].transform.GetSiblingIndex();
                countryIcon[countryIcon.Length - 1].transform.SetSiblingIndex(siblingIndex);
                countryIcon[i].transform.SetSiblingIndex(lastSiblingIndex);
                Image t = countryIcon[countryIcon[i].GetComponent<LanguageNum>().Num];
                countryIcon[countryIcon[i].GetComponent<LanguageNum>().Num] = countryIcon[countryIcon.Length - 1];
                countryIcon[countryIcon.Length - 1] = t;
                for (int j = 0; j < countryIcon.Length; j++)
                {
                    countryIcon[j].GetComponent<LanguageNum>().Num = j;
                }
            }
        }

        //初始位置
        initPosition = countryIcon[countryIcon.Length - 1].GetComponent<RectTransform>().localPosition;

    }
    private void FixedUpdate()
    {
        //御国旗标展开过程
        if (isExpand == true)
        {
            // Flag i targets 120*(n-1-i) above the last flag and moves (n-1-i)*moveSpeed per step,
            // so all flags arrive together. With four flags, flag 0 goes 360 at 3*moveSpeed and
            // flag 2 goes 120 at moveSpeed.
            for (int i = 0; i < countryIcon.Length - 1; i++)
            {
                if (countryIcon[i].GetComponent<RectTransform>().anchoredPosition.y != countryIcon[countryIcon.Length - 1].GetComponent<RectTransform>().anchoredPosition.y+ (countryIcon.Length-1 - i) * 120)
                {
                    countryIcon[i].GetComponent<RectTransform>().anchoredPosition = Vector3.MoveTowards(countryIcon[i].GetComponent<RectTransform>().anchoredPosition,countryIcon[countryIcon.Length - 1].GetComponent<RectTransform>().anchoredPosition+new Vector2(0,(countryIcon.Length - 1 - i) * 120), (countryIcon.Length - 1 - i) * moveSpeed);
                };
            }
        }
        else//收缩过程
        {
            for (int i = 0; i < countryIcon.Length; i++)
            {
                if (countryIcon[i].GetComponent<RectTransform>().localPosition != initPosition)
                {
                    countryIcon[i].GetComponent<RectTransform>().localPosition = initPosition;
                }

            }
        }
    }

    //切换语言
    public void ChangeLanguage(string language)
    {
        for (int i = 0; i < Item_Select.instance.items.Length; i++)
        {
            if (Item_Select.instance.items[i] != null)
                if (Item_Select.instance.items[i].GetComponent<Text>() != null)
                {
                    // The CSV key is 10 - InitNum + 10*GroupNum, so group 1 uses keys 11 to 20,
                    // with InitNum 0 giving "20". Items without a Text, as in picture mode, are
                    // skipped.
                    Item_Select.instance.items[i].GetComponent<Text>().text = CSVReader.instance.Read((10 - Item_Select.instance.items[i].GetComponent<Item>().InitNum + GameControl.instance.GroupNum * 10).ToString(), language);
                    if (Item_Select.instance.items[i].GetComponent<ContentSizeFitter>() == null)
                    {
                        Item_Select.instance.items[i].AddComponent<ContentSizeFitter>();
                    }
                    Item_Select.instance.items[i].GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                    Item_Select.instance.items[i].GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;

                }
        }
        SetTextSpacing();
        Item_Select.instance.SetAnchoredPosition();
    }
    /// <summary>
    /// Uses NowLanguage rather than ChangeLanguage's argument, so callers must set NowLanguage
    /// first. An unknown code gives a spacing of 0.
    /// </summary>
    public void SetTextSpacing()
    {
        int spacing = 0;
        switch (NowLanguage)
        {
            case "CN":
                spacing = 7;
                break;
            case "US":
                spacing = 3;
                break;
            case "KO":
                spacing = 5;
                break;
            case "JP":
                spacing = 5;
                break;
        }
        for (int i = 0; i < Item_Select.instance.items.Length; i++)
        {
            if (Item_Select.instance.items[i] != null)
            {
                if (Item_Select.instance.items[i].GetComponent<TextSpacing>() != null)
                {
                    Item_Select.instance.items[i].GetComponent<TextSpacing>()._textSpacing = spacing;
                }
            }

        }
    }
}
