/*
 * Drives a discount popup. While it is open, Update shows the typed amount with digit grouping and
 * a currency suffix. Confirm accepts the amount only when it is below the invoice total read from
 * total_txt. On acceptance the grouped amount goes to Off_txt and the popup closes; otherwise an
 * error message is shown and the popup stays open. Escape closes it without confirming.
 */
using UnityEngine;
using Mopsicus.Plugins;
using TMPro;
using RTLTMPro;

public class Add_Off : MonoBehaviour
{
    public GameObject Canvas_AddOff;
    public MobileInputField input_Off;
    public RTLTextMeshPro Off_txt;
    public GameObject ItemSpace;
    public RTLTextMeshPro OffSpace_txt;
    public RTLTextMeshPro total_txt;
    private MessageBox msg;

    void Awake()
    {
        MobileInput.OnShowKeyboard += OnShowKeyboard;
    }

    void OnDestroy()
    {
        MobileInput.OnShowKeyboard -= OnShowKeyboard;
    }

    private void Start()
    {
        msg = FindObjectOfType<MessageBox>();
    }


    private void OnShowKeyboard(bool isShow, int height)
    {
        Debug.LogFormat("Keyboad action, show = {0}, height = {1}", isShow, height);
    }

    // Update is called once per frame
    void Update()
    {
        if (Canvas_AddOff.activeSelf)
        {
            if (input_Off.Text != string.Empty)
            {
                ItemSpace.SetActive(true);
                OffSpace_txt.text = Space(input_Off.Text) + " تومان";
            }
            else
            {
                OffSpace_txt.text = string.Empty;
                ItemSpace.SetActive(false);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_AddOff.SetActive(false);
            }
        }
    }

    public void Open_CanvasAddOff()
    {
        Canvas_AddOff.SetActive(true);
        input_Off.SetFocus(true);
    }

    public void Confirm()
    {
        // An empty field confirms no discount.
        string Off = input_Off.Text == string.Empty ? "0" : input_Off.Text;
        long InputOff = long.Parse(Off);
        // total_txt holds formatted text, so every non-digit is stripped before parsing; for
        // example "1,250,000" with a unit suffix becomes 1250000.
        long Total = long.Parse(System.Text.RegularExpressions.Regex.Replace(total_txt.text, "[^0-9]", ""));

        // An equal amount is rejected as well, so an accepted discount is always smaller than the
        // total.
        if (InputOff >= Total)
        {
            msg.Error("مبلغ تخفیف > مبلغ کل");
            return;
        }
        Off_txt.text = Space(Off);
        Canvas_AddOff.SetActive(false);
    }

    /// <summary>
    /// Strips non-digits and regroups the number with the current culture's separators; for example
    /// "1250000" becomes "1,250,000" under comma grouping.
    /// </summary>
    public string Space(string Str)
    {
        long number = long.Parse(System.Text.RegularExpressions.Regex.Replace(Str, "[^0-9]", ""));
        return string.Format("{0:n0}", number);
    }
}
