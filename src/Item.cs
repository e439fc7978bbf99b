/*
 * Makes each item's button find its match among the first few selection entries. Start hooks a
 * click listener onto the button at index Num. A click only proceeds when no "Effect1(Clone)"
 * object is active, or when one is a direct child of this button. The first match spawns an effect
 * and a copy onto the background and hides the matched button and entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public int Num;
    public int InitNum;
    public bool CanTouch;
    void Start()
    {
        CanTouch = true;
        // The lambda reads Num when it runs, so Num must be set before any click.
        Item_Button.instance.items[Num].GetComponent<Button>().onClick.AddListener(() => OnButtonClick());
    }
    void OnButtonClick()
    {
        // GameObject.Find only returns active objects.
        if (GameObject.Find("Effect1(Clone)"))
        {
            CanTouch = false;
            if (Item_Button.instance.items[Num].transform.childCount > 0)
            {
                for (int i = 0; i < Item_Button.instance.items[Num].transform.childCount; i++)
                {
                    if (Item_Button.instance.items[Num].transform.GetChild(i).gameObject.name == "Effect1(Clone)")
                    {
                        CanTouch = true;
                        break;
                    }
                }
            }
        }

        if (CanTouch == true)
        {
            // Searches at most five entries. For example, if lave is 3, only indices 0 to 2 are
            // checked.
            int num = 5;
            if (Item_Select.instance.lave < 5)
            {
                num = Item_Select.instance.lave;
            }
            for (int i = 0; i < num; i++)
            {
                // Compares the Num of the entry at this item's index with each entry's Num. The
                // break means only the first match is handled.
                if (Item_Select.instance.items[Num].GetComponent<Item>().Num == Item_Select.instance.items[i].GetComponent<Item>().Num)
                {
                    var effect = Instantiate(Item_Button.instance.Tx, Item_Button.instance.items[i].transform.parent);
                    effect.transform.SetParent(GameTouch.instance.BG.transform);
                    // SetParent keeps world position by default, so the copy stays where it
                    // appeared after moving under BG.
                    var copy = Instantiate(Item_Button.instance.items[Num], Item_Button.instance.items[i].transform.parent);
                    copy.transform.SetParent(GameTouch.instance.BG.transform);
                    effect.GetComponent<RectTransform>().anchoredPosition = copy.GetComponent<RectTransform>().anchoredPosition;
                    copy.AddComponent<BecomeBigger>();

                    SoundController.Sound.SE_5();
                    // A successful find clears the tap count that leads to the time penalty.
                    GameTouch.instance.repeatClick = 0.0f;

                    Item_Button.instance.SetItem(copy);
                    Item_Button.instance.SetItem(effect);
                    Item_Button.instance.items[i].SetActive(false);
                    Item_Select.instance.items[i].SetActive(false);
                    break;
                }
            }
        }
        // Resets the flag so the next click starts from true.
        CanTouch = true;
    }
}
