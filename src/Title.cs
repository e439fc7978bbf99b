/*
 * Chooses title art from the SystemLanguage value saved in the XML. "Japanese" selects the JP pair
 * and any other value selects the EN pair. Sprite 2 goes on this Image and sprite 1 on the Image
 * of the object holding the Animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
    public Sprite JPSprite1;
    public Sprite JPSprite2;
    public Sprite ENSprite1;
    public Sprite ENSprite2;
    private void Start()
    {
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        if (XMLSave.instance.Xml.GetElementsByTagName("SystemLanguage")[0].InnerText == "Japanese")
        {
            GetComponent<Image>().sprite = JPSprite2;
            // GetComponentInChildren searches this object before its children, so the Animation is
            // expected only on the child.
            GetComponentInChildren<Animation>().GetComponent<Image>().sprite = JPSprite1;
        }
        else
        {
            GetComponent<Image>().sprite = ENSprite2;
            GetComponentInChildren<Animation>().GetComponent<Image>().sprite = ENSprite1;
        }
    }
}
