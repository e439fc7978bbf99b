/*
 * Grows the object's x and y scale by speed per second, each frame.
 */
using UnityEngine;

//找到的物品变大
public class BecomeBigger : MonoBehaviour
{
    public float speed = 1f;

    void Update()
    {
        transform.localScale += new Vector3(speed, speed, 0) * Time.deltaTime;
    }
}
