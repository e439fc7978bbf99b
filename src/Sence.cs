/*
 * Handles scene changes from menu buttons and from the two pages of the book. A left click loads
 * level 2p and a right click loads level 2p+1, where p is the current paper. Before the load it
 * clears that level's New flag and saves the paper and level number to the XML. It then starts a
 * fade and loads the scene one second later. Certain papers open an external page instead of
 * loading a level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Sence : MonoBehaviour
{
    public Animation anim;
    //关卡切换函数 chức năng chuyển đổi cấp độ
    public void OnClick(string sence)
    {
        SoundController.Sound.SE_8();
        // The click sound and the load happen together, with no fade delay.
        SceneManager.LoadScene(sence);
    }
    //上一关
    public void OnPlayleft()
    {
        // Only papers 1 to 3 load a level from the left page; paper 4 and paper 5 each open a
        // different external page.
        if (BookPro.book.currentPaper != 0 && BookPro.book.currentPaper<4)
        {
            SoundController.Sound.SE_8();
            //拼出场景名
            string scene = "LevelScene";
            // Level numbers under 10 get a leading zero so scene names stay two digits; for
            // example, paper 3 gives level 6 and "LevelScene06".
            if ((BookPro.book.currentPaper*2)<10)
            {
                scene = scene + "0";
            }
            scene += (BookPro.book.currentPaper*2).ToString();
            //destry广告
            admobdemo.instance.RemoveBanner();
            //场景切换
            StartCoroutine(WaitAnim(scene));
            //改变xml的状态
            if (XMLSave.instance.Path == null)
            {
                // The path is set lazily, so whichever script runs first points XMLSave at
                // data.xml in persistentDataPath before anything is loaded.
                XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
            }
            XMLSave.instance.LoadXML();
            //去掉游戏开始的标记
            XMLSave.instance.Xml.GetElementsByTagName("New_" + (BookPro.book.currentPaper * 2).ToString())[0].InnerText = "false";
            //改变上次的卷
            XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText = BookPro.book.currentPaper.ToString();
            //改变关卡数
            GameControl.instance.LevelNum = (BookPro.book.currentPaper * 2);
            // The XML is saved before the delayed load, so the next scene's LoadXML sees the
            // cleared flag and the new paper.
            XMLSave.instance.SaveXml();
            //加一个动态图
            anim.GetComponent<Image>().raycastTarget = true;
            // Turning on raycastTarget lets the overlay image catch clicks during the fade, so no
            // further button press goes through.
            anim.Play("blackback");
        }
        else if (BookPro.book.currentPaper == 4)
        {
            Application.OpenURL("https://moregames.example/link-a");
        }
        else if (BookPro.book.currentPaper == 5)
        {
            Application.OpenURL("https://moregames.example/link-b");
        }
    }
    //下一关
    public void OnPlayright()
    {
        // Clicks are ignored while a page-turn animation is running.
        if (!BookPro.book.isPageTurning)
        {
            // Papers 0 to 3 load level 2p+1; for example, paper 0 gives level 1 and
            // "LevelScene01".
            if (BookPro.book.currentPaper != 6 && BookPro.book.currentPaper < 4)
            {
                SoundController.Sound.SE_8();
                //拼出场景名
                string scene = "LevelScene";
                if ((BookPro.book.currentPaper * 2 + 1) < 10)
                {
                    scene = scene + "0";
                }
                scene += (BookPro.book.currentPaper * 2 + 1).ToString();
                //destry广告
                admobdemo.instance.RemoveBanner();
                //场景切换
                StartCoroutine(WaitAnim(scene));
                //改变xml的状态
                if (XMLSave.instance.Path == null)
                {
                    XMLSave.instance.Path = Application.persistentDataPath + "/data.xml";
                }
                XMLSave.instance.LoadXML();
                //去掉游戏开始的标记
                XMLSave.instance.Xml.GetElementsByTagName("New_" + (BookPro.book.currentPaper * 2 + 1).ToString())[0].InnerText = "false";
                //改变上次的卷
                XMLSave.instance.Xml.GetElementsByTagName("Paper")[0].InnerText = BookPro.book.currentPaper.ToString();
                //改变关卡数
                GameControl.instance.LevelNum = (BookPro.book.currentPaper * 2 + 1);
                XMLSave.instance.SaveXml();
                //加一个动态图
                anim.GetComponent<Image>().raycastTarget = true;
                anim.Play("blackback");
            }
            else if (BookPro.book.currentPaper == 4)
            {
                // Paper 4 opens an external page; papers 5 and up do nothing on the right page.
                Application.OpenURL("https://moregames.example/link-c");
            }
        }
    }
    IEnumerator WaitAnim(string scene)
    {
        // The one-second wait runs in scaled time and lets the blackback animation play before the
        // scene is replaced.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(scene);
    }
}
