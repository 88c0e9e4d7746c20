/*
 * Handles search on the main screen. An empty query restores the paged list; any other query loads
 * every saved invoice whose file name matches, newest first. Paging is turned off while results
 * are shown.
 */
using RTLTMPro;
using System.IO;
using System.Linq;
using UnityEngine;

public class MainManager : MonoBehaviour
{
    public LoadFactors loadFactors;
    public TMPro.TMP_InputField input_Search;
    public RTLTextMeshPro Search_txt;
    public GameObject PlaceHolder;
    public void Searching()
    {
        // The list is cleared first, so results never mix with previously loaded items.
        loadFactors.ClearList();

        string txt = input_Search.text;
        Search_txt.text = txt;

        if (txt == string.Empty)
        {
            PlaceHolder.SetActive(true);
            loadFactors.IsSearching = false;
            loadFactors.Init(0, 10);
            return;
        }
        else
        {
            PlaceHolder.SetActive(false);
            loadFactors.IsSearching = true;
        }

        var dir = new DirectoryInfo(Application.persistentDataPath);

        // A file matches when the query appears in the name part after '大' (extension removed) or
        // in the invoice number before it. For example, "12" matches "12大…" and "112大…".
        var info = dir.GetFiles("*.json").OrderByDescending(n => n.CreationTime).Where(p => Path.GetFileNameWithoutExtension(p.Name).Split('大')[1].Contains(txt) || p.Name.Split('大')[0].Contains(txt));

        foreach (var file in info)
        {
            // All matches load at once, since IsSearching stops the scroll paging.
            string jsonDataLoad = File.ReadAllText(file.FullName);
            Factor_Data data_load = JsonUtility.FromJson<Factor_Data>(jsonDataLoad);
            loadFactors.CreateItem(data_load, long.Parse(data_load.FactorNum), file.Name);
        }

    }
    public void OpenUrl(string str)
    {
        Application.OpenURL(str);
    }
}
