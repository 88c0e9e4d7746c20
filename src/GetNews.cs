/*
 * Saves and loads an Image's sprite from the keyboard. Pressing S wraps the current sprite in an
 * img and writes it as JSON to sprite.json under persistentDataPath. Pressing L reads that file
 * back and assigns its sprite to the same Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class GetNews : MonoBehaviour
{
    public img Data;
    public Image image;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            SaveData();
        }


        if (Input.GetKeyDown(KeyCode.L))
        {
            LoadData();
        }
    }
    public void SaveData()
    {
        Data.sp = image.sprite;

        string json = JsonUtility.ToJson(Data);
        File.WriteAllText(Application.persistentDataPath + "/sprite.json", json);
        Debug.Log("Factor Saved");
    }

    public void LoadData()
    {
        string path = Application.persistentDataPath + "/sprite.json";
        // Without a saved file, the L key leaves the Image as it is.
        if (File.Exists(path))
        {
            string fileData = File.ReadAllText(path);

            img i = JsonUtility.FromJson<img>(fileData);
            image.sprite = i.sp;
        }
    }


}

[System.Serializable]
public class img
{
    public Sprite sp;
}
