using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//存关卡  
public class Levebutton : MonoBehaviour
{
    public string scene;
    public int leve;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Onleve);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void Onleve()
    {
        SoundController.Sound.SE_4();
        // The leve field is never read here; only the scene name is used.
        SceneManager.LoadScene(scene);
    }

}
