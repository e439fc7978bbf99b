/*
 * Moves, rotates and resizes this button between two preset layouts depending on the book's
 * current paper. It checks every frame but applies a layout only when the paper number changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenePlayButton : MonoBehaviour
{
    private int lastCurrentPaper;
    public Vector2 PositionA;
    public Vector2 PositionB;
    public float zA;
    public float zB;
    public Vector2 SizeA;
    public Vector2 SizeB;
    //变化限定 biến đại diện
    public int Limit;
    void Start()
    {
        // Recording the paper at Start means no layout is applied until the first page turn, so
        // the authored transform stands until then.
        lastCurrentPaper = BookPro.book.currentPaper;
    }
    void Update()
    {
        if (BookPro.book.currentPaper != lastCurrentPaper)
        {
            lastCurrentPaper = BookPro.book.currentPaper;
            ChangeTransform();
        }
    }
    private void ChangeTransform()
    {
        RectTransform rt = GetComponent<RectTransform>();
        // Papers below Limit use the A set and the rest use B; with Limit 3, for example, paper 2
        // uses A and paper 3 uses B.
        if (BookPro.book.currentPaper<Limit)
        {
            rt.sizeDelta = SizeA;
            rt.eulerAngles = new Vector3(0, 0, zA);
            rt.anchoredPosition = PositionA;
        }
        else
        {
            rt.sizeDelta = SizeB;
            rt.eulerAngles = new Vector3(0, 0, zB);
            rt.anchoredPosition = PositionB;
        }
    }
}
