/*
 * Lets the user edit the invoice date shown in date_txt, which is kept in year/month/day form
 * separated by slashes. Opening the panel splits the current text into three fields. Confirming
 * checks month and day before writing the joined text back, and Escape closes the panel without
 * saving.
 */
using Mopsicus.Plugins;
using RTLTMPro;
using UnityEngine;

public class EditDate : MonoBehaviour
{
    public GameObject Canvas_EditDate;

    public MobileInputField input_Year;
    public MobileInputField input_Month;
    public MobileInputField input_Day;

    public RTLTextMeshPro date_txt;

    MessageBox msg;

    void Awake()
    {
        MobileInput.OnShowKeyboard += OnShowKeyboard;
    }

    void OnDestroy()
    {
        MobileInput.OnShowKeyboard -= OnShowKeyboard;
    }

    void Start()
    {
        msg = FindObjectOfType<MessageBox>();
    }

    void OnShowKeyboard(bool isShow, int height)
    {
        Debug.LogFormat("Keyboad action, show = {0}, height = {1}", isShow, height);
    }
    void Update()
    {
        // Escape is only acted on while the panel is open, so the same key can close other panels
        // when this one is hidden.
        if (Canvas_EditDate.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_EditDate.SetActive(false);
            }
        }
    }
    public void Open_CanvasAddOff()
    {
        Canvas_EditDate.SetActive(true);
        string Temp = date_txt.text;
        // Relies on date_txt holding exactly two slashes, as produced by DateFarsi and by Confirm.
        string[] words = Temp.Split('/');
        input_Year.Text = words[0];
        input_Month.Text = words[1];
        input_Day.Text = words[2];

        input_Day.SetFocus(true);
    }
    public void Confirm()
    {
        // Month and day must each be exactly two digits in range, so "3" is rejected while "03"
        // passes; the year is not checked at all.
        if (input_Month.Text.Length == 2 && int.Parse(input_Month.Text) <= 12 && int.Parse(input_Month.Text) >= 1)
        {
            if (input_Day.Text.Length == 2 && int.Parse(input_Day.Text) <= 31 && int.Parse(input_Day.Text) >= 1)
            {
                // The result keeps the year/month/day order that SaveFactor later splits on '/'.
                date_txt.text = input_Year.Text + "/" + input_Month.Text + "/" + input_Day.Text;
                Canvas_EditDate.SetActive(false);
            }
            else
            {
                msg.Error("خطا : برای مثال 01/01/1401");
            }
        }
        else
        {
            msg.Error("خطا : برای مثال 01/01/1401");
        }
    }
}
