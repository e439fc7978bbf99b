using UnityEngine;

//读取物品名表
public class CSVReader : MonoBehaviour
{
    public static CSVReader instance;
    public TextAsset csvFile;               //物品名表: 第一列是键, 第一行是语言

    private void Awake()
    {
        instance = this;
    }

    // The cell of the row whose first column is key, in the column headed language.
    public string Read(string key, string language)
    {
        string[] lines = csvFile.text.Split('\n');
        int column = System.Array.IndexOf(lines[0].Trim().Split(','), language);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Trim().Split(',');
            if (cells[0] == key)
            {
                return cells[column];
            }
        }
        return null;
    }
}
