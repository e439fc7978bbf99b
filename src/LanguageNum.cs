using UnityEngine;
using UnityEngine.UI;

//国旗按钮
public class LanguageNum : MonoBehaviour
{
    public int Num;
    public string Language;

    public void OnClick()
    {
        LanguageControl control = LanguageControl.instance;
        //收缩时展开
        if (!control.isExpand)
        {
            control.isExpand = true;
            return;
        }
        // The chosen flag goes to the top: it swaps sibling index and array slot with the last
        // icon, as LanguageControl.Start does for the saved language.
        Image[] icons = control.countryIcon;
        Transform last = icons[icons.Length - 1].transform;
        int siblingIndex = transform.GetSiblingIndex();
        int lastSiblingIndex = last.GetSiblingIndex();
        last.SetSiblingIndex(siblingIndex);
        transform.SetSiblingIndex(lastSiblingIndex);
        icons[Num] = last.GetComponent<Image>();
        icons[icons.Length - 1] = GetComponent<Image>();
        for (int j = 0; j < icons.Length; j++)
        {
            icons[j].GetComponent<LanguageNum>().Num = j;
        }

        //保存语言
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        XMLSave.instance.Xml.GetElementsByTagName("Language")[0].InnerText = Language;
        XMLSave.instance.SaveXml();

        control.NowLanguage = Language;
        // Only text levels have names to change.
        if (!Item_Select.instance.kind)
        {
            control.ChangeLanguage(Language);
        }
        control.isExpand = false;
    }
}
