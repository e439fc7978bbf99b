/*
 * Mirrors Item_Select.instance.lave into this Text as "n/10", rewriting it only on frames where
 * the value changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumChange : MonoBehaviour
{
    private int lastNum;
    private Text NumText;
    void Start()
    {
        // Starting at 10 means the text keeps its authored content until lave first differs from
        // 10.
        lastNum = 10;
        NumText = GetComponent<Text>();
    }
    private void Update()
    {
        //变化则改变数字
        if (lastNum != Item_Select.instance.lave)
        {
            lastNum = Item_Select.instance.lave;
            NumText.text = lastNum.ToString() + "/10";
        }
    }
}
