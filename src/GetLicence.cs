/*
 * Puts the app behind a licence code. Start shows the licence canvas unless PlayerPrefs "yu" is 1,
 * and Login_Button posts the typed code to a server. A reply of exactly "1" stores yu = 1, which
 * hides the canvas now and on later launches. Any other reply shows an error and re-enables the
 * button.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class GetLicence : MonoBehaviour
{
    public GameObject CanvasLicence;
    public TMP_InputField Code_Input;
    public GameObject PlaceHolder;
    private MessageBox msg;

    private void Start()
    {
        // A missing key shows the canvas; a stored value other than 0 or 1 leaves the canvas as
        // the scene set it.
        if (PlayerPrefs.HasKey("yu"))
        {
            if (PlayerPrefs.GetInt("yu") == 0)
            {
                CanvasLicence.SetActive(true);
            }

            if (PlayerPrefs.GetInt("yu") == 1)
            {
                CanvasLicence.SetActive(false);
            }
        }
        else
        {
            CanvasLicence.SetActive(true);
        }

        msg = FindObjectOfType<MessageBox>();
    }

    public void GoToWebView()
    {
        SceneManager.LoadScene("BuyLicence");
    }

    public void ChangeInputValue()
    {
        // Shows the custom placeholder only while the field is empty.
        if (Code_Input.text == string.Empty)
        {
            PlaceHolder.SetActive(true);
        }
        else
        {
            PlaceHolder.SetActive(false);
        }
    }

    public void Login_Button(Button btn)
    {
        StartCoroutine(SendCodeToServer(btn));
    }

    private IEnumerator SendCodeToServer(Button btn)
    {
        msg.Show2("لطفا کمی صبر کنید ...");
        // The button is disabled while the request runs, so repeated taps send no duplicate
        // requests.
        btn.enabled = false;
        WWWForm f = new WWWForm();
        f.AddField("code", Code_Input.text);
        UnityWebRequest uwr = UnityWebRequest.Post("https://invoice-app.example/factorfish/CheckCode.php", f);
        yield return uwr.SendWebRequest();
        if (uwr.downloadHandler.text == "1")
        {
            PlayerPrefs.SetInt("yu", 1);
            PlayerPrefs.Save();
            CanvasLicence.SetActive(false);
            msg.Show("خوش آمدید");
        }
        else
        {
            msg.Error("کد وارد شده اشتباه است!");
            btn.enabled = true;
            Debug.Log("Error : Code is Not True");
        }
    }
}
