/*
 * Fills a level button from the saved XML. The level number is the parent's name after its first
 * four characters, plus one; for example, a parent named "Page2" gives level 3. The text shows the
 * Level_n value out of 4. Child 0 appears when New_n is true, and child 1 appears when the stored
 * value exceeds 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageLevel : MonoBehaviour
{
    private void Start()
    {
        //初始化xml
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        // The file is reread on every Start, so the label reflects whatever was last saved before
        // this scene loaded.
        XMLSave.instance.LoadXML();
        //添加文字
        GetComponent<Text>().text = null;
        //得到父物体的名称，取得数字，根据数字来改变text为关卡数
        int level = int.Parse(transform.parent.name.Substring(4)) + 1;
        //得到关卡数
        GetComponent<Text>().text += XMLSave.instance.Xml.GetElementsByTagName("Level_" + level)[0].InnerText;
        GetComponent<Text>().text += "/4";
        //改变New图片的隐藏与显示
        if (bool.Parse(XMLSave.instance.Xml.GetElementsByTagName("New_" + level)[0].InnerText))
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        //改变Star图片的隐藏与显示
        if (int.Parse(XMLSave.instance.Xml.GetElementsByTagName("Level_" + level)[0].InnerText) > 3)
        {
            // Child 1 shows only for a stored value of 4 or more; "4" gives "4/4" and shows it,
            // while "3" hides it.
            transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
