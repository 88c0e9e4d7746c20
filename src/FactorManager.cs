/*
 * Drives one invoice. Awake fills the header from PlayerPrefs, the saved profile and the next free
 * invoice number, and loads the optional logo and key images. Every frame it recomputes the total
 * and the payable amount from the row list. It can share the invoice as text or hand the data to
 * SaveFactor to be written. Amounts move between numbers and display strings by stripping every
 * non-digit character and formatting with group separators.
 */
using RTLTMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FactorManager : MonoBehaviour
{
    public AppData AD;
    public SaveFactor SF;
    /// <summary>
    /// Found in Awake rather than assigned in the inspector; Init needs it to read the company
    /// profile.
    /// </summary>
    ProfileInfo PI;

    public CreateRow createRow;

    [Header("//Factor Rows")]
    public GameObject Canvas_CreateRow;
    /// <summary>
    /// Holds the row objects in display order; totals, the shared text and the saved rows all read
    /// rowDetails from these objects.
    /// </summary>
    public List<GameObject> Rows_List;

    [Header("//Factor Info")]
    public RTLTextMeshPro FactorDate_txt;
    public RTLTextMeshPro FactorNumber_txt;

    [Header("//Company Info")]
    public RTLTextMeshPro CompanyName_txt;
    public RTLTextMeshPro CompanyAddressAndPhone_txt;
    public RTLTextMeshPro CompanyCard_txt;
    public GameObject Logo;
    public GameObject Key;

    [Header("//Customer Info")]
    public RTLTextMeshPro CustomerName_txt;
    public RTLTextMeshPro CustomerAddress_txt;
    public RTLTextMeshPro CustomerPhone_txt;

    [Header("//Factor Acounting")]
    public RTLTextMeshPro FactorTotal_txt;
    public RTLTextMeshPro FactorAfzode_txt;
    public RTLTextMeshPro FactorOff_txt;
    public RTLTextMeshPro FactorPayTotal_txt;

    MessageBox msg;
    void Awake()
    {
        msg = FindObjectOfType<MessageBox>();
        PI = FindObjectOfType<ProfileInfo>();
        Init();
    }
    /// <summary>
    /// Recomputed every frame, so adding, editing or removing a row updates both totals without any
    /// explicit refresh call.
    /// </summary>
    void Update()
    {
        FactorTotal_txt.text = Get_TotalFactor();
        FactorPayTotal_txt.text = Get_PayTotalFactor();
    }

    /// <summary>
    /// Destroys the row object and removes it, so every later index shifts down by one.
    /// </summary>
    public void RemoveFromRow_List(int i)
    {
        Destroy(Rows_List[i]);
        Rows_List.RemoveAt(i);
    }
    public void Init()
    {
        CustomerName_txt.text = PlayerPrefs.GetString(AD.P_CUSTOMER_NAME);
        CustomerAddress_txt.text = PlayerPrefs.GetString(AD.P_CUSTOMER_ADDRESS);
        CustomerPhone_txt.text = PlayerPrefs.GetString(AD.P_CUSTOMER_PHONE);

        FactorDate_txt.text = DateFarsi();

        // File names start with the invoice number followed by the '大' separator. The newest file
        // by creation time gives the last number, so a newest file named "41大…json" makes this
        // invoice 42.
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
        if (dir.GetFiles("*.json").Length > 0)
        {
            long lastNumber = long.Parse(dir.GetFiles("*.json").OrderByDescending(n => n.CreationTime).First().Name.Split('大')[0]);
            FactorNumber_txt.text = (lastNumber + 1).ToString();
        }
        else
        {
            FactorNumber_txt.text = "1";
        }


        Profile profile = PI.LoadProfileInfo();
        CompanyName_txt.text = profile.Name;
        // The address and phone share one text field, split across two lines by the rich-text <br>
        // tag.
        CompanyAddressAndPhone_txt.text = "آدرس : " + profile.Address + "<br>تلفن : " + profile.Phone;
        CompanyCard_txt.text = profile.Card;
        StartCoroutine(LoadTexureFromFile(Application.persistentDataPath + "/Logo.png", 0));
        StartCoroutine(LoadTexureFromFile(Application.persistentDataPath + "/Key.png", 1));
    }
    /// <summary>
    /// Loads an optional image from persistent storage; id 0 fills the logo and id 1 fills the key
    /// image. A missing file leaves the object as it was, and a loaded logo also hides the Image on
    /// the logo's parent.
    /// </summary>
    IEnumerator LoadTexureFromFile(string filename, int id)
    {
        if (!File.Exists(filename))
        {
            yield break;
        }
        yield return new WaitForSeconds(0.3f);
        try
        {
            byte[] bytes = File.ReadAllBytes(filename);

            // The 1×1 size is a placeholder; LoadImage resizes the texture to the decoded image.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(bytes);

            if (id == 0)
            {
                Logo.SetActive(true);
                Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture = texture;
                Logo.transform.parent.GetComponent<Image>().enabled = false;
            }
            if (id == 1)
            {
                Key.SetActive(true);
                Key.GetComponent<RawImage>().texture = texture;
            }
        }
        catch (Exception)
        {

            throw;
        }

    }
    /// <summary>
    /// Builds today's date in the Persian calendar as year/month/day, zero-padding month and day,
    /// so month 3 and day 12 become "/03/12" after the year.
    /// </summary>
    public string DateFarsi()
    {
        PersianCalendar pr = new PersianCalendar();

        int day = pr.GetDayOfMonth(System.DateTime.Now);
        int month = pr.GetMonth(System.DateTime.Now);
        int year = pr.GetYear(System.DateTime.Now);
        string Date = string.Empty;

        if (month < 10)
        {
            if (day < 10)
            {
                Date = year.ToString() + "/0" + month.ToString() + "/0" + day.ToString();
            }
            else
            {
                Date = year.ToString() + "/0" + month.ToString() + "/" + day.ToString();
            }
        }
        else
        {
            if (day < 10)
            {
                Date = year.ToString() + "/" + month.ToString() + "/0" + day.ToString();
            }
            else
            {
                Date = year.ToString() + "/" + month.ToString() + "/" + day.ToString();
            }
        }

        return Date;
    }
    /// <summary>
    /// Returns the current Persian month with no zero padding.
    /// </summary>
    public string MonthFarsi()
    {
        PersianCalendar pr = new PersianCalendar();
        return pr.GetMonth(System.DateTime.Now).ToString();
    }
    /// <summary>
    /// Keeps only the digits of Str and formats them with the current culture's group separators,
    /// so "1234567" becomes "1,234,567" under a comma culture. An empty string returns empty.
    /// </summary>
    public string Space(string Str)
    {
        if (Str == string.Empty)
        {
            return "";
        }
        else
        {
            long number = long.Parse(Regex.Replace(Str, "[^0-9]", ""));
            return string.Format("{0:n0}", number);
        }
    }
    /// <summary>
    /// Sums each row's Total as plain digits, then formats the sum for display.
    /// </summary>
    public string Get_TotalFactor()
    {
        long total = 0;
        for (int i = 0; i < Rows_List.Count; i++)
        {
            total = total + long.Parse(Rows_List[i].GetComponent<FactorRow>().rowDetails.Total);
        }
        return Space(total.ToString());
    }

    public string Get_PayTotalFactor()
    {
        // Each value is read back from formatted text by dropping every non-digit.
        long TotalFactor = GetNumbers(Get_TotalFactor());
        long FactorAfzode = GetNumbers(FactorAfzode_txt.text);
        long FactorOff = GetNumbers(FactorOff_txt.text);

        long PayFact = 0;

        if (FactorAfzode > 0)
        {
            // The value-added figure is a percentage applied to the total before the discount.
            // With a total of 200000, 9 and a discount of 5000, the result is 200000 + 18000 −
            // 5000 = 213000, and the percentage part uses integer division.
            PayFact = TotalFactor + (TotalFactor * FactorAfzode / 100) - FactorOff;
        }
        else
        {
            PayFact = TotalFactor - FactorOff;
        }

        // Space drops the minus sign, so a discount above the total keeps it here.
        return (PayFact < 0 ? "-" : "") + Space(PayFact.ToString());
    }
    public long GetNumbers(string Str)
    {
        return long.Parse(Regex.Replace(Str, "[^0-9]", ""));
    }

    /// <summary>
    /// Builds a multi-line text copy of the header, the totals, the card number and every row, then
    /// copies and shares it.
    /// </summary>
    public void CopyStringFactor()
    {
        string FactorDetails = "ارسال شده از : " + CompanyName_txt.text + "\nشماره فاکتور : " + FactorNumber_txt.text + "\nنام خریدار : " + PlayerPrefs.GetString(AD.P_CUSTOMER_NAME) + "\nآدرس : " + PlayerPrefs.GetString(AD.P_CUSTOMER_ADDRESS) + "\nتلفن : " + PlayerPrefs.GetString(AD.P_CUSTOMER_PHONE) + "\nتاریخ : " + FactorDate_txt.text + "\n\nجمع کل : " + FactorTotal_txt.text + "\nارزش افزوده : " + FactorAfzode_txt.text + "%\nتخفیف : " + FactorOff_txt.text + "\nمبلغ قابل پرداخت (تومان) :" + FactorPayTotal_txt.text +
            "\n\nشماره کارت برای پرداخت فاکتور : \n" + CompanyCard_txt.text + "\n\nجزئیات فاکتور : \n" + GetFactorDataForStringShare() + "\n";

        CopyToClipboard(FactorDetails);
    }
    void CopyToClipboard(string str)
    {
        // TextEditor is used only as a route to the system clipboard: select all, then Copy.
        TextEditor textEditor = new TextEditor();
        textEditor.text = str;
        textEditor.SelectAll();
        textEditor.Copy();

        print("Copy");
        msg.Show("متن کپی شد !");

        // After copying, the same text also goes to the platform share sheet.
        GleyShare.Manager.ShareText(str);
    }
    string GetFactorDataForStringShare()
    {
        string FactorData = string.Empty;

        // A header line, then one line per row, with fields separated by " | ".
        FactorData += "عنوان  |  مقدار  |  فی  |  جمع کل (تومان)\n";
        for (int i = 0; i < Rows_List.Count; i++)
        {
            FactorData += Rows_List[i].GetComponent<FactorRow>().rowDetails.Title + "  |  " +
                          Rows_List[i].GetComponent<FactorRow>().rowDetails.Amount + "  |  " +
                          Space(Rows_List[i].GetComponent<FactorRow>().rowDetails.Fi) + "  |  " +
                          Space(Rows_List[i].GetComponent<FactorRow>().rowDetails.Total) + "\n";
        }

        return FactorData;
    }
    public void SaveFactor()
    {
        // Adds the rows' own RowDetails objects to the list, so SF.Data refers to the same
        // instances the rows display.
        List<RowDetails> rows = new List<RowDetails>();
        for (int i = 0; i < Rows_List.Count; i++)
        {
            rows.Add(Rows_List[i].GetComponent<FactorRow>().rowDetails);
        }

        SF.Data.Name = PlayerPrefs.GetString(AD.P_CUSTOMER_NAME);
        SF.Data.Address = PlayerPrefs.GetString(AD.P_CUSTOMER_ADDRESS);
        SF.Data.Phone = PlayerPrefs.GetString(AD.P_CUSTOMER_PHONE);
        SF.Data.Date = FactorDate_txt.text;
        SF.Data.FactorNum = FactorNumber_txt.text;
        SF.Data.Rows = rows;
        SF.Data.Total = FactorTotal_txt.text;
        SF.Data.Afzode = FactorAfzode_txt.text;
        SF.Data.Off = FactorOff_txt.text;
        SF.Data.PayTotal = FactorPayTotal_txt.text;

        // Year and month come from the date text, so it must stay in year/month/day form.
        var TempData = FactorDate_txt.text.Split('/');
        SF.Data.Year = TempData[0];
        SF.Data.Month = TempData[1];

        SF.SaveData();
    }

    public void BackToMenu()
    {
        // Loading Main in single mode unloads this additively loaded invoice scene along with the
        // rest.
        SceneManager.LoadScene("Main");
    }
}
