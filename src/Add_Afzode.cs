/*
 * Drives a popup for entering a percentage. While the canvas is open, Update copies the typed text
 * into a preview with a percent suffix every frame. Confirm copies the text to Afzode_txt, turning
 * an empty field into "0", and closes the popup. Escape closes it without confirming.
 */
using UnityEngine;
using Mopsicus.Plugins;
using TMPro;
using RTLTMPro;

public class Add_Afzode : MonoBehaviour
{
    public GameObject Canvas_AddAfzode;
    public MobileInputField input_Afzode;
    public RTLTextMeshPro Afzode_txt;
    public GameObject ItemSpace;
    public RTLTextMeshPro AfzodeSpace_txt;

    void Awake()
    {
        // The keyboard event is static, so OnDestroy removes the handler; otherwise the event
        // would keep calling into a destroyed component.
        MobileInput.OnShowKeyboard += OnShowKeyboard;
    }

    void OnDestroy()
    {
        MobileInput.OnShowKeyboard -= OnShowKeyboard;
    }

    private void OnShowKeyboard(bool isShow, int height)
    {
        Debug.LogFormat("Keyboad action, show = {0}, height = {1}", isShow, height);
    }

    // Update is called once per frame
    void Update()
    {
        if (Canvas_AddAfzode.activeSelf)
        {
            if (input_Afzode.Text != string.Empty)
            {
                ItemSpace.SetActive(true);
                AfzodeSpace_txt.text = input_Afzode.Text + " %";
            }
            else
            {
                AfzodeSpace_txt.text = string.Empty;
                ItemSpace.SetActive(false);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_AddAfzode.SetActive(false);
            }
        }
    }

    public void Open_CanvasAddAfzode()
    {
        Canvas_AddAfzode.SetActive(true);
        input_Afzode.SetFocus(true);
    }

    public void Confirm()
    {
        Afzode_txt.text = input_Afzode.Text == string.Empty ? "0" : input_Afzode.Text;
        Canvas_AddAfzode.SetActive(false);
    }
}
