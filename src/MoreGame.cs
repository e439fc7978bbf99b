/*
 * Builds one clickable entry per configured game in the container and opens that game's Android
 * link when an entry is clicked. The container's existing first child becomes entry 0 and is
 * cloned for every further entry. Show and OnBtnCloseClick turn the whole panel on and off, each
 * playing a click sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGame : MonoBehaviour
{
    public List<MoreGameInfor> Infors;
    public Transform MoreGameContainer;
    private void Start()
    {
        CreateItems();
    }
    private void CreateItems()
    {
        if (Infors.Count <= 0) return;
        // The container's first child serves both as entry 0 and as the template the loop clones,
        // so it must exist before Start runs.
        var obj = MoreGameContainer.GetChild(0).gameObject;
        obj.name = "0";
        CreateNewItem(0, obj);
        for (int i = 1; i < Infors.Count; i++)
        {
            var item = Instantiate(obj, MoreGameContainer);
            // Each clone is named after its index because the click handler parses the name back
            // into an index; for example, the third entry is named "2" and opens Infors[2].
            item.name = i.ToString();
            CreateNewItem(i, item);
        }
    }
    private void CreateNewItem(int index, GameObject obj)
    {
        obj.GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenLink(int.Parse(obj.name));
        });
        // Child 0 must carry an Image and child 1 a Text; only the Android fields are read here.
        obj.transform.GetChild(0).GetComponent<Image>().sprite = Infors[index].AndroidIcon;
        obj.transform.GetChild(1).GetComponent<Text>().text = Infors[index].AndroidName;
    }
    private void OpenLink(int index)
    {
        Application.OpenURL(Infors[index].AndroidLink);
    }
    public void Show()
    {
        SoundController.Sound.SE_4();
        this.gameObject.SetActive(true);
    }
    public void OnBtnCloseClick()
    {
        SoundController.Sound.SE_4();
        this.gameObject.SetActive(false);
    }
}
[System.Serializable]
public class MoreGameInfor
{
    [Header("Android Infor")]
    public string AndroidName;
    public string AndroidLink;
    public Sprite AndroidIcon;
    [Header("iOS Infor"), Space]
    public string IosName;
    public string IosLink;
    public Sprite IosIcon;
}
