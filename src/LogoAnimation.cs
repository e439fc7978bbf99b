/*
 * Waits 2.5 seconds, then slides the object left at 200 units a second until its local x drops
 * below -600. It then snaps back to its start and waits again. The first child is reset every
 * moving frame to its starting world position, so it stays still while the parent moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoAnimation : MonoBehaviour
{

    private Transform childTransform;
    private Transform mTransform;
    [SerializeField]
    private Vector3 velocity = new Vector3(-200, 0, 0);
    private Vector3 startPos;
    private Vector3 childPosition;
    private RectTransform mRectTransform;
    private float countTime;
    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
        mTransform = transform;
        childTransform = transform.GetChild(0);

    }
    void Start()
    {
        childPosition = childTransform.position;
        startPos = transform.localPosition;
    }

    void Update()
    {
        countTime += Time.deltaTime;
        if (countTime > 2.5f)
        {
            mTransform.position += velocity * Time.deltaTime;
            if (mRectTransform.localPosition.x < -600f)
            {
                mTransform.localPosition = startPos;
                countTime = 0;
            }
            childTransform.position = childPosition;
        }

    }
}
