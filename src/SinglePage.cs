using UnityEngine;
using UnityEngine.UI;

public class SinglePage : MonoBehaviour
{
    public string LevelName;

    public GameObject newImageGO;
    public GameObject clearImageGO;
    public Image bgImage;
    public Image currentSubstateImage; 

    public string bgName = "bg_1";

    // Use this for initialization
    void Start()
    {
        for (int i = 0, size = transform.childCount; i < size; i++)
        {
            RectTransform child = transform.GetChild(i).GetComponent<RectTransform>();
            // Every child named "frame" is tilted 3 degrees.
            if (child.name == "frame") child.localEulerAngles = new Vector3(0f, 0f, 3f);
        }

        // The saved state is one character per substage, 40 in total, where '0' means not cleared.
        // A missing key is created as all zeros.
        string state = PlayerPrefs.GetString (LevelName);
        if (state.Length == 0)
        {
            state = GenerateEmptyStage (LevelName);
        }

        bool isClear = !state.Contains ("0");
        // The page is new when no '1' is present. The shown number is the index of the first '0'
        // divided by 10; for example, index 25 gives 2.
        SetPageData (!state.Contains ("1"), isClear, isClear ? 4 : state.IndexOf ('0') / 10);
    }

    /// <summary>
    /// Reloads the data.
    /// </summary>
    public void ReloadData()
    {
        string state = PlayerPrefs.GetString (LevelName);
        if (state.Length == 0)
        {
            state = GenerateEmptyStage (LevelName);
        }

        bool isClear = !state.Contains ("0");
        SetPageData (!state.Contains ("1"), isClear, isClear ? 4 : state.IndexOf ('0') / 10);
    }

    /// <summary>
    /// Sets the page data.
    /// </summary>
    /// <param name="isNewState">If set to <c>true</c> is new state.</param>
    /// <param name="isClearState">If set to <c>true</c> is clear state.</param>
    /// <param name="currentSubstateNumber">Current substate number; Number of substages cleared</param>
    public void SetPageData(bool isNewState, bool isClearState, int currentSubstateNumber)
    {
        newImageGO.SetActive (isNewState);
        clearImageGO.SetActive (isClearState);

        bgImage.sprite = Resources.Load<Sprite> ("Textures/bg/" + bgName);
        // The sprite must exist as Resources/Textures/numbers/no_<n>.
        currentSubstateImage.sprite = Resources.Load<Sprite> ("Textures/numbers/no_" + currentSubstateNumber);
    }

    /// <summary>
    /// Generates the empty stage.
    /// </summary>
    /// <returns>The empty stage.</returns>
    /// <param name="name">Name; Passing LevelName</param>
    private string GenerateEmptyStage(string name)
    {
        string value = string.Empty;
        for (int i = 0; i < 40; ++i)
        {
            value += "0";
        }

        PlayerPrefs.SetString (name, value);
        return value;
    }
}
