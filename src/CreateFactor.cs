/*
 * Collects the buyer's name, address and phone from mobile input fields, stores them in
 * PlayerPrefs under the AppData keys, and then opens the invoice scene for the chosen theme on top
 * of the current scene. FactorManager.Init later reads these same keys back into the invoice
 * header.
 */
using Mopsicus.Plugins;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreateFactor : MonoBehaviour
{
    public AppData AD;

    public MobileInputField input_CustomerName;
    public MobileInputField input_CustomerAddress;
    public MobileInputField input_CustomerPhone;

    MessageBox msg;

    void Awake()
    {
        msg = FindObjectOfType<MessageBox>();
        // Subscribed here and removed in OnDestroy, so the static event never calls into a
        // destroyed component.
        MobileInput.OnShowKeyboard += OnShowKeyboard;
    }

    void OnDestroy()
    {
        MobileInput.OnShowKeyboard -= OnShowKeyboard;
    }

    void OnShowKeyboard(bool isShow, int height)
    {
        Debug.LogFormat("Keyboad action, show = {0}, height = {1}", isShow, height);
    }

    public void Create()
    {
        // Only the name is required; an empty address or phone is still saved as an empty string.
        if (input_CustomerName.Text != string.Empty)
        {
            PlayerPrefs.SetString(AD.P_CUSTOMER_NAME, input_CustomerName.Text);
            PlayerPrefs.SetString(AD.P_CUSTOMER_ADDRESS, input_CustomerAddress.Text);
            PlayerPrefs.SetString(AD.P_CUSTOMER_PHONE, input_CustomerPhone.Text);
            // GetInt returns 0 when themeId was never stored, so theme 2 loads scene "Factor 2"
            // and an unset theme loads "Factor 0".
            int i = PlayerPrefs.GetInt("themeId");
            SceneManager.LoadScene("Factor " + i.ToString(), LoadSceneMode.Additive);
            FindObjectOfType<PagesController>().Close_CanvasCreateFactor();
        }
        else
        {
            msg.Error("نام خریدار را وارد کنید!");
            Debug.Log("Error");
        }
    }
}
