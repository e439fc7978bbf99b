/*
 * Turns touches on a background UI panel into panning, pinch zoom and tap feedback. One finger
 * inside the centred 16:9 area drags the background, and each tap spawns a marker that is removed
 * after 2 seconds. Taps are counted in repeatClick: the sixth tap inside the 2-second window cuts
 * 10 seconds from TimeLimit and shows warning prefabs, and the count clears 2 seconds after the
 * last counted tap. Two fingers scale the background around their midpoint, within limits that
 * Start fixes from the starting scale. The background's position is then clamped every frame, and
 * other code can reach the component through instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameTouch : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Item uses it to reach BG and to clear repeatClick.
    /// </summary>
    public static GameTouch instance;
    /// <summary>
    /// The largest 16:9 box that fits the screen, in pixels, recomputed each Update.
    /// </summary>
    public Vector2 ScreenSize;
    public GameObject BG;

    [SerializeField] private Touch touch;
    /// <summary>
    /// Pixel edges of that box, packed as left, right, bottom and top in x, y, z and w.
    /// </summary>
    [SerializeField] private Vector4 touchArea;

    /// <summary>
    /// The pinch distance this frame and at the last zoom step; their ratio is the scale factor for
    /// this step.
    /// </summary>
    [SerializeField] private float fingerDistance;
    [SerializeField] private float lastFingerDistance;

    [SerializeField] private Vector2 fingerCenter;
    [SerializeField] private Vector2 lastFingerCenter;

    /// <summary>
    /// Start sets maxScale to three times the starting scale and minScale to the starting scale
    /// itself, so zoom can never shrink the background below how it began.
    /// </summary>
    public Vector3 maxScale;
    public Vector3 minScale;

    /// <summary>
    /// Tap count: 0 to 5 counts normal taps, 5 triggers the penalty, and 6 blocks taps until
    /// RepeatClickClear resets it.
    /// </summary>
    public float repeatClick;

    public GameObject TouchPerfab;
    public GameObject CantTouchPerfab;
    public GameObject CantTouchImagePerfab;

    void Awake()
    {
        instance = this;
        // Keeps touches from also raising mouse events.
        Input.simulateMouseWithTouches = false;
    }

    void Start()
    {
        // For example, a starting scale of (1, 1) gives a maximum of (3, 3, 1); z stays at 1.
        maxScale = new Vector3(BG.GetComponent<RectTransform>().localScale.x * 3.0f, BG.GetComponent<RectTransform>().localScale.y * 3.0f, 1.0f);
        minScale = BG.GetComponent<RectTransform>().localScale;
        repeatClick = 0.0f;
    }

    // Touches change once a frame, so they are read in Update; while time is stopped (pause, hint
    // prompt, video) nothing is handled, as no fixed step would run.
    void Update()
    {
        if (Time.timeScale == 0) return;
        // A screen wider than 16:9 fits the box to its height, any other to its width.
        if ((float)Screen.width / Screen.height > 16f / 9f)
        {
            // The division is integer division, so it truncates. A 2400x1080 screen has a ratio of
            // about 2.22, which is above 1.78, giving (1920, 1080).
            ScreenSize = new Vector2(Screen.height * 16 / 9, Screen.height);
        }
        else
        {
            // For example, a 1600x1200 screen gives (1600, 900).
            ScreenSize = new Vector2(Screen.width, Screen.width * 9 / 16);
        }

        // Input is only read until the game ends. The clamping below still runs after that.
        if (GameControl.instance.isGameEnded == false)
        {
            /**********設定也滑移動範圍**********/
            touchArea = new Vector4((Screen.width - ScreenSize.x) / 2, (Screen.width + ScreenSize.x) / 2, (Screen.height - ScreenSize.y) / 2, (Screen.height + ScreenSize.y) / 2);




            // A single finger acts only when it is strictly inside touchArea. Taps and drags on
            // the letterbox bars are ignored.
            if (Input.touchCount == 1)//移動
            {
                if (Input.GetTouch(0).position.x > touchArea.x)
                {
                    if (Input.GetTouch(0).position.x < touchArea.y)
                    {
                        if (Input.GetTouch(0).position.y > touchArea.z)
                        {
                            if (Input.GetTouch(0).position.y < touchArea.w)
                            {
                                if (Input.GetTouch(0).phase == TouchPhase.Began)
                                {
                                    if (repeatClick < 5.0f)
                                    {
                                        repeatClick += 1.0f;
                                        var TouchPerfabPlus = Instantiate(TouchPerfab, Item_Select.instance.GetComponentInParent<Canvas>().transform);
                                        // Converts the pixel offset from the screen centre into
                                        // 1920x1080 reference units. On a 1600x900 screen, a touch
                                        // at (1200, 450) becomes (480, 0).
                                        TouchPerfabPlus.GetComponent<RectTransform>().anchoredPosition = new Vector2((Input.GetTouch(0).position.x - Screen.width / 2) * 1920f / ScreenSize.x, (Input.GetTouch(0).position.y - Screen.height / 2) * 1080f / ScreenSize.y);


                                        // Restarting the timer means the count clears 2 seconds
                                        // after the latest counted tap, not the first one.
                                        StopCoroutine("RepeatClickClear");
                                        StartCoroutine("RepeatClickClear", 2.0f);
                                        StartCoroutine(DestroyPerfab(TouchPerfabPlus, 2.0f));
                                    }
                                    else if (repeatClick == 5.0f && GameControl.instance.isGameEnded == false)
                                    {
                                        //扣除時間(顯示扣除動畫)
                                        if (TimeLimit.instance.limitTime > 10.0f)
                                        {
                                            // The time is floored at zero: 25 becomes 15, and 7
                                            // becomes 0.
                                            TimeLimit.instance.limitTime -= 10.0f;
                                        }
                                        else
                                        {
                                            TimeLimit.instance.limitTime = 0.0f;
                                        }
                                        SoundController.Sound.SE_2();
                                        // Raising the count to 6 means neither branch matches, so
                                        // later taps do nothing until the timer resets the count.
                                        repeatClick += 1.0f;
                                        var CantTouch = Instantiate(CantTouchPerfab, Item_Select.instance.GetComponentInParent<Canvas>().transform);
                                        CantTouch.transform.localPosition = new Vector2((Input.GetTouch(0).position.x - Screen.width / 2) * 1920f / ScreenSize.x, (Input.GetTouch(0).position.y - Screen.height / 2) * 1080f / ScreenSize.y);
                                        var CantTouchImage = Instantiate(CantTouchImagePerfab, Item_Select.instance.GetComponentInParent<Canvas>().transform);
                                        // Places the overlay at the third position among the
                                        // canvas's children.
                                        CantTouchImage.transform.SetSiblingIndex(2);
                                        StopCoroutine("RepeatClickClear");
                                        StartCoroutine("RepeatClickClear", 2.0f);
                                        StartCoroutine(DestroyPerfab(CantTouch, 2.0f));
                                        StartCoroutine(DestroyPerfab(CantTouchImage, 2.0f));
                                    }
                                }
                                // A drag clears the tap count and moves BG by the raw pixel delta,
                                // which is not converted to reference units.
                                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                                {
                                    repeatClick = 0.0f;
                                    BG.GetComponent<RectTransform>().anchoredPosition +=
                                    Input.GetTouch(0).deltaPosition;
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.touchCount == 2)//兩隻手指而已
            {
                //計算兩隻手指距離
                fingerDistance = Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                // The midpoint of the two fingers in screen pixels. It is the pivot for the zoom.
                fingerCenter = (Input.GetTouch(0).position + Input.GetTouch(1).position) / 2;

                for (int i = 0; i < 2; ++i)
                {
                    // When either finger has just landed, the baselines are reset, so the first
                    // frame's ratio is 1 and the background does not jump.
                    if (Input.GetTouch(i).phase == TouchPhase.Began)//第一次
                    {
                        lastFingerDistance = fingerDistance;
                        lastFingerCenter = fingerCenter;
                    }
                }

                if (lastFingerDistance != fingerDistance)//縮放
                {
                    // Adds half the screen size to BG's anchored position and subtracts the
                    // previous pinch centre. Shifting BG by this offset times (ratio - 1) keeps
                    // the point under the fingers in place. For example, an offset of (100, 0) at
                    // ratio 1.5 moves BG by 50.
                    Vector2 PosOutDistance = BG.GetComponent<RectTransform>().anchoredPosition +
                                                             new Vector2(Screen.width / 2, Screen.height / 2) - lastFingerCenter;
                    // A value above 1 means the fingers spread apart; a value below 1 means they
                    // pinched together.
                    float distanceRatio = fingerDistance / lastFingerDistance;
                    BG.GetComponent<RectTransform>().localScale = new Vector3(
                       Mathf.Clamp(BG.GetComponent<RectTransform>().localScale.x * distanceRatio, minScale.x, maxScale.x),
                       Mathf.Clamp(BG.GetComponent<RectTransform>().localScale.y * distanceRatio, minScale.y, maxScale.y),
                       1f);

                    BG.GetComponent<RectTransform>().anchoredPosition += PosOutDistance * (distanceRatio - 1);

                    // Storing this frame's values makes each frame's ratio incremental rather than
                    // measured from the start of the pinch.
                    lastFingerCenter = fingerCenter;
                    lastFingerDistance = fingerDistance;
                }
            }
        }
        // These bounds run every frame, even after the game ends, keeping the scaled background
        // covering the 1920-wide reference view; e.g. width 3000 at scale 1 allows x from -540 to
        // 540.
        if (BG.GetComponent<RectTransform>().anchoredPosition.x >
            BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2 - 960)//Right
        {
            BG.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2 - 960,
            BG.GetComponent<RectTransform>().anchoredPosition.y);
        }

        // The left check runs after the right one. If the scaled width is under 1920, the two
        // bounds cross and left wins: width 1500 at scale 1 gives right -210 and left 210, so x
        // ends at 210.
        if (BG.GetComponent<RectTransform>().anchoredPosition.x <
                   960 - BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2)//Left
        {
            BG.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(960 - BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2,
             BG.GetComponent<RectTransform>().anchoredPosition.y);
        }

        // For example, a height of 1500 at scale 1 gives an upper bound of 65 + 750 - 475 = 340
        // and a lower bound of 540 - 750 = -210.
        if (BG.GetComponent<RectTransform>().anchoredPosition.y >
             65 + BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2 - 475)//Upper
        {
            BG.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(BG.GetComponent<RectTransform>().anchoredPosition.x,
            65 + BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2 - 475);
        }

        if (BG.GetComponent<RectTransform>().anchoredPosition.y <
             540 - BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2)//Lower
        {
            BG.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(BG.GetComponent<RectTransform>().anchoredPosition.x,
            540 - BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2);
        }
    }

    /// <summary>
    /// Applies the same four limits as Update to a given position and returns the clamped
    /// result.
    /// </summary>
    public Vector2 PositionLimit(Vector2 pos)
    {
        // Reads BG's current size and scale but does not move BG. As in Update, when bounds cross,
        // the later check decides the result.
        if (pos.x > BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2 - 960)//Right
        {
            pos = new Vector2(BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2 - 960,
            pos.y);
        }
        if (pos.x < 960 - BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2)//Left
        {
            pos = new Vector2(960 - BG.GetComponent<RectTransform>().sizeDelta.x * BG.transform.localScale.x / 2,
            pos.y);
        }
        if (pos.y > 65 + BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2 - 475)//Upper
        {
            pos = new Vector2(pos.x,
            65 + BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2 - 475);
        }
        if (pos.y < 540 - BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2)//Lower
        {
            pos = new Vector2(pos.x,
             540 - BG.GetComponent<RectTransform>().sizeDelta.y * BG.transform.localScale.y / 2);
        }
        return pos;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while time is stopped the prefab stays.
    /// </summary>
    private IEnumerator DestroyPerfab(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(obj);
    }
    /// <summary>
    /// It is started by name so that StopCoroutine with the same name can cancel a pending reset.
    /// </summary>
    private IEnumerator RepeatClickClear(float time)
    {
        yield return new WaitForSeconds(time);
        repeatClick = 0.0f;
    }
}
