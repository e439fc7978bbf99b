// Stand-in for the page-curl book component: no page is drawn or dragged here. The papers are the
// book's children; UpdatePages shows paper currentPaper and hides the others.
using UnityEngine;

public class BookPro : MonoBehaviour
{
    public static BookPro book;
    public int currentPaper;
    public bool isPageTurning;

    void Awake()
    {
        book = this;
    }

    public void UpdatePages()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == currentPaper);
        }
    }
}
