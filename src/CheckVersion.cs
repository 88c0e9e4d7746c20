/*
 * On start, fetches a '#'-separated reply from a server. When the reply's first field differs from
 * AD.Version, the second field is kept as the update link and the update panel is shown. UpdateBtn
 * opens that link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class CheckVersion : MonoBehaviour
{
    public AppData AD;
    public GameObject PanelUpdate;
    private string UpdateLink;
    void Start()
    {
        StartCoroutine(Check_Version());
    }

    IEnumerator Check_Version()
    {
        UnityWebRequest uwr = UnityWebRequest.Get("https://invoice-app.example/factorfish/app.php");
        yield return uwr.SendWebRequest();

        // A failed request is ignored, and no panel appears.
        if (uwr.error == null)
        {
            string[] data = uwr.downloadHandler.text.Split('#');
            if (AD.Version != data[0])
            {
                UpdateLink = data[1];
                PanelUpdate.SetActive(true);
            }
        }
        uwr.Dispose();
    }

    public void UpdateBtn()
    {
        Application.OpenURL(UpdateLink);
    }
}
