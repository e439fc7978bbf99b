/*
 * Scene-switching handlers. Each one sets Time.timeScale back to 1 so a scene left while paused
 * does not stay frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//场景跳转
public class LoadScene : MonoBehaviour
{
    public string[] str;
    //以名字加载
    public void LoadScenceForName(string name)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(name);
        SoundController.Sound.SE_8();
    }
    //以编号加载
    public void LoadScenceForNum(int num)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(num);
        SoundController.Sound.SE_8();
    }

    public void SeletLevle(string value)
    {
        //储存组别
        Time.timeScale = 1;
        // value is "scene|number"; "Game|3" sets LevelNum to 3. A value without '|' throws.
        str = value.Split('|');
        string scene = str[0];
        string num = str[1];
        GameControl.instance.LevelNum = int.Parse(num);
        XMLSave.instance.LoadXML();
        // The group for the level is read from the saved "Level_N" element. Path is not set here
        // first, unlike GameBack.
        GameControl.instance.GroupNum = int.Parse(XMLSave.instance.Xml.GetElementsByTagName("Level_" + GameControl.instance.LevelNum.ToString())[0].InnerText);
        SceneManager.LoadScene(scene);
    }

    public void GameBack(string name)
    {
        Time.timeScale = 1;
        if (XMLSave.instance.Path == null)
        {
            XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
        }
        XMLSave.instance.LoadXML();
        // Integer division: SceneNum 5 or 6 both save Paper as 2.
        XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText = ((GameControl.instance.SceneNum - 1) / 2).ToString();
        XMLSave.instance.SaveXml();

        SoundController.Sound.SE_8();
        SceneManager.LoadScene(name);
    }

}
