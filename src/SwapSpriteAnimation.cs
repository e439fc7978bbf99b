/*
 * Cycles this Image through the sprite array forever, waiting a random 0.2 to 0.4 seconds before
 * each swap and wrapping back to the first sprite.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwapSpriteAnimation : MonoBehaviour
{
    public Sprite[] sprites;
    private Image mImage;
    private int index = 0;

    private void Awake()
    {
        mImage = GetComponent<Image>();
    }
    void Start()
    {
        StartCoroutine(LoopScreen());
    }

    IEnumerator LoopScreen()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(0.2f, 0.4f));
            mImage.sprite = sprites[index];
            // The modulo wraps the index; with three sprites, for example, it runs 0, 1, 2, 0 and
            // so on.
            index = (index + 1) % sprites.Length;
        }
    }
}
