using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingText : MonoBehaviour
{
    private Text text;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        text = this.GetComponent<Text>();
        text.text = "Loading";
        StartCoroutine("UpdateText");
    }

    private void OnDisable()
    {
        StopCoroutine("UpdateText");
    }


    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator UpdateText()
    {
        //Update the text for Loading 0.5 second
        float start = Time.realtimeSinceStartup;
        // This uses realtime so the dots still animate while timeScale is 0.
        while (Time.realtimeSinceStartup < start + 0.5f)
        {
            yield return null;
        }

        //change the text of string

        if (text.text.Length < 10)
        {
            text.text += ".";
        }
        else
        {
            text.text = "Loading";
        }

        //call next about string
        StartCoroutine("UpdateText");

    }
}
