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

        // The file name joins the invoice number and customer name, so both must be legal in a
        // file name.
        string json = JsonUtility.ToJson(Data);
        string path = Application.persistentDataPath + "/" + Data.FactorNum + "大" + Data.Name + ".json";

        // If that file already exists nothing is written and no message is shown.
        if (!File.Exists(path))
        {
            File.WriteAllText(path, json);
            msg.Show2("فاکتور با موفقیت ذخیره شد!");
            IsSaved = true;
            SceneManager.LoadScene("Main");
        }

    }
}
