using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// Writes the invoice once, then reloads the Main scene.
/// </summary>
public class SaveFactor : MonoBehaviour
{
    public Factor_Data Data;
    private bool IsSaved = false;


    MessageBox msg;

    void Awake()
    {
        msg = FindObjectOfType<MessageBox>();
    }

    public void SaveData()
    {
        if (IsSaved)
        {
            msg.Error("فاکتور قبلا ذخیره شده است!");
            return;
        }

        // The file name joins the invoice number and customer name; each character of the name
        // that a file name can't hold becomes '_'.
        string json = JsonUtility.ToJson(Data);
        string path = Application.persistentDataPath + "/" + Data.FactorNum + "大" + string.Join("_", Data.Name.Split(Path.GetInvalidFileNameChars())) + ".json";

        if (!File.Exists(path))
        {
            File.WriteAllText(path, json);
            msg.Show2("فاکتور با موفقیت ذخیره شد!");
            IsSaved = true;
            SceneManager.LoadScene("Main");
        }
        else
        {
            msg.Error("فاکتور قبلا ذخیره شده است!");
        }

    }
}
