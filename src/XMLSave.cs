/*
 * Keeps the game's save data as an XML document in data.xml under the persistent data path. The
 * data holds options, a paper count and values for 20 levels. On Awake it writes a default file if
 * none exists, then loads it and adds any missing tags. When a GameControl exists, it also reads
 * the current level's stored group into it. CreateXML must run before anything calls LoadXML,
 * because loading needs the file on disk.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;


public class XMLSave : MonoBehaviour
{
    /// <summary>
    /// Set to whichever XMLSave ran Awake last; other scripts reach the loaded document through it.
    /// </summary>
    public static XMLSave instance;
    public string Path;
    /// <summary>
    /// In-memory copy of the save file; changes reach disk only after SaveXml.
    /// </summary>
    public XmlDocument Xml = new XmlDocument();

    void Awake()
    {
        instance = this;
        Path = Application.persistentDataPath + "/data.xml";

        // Order matters: CreateXML writes a default file when none exists, so the Load inside
        // SelfTest has a file to read.
        CreateXML();
        SelfTest();

        if(GameControl.instance)
        {
            if (Path == null)
            {
                Path = Application.persistentDataPath + "/data.xml";
            }

            LoadXML();

            if (GameControl.instance.LevelNum > 0)
            {
                if (SceneManager.GetActiveScene().buildIndex > 1)
                {
                    // The text of the current level's Level_ element is parsed as the group
                    // number; int.Parse throws if that text is not an integer.
                    GameControl.instance.GroupNum = int.Parse(Xml.GetElementsByTagName("Level_" + GameControl.instance.LevelNum.ToString())[0].InnerText);

                    // Stored values outside 0 to 3 are replaced by a random group, and
                    // Random.Range with int bounds never returns 4. For example, a stored 7 might
                    // become 2 with isClear set to true, while a stored 1 stays 1 with isClear
                    // false.
                    if (GameControl.instance.GroupNum > 3 || GameControl.instance.GroupNum < 0)
                    {
                        GameControl.instance.GroupNum = UnityEngine.Random.Range(0, 4);
                        GameControl.instance.isClear = true;
                    }
                    else
                    {
                        GameControl.instance.isClear = false;
                    }

                    // Even groups set kind to true and odd groups set it to false; for example,
                    // group 2 gives true and group 3 gives false.
                    if (GameControl.instance.GroupNum % 2 == 0)
                    {
                        Item_Select.instance.kind = true;
                    }
                    else
                    {
                        Item_Select.instance.kind = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the file, adds each missing tag with its default value, then saves. Parents are
    /// checked before their children (Objects, then Option, then Sound and Language, and Level
    /// before its entries), so each parent lookup finds an element. GetElementsByTagName searches
    /// the whole document, so a tag counts as present wherever it sits.
    /// </summary>
    public void SelfTest()
    {
        LoadXML();

        //各タグが作成されているか確認して、未確認のタグを作成する

        if (Xml.GetElementsByTagName("Objects")[0] == null)
        {
            XmlElement ObjectsNode = Xml.CreateElement("Objects");

            Xml.AppendChild(ObjectsNode);
        }

        if (Xml.GetElementsByTagName("Option")[0] == null)
        {
            XmlElement OptionNode = Xml.CreateElement("Option");
            Xml.GetElementsByTagName("Objects")[0].AppendChild(OptionNode);
        }

        if (Xml.GetElementsByTagName("Sound")[0] == null)
        {
            Debug.Log(1);
            XmlElement SoundNode = Xml.CreateElement("Sound");
            SoundNode.InnerText = "true";
            Xml.GetElementsByTagName("Option")[0].AppendChild(SoundNode);

        }

        if (Xml.GetElementsByTagName("Language")[0] == null)
        {
            XmlElement LanguageNode = Xml.CreateElement("Language");
            LanguageNode.InnerText = "JP";
            Xml.GetElementsByTagName("Option")[0].AppendChild(LanguageNode);


        }

        if (Xml.GetElementsByTagName("Paper")[0] == null)
        {
            XmlElement PaperNode = Xml.CreateElement("Paper");
            PaperNode.InnerText = "0";
            Xml.GetElementsByTagName("Objects")[0].AppendChild(PaperNode);
        }

        if (Xml.GetElementsByTagName("Level")[0] == null)
        {
            XmlElement LevelNode = Xml.CreateElement("Level");
            Xml.GetElementsByTagName("Objects")[0].AppendChild(LevelNode);
        }

        // Covers level indices 0 to 19; missing Level_ entries start at "0" and missing New_
        // entries start at "true".
        for (int i = 0; i < 20; i++)
        {
            if(Xml.GetElementsByTagName("Level_" + i.ToString())[0] == null)
            {
                XmlElement Level_ = Xml.CreateElement("Level_" + i.ToString());
                Level_.InnerText = "0";
                Xml.GetElementsByTagName("Level")[0].AppendChild(Level_);
            }
            if(Xml.GetElementsByTagName("New_" + i.ToString())[0] == null)
            {
                XmlElement New_ = Xml.CreateElement("New_" + i.ToString());
                New_.InnerText = "true";
                Xml.GetElementsByTagName("Level")[0].AppendChild(New_);
            }
        }

        SaveXml();
    }

    //セーブデータが無かった時に新しく作成する処理
    public void CreateXML()
    {
        // Does nothing when a save file already exists, so the existing data and the current Xml
        // field are left untouched.
        if (!File.Exists(Path))
        {
            // Starts a fresh document so that nothing loaded earlier is carried into the default
            // file.
            Xml = new XmlDocument();
            XmlDeclaration xmld = Xml.CreateXmlDeclaration("1.0", "UTF-8", null);
            Xml.AppendChild(xmld);

            XmlElement ObjectsNode = Xml.CreateElement("Objects");
            Xml.AppendChild(ObjectsNode);

            XmlElement OptionNode = Xml.CreateElement("Option");
            ObjectsNode.AppendChild(OptionNode);

            XmlElement SoundNode = Xml.CreateElement("Sound");
            SoundNode.InnerText = "true";
            OptionNode.AppendChild(SoundNode);

            XmlElement LanguageNode = Xml.CreateElement("Language");
            LanguageNode.InnerText = "JP";
            OptionNode.AppendChild(LanguageNode);

            XmlElement RunInBackgroundNode = Xml.CreateElement("RunInBackground");
            RunInBackgroundNode.InnerText = "false";
            OptionNode.AppendChild(RunInBackgroundNode);

            XmlElement SystemLanguageNode = Xml.CreateElement("SystemLanguage");
            // Records the device language when the file is created, as the enum name from
            // Application.systemLanguage.
            SystemLanguageNode.InnerText = Application.systemLanguage.ToString();
            ObjectsNode.AppendChild(SystemLanguageNode);

            XmlElement PaperNode = Xml.CreateElement("Paper");
            PaperNode.InnerText = "0";
            ObjectsNode.AppendChild(PaperNode);

            XmlElement LevelNode = Xml.CreateElement("Level");
            ObjectsNode.AppendChild(LevelNode);

            // Writes defaults for 20 levels, indices 0 to 19, directly under Objects.
            for(int i =0;i<20;i++)
            {
                XmlElement Level_ = Xml.CreateElement("Level_" + i.ToString());
                Level_.InnerText = "0";
                ObjectsNode.AppendChild(Level_);

                XmlElement New_ = Xml.CreateElement("New_" + i.ToString());
                New_.InnerText = "true";
                ObjectsNode.AppendChild(New_);
            }

            Xml.Save(Path);
        }
    }

    public void LoadXML()
    {
        // A null resolver keeps Load from fetching external resources, such as DTDs, that the file
        // refers to.
        Xml.XmlResolver = null;
        // Replaces the document's contents with the file's contents; this throws if the file does
        // not exist.
        Xml.Load(Path);
    }

    public void SaveXml()
    {
        Xml.Save(Path);
    }

    //データをリセットする際に呼ばれるもの
    public void DelectXml()
    {
        File.Delete(Path);
    }

    public void ResetXml()
    {
        // Deleting the file first makes CreateXML find no file, so it rebuilds every default and
        // replaces the in-memory document.
        DelectXml();

        CreateXML();
    }
}
