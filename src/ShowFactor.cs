/*
 * Displays one saved invoice and lets the user copy, share or delete it. Open reads the JSON file
 * named by id from persistentDataPath into fd. Init then fills the company header from
 * ProfileInfo, the invoice fields and one instantiated row object per item, loading the logo and
 * Key images from disk when they aren't already shown. BackToMenu runs Clear, which empties the
 * view and destroys the rows, so the next Open starts from a blank page. CopyStringFactor and
 * RemoveFactor rely on the fd and FactorId that Open sets.
 */
using RTLTMPro;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GleyShare;
using System.Text.RegularExpressions;


public class ShowFactor : MonoBehaviour
{
    public Factor_Data fd;
    public ProfileInfo PI;
    public GameObject Canvas_ShowFactor;
    public LoadFactors lf;
    public RTLTextMeshPro Name;
    public RTLTextMeshPro Address;
    public RTLTextMeshPro Phone;
    public RTLTextMeshPro Date;
    public RTLTextMeshPro FactorNum;
    public RTLTextMeshPro Total;
    public RTLTextMeshPro Afzode;
    public RTLTextMeshPro Off;
    public RTLTextMeshPro PayTotal;
    public RTLTextMeshPro CompanyName_txt;
    public RTLTextMeshPro CompanyAddressAndPhone_txt;
    public RTLTextMeshPro CompanyCard_txt;

    public GameObject Logo;
    public GameObject Key;

    public GameObject Parent;
    public GameObject Row;
    /// <summary>
    /// Row objects in display order; its Count also decides each new row's background.
    /// </summary>
    public List<GameObject> rowsList;
    private MessageBox msg;

    public GameObject InputSerach;

    /// <summary>
    /// File name, within persistentDataPath, of the open invoice; RemoveFactor deletes this file.
    /// </summary>
    public string FactorId;

    private void Start()
    {
        msg = FindObjectOfType<MessageBox>();
    }

    /// <summary>
    /// id is a file name of the kind SaveFactor writes, ending in .json; a missing file makes
    /// File.ReadAllText throw.
    /// </summary>
    public void Open(string id)
    {
        string filePath = Application.persistentDataPath + "/" + id;
        FactorId = id;
        InputSerach.SetActive(false);
        Canvas_ShowFactor.SetActive(true);


        string fileData = File.ReadAllText(filePath);
        fd = JsonUtility.FromJson<Factor_Data>(fileData);
        Init();

    }

    private void Init()
    {
        Profile p = PI.LoadProfileInfo();

        CompanyName_txt.text = p.Name;
        CompanyAddressAndPhone_txt.text = "آدرس : " + p.Address + "<br>تلفن : " + p.Phone;
        CompanyCard_txt.text = p.Card; 

        if (Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture == null)
        {
            StartCoroutine(LoadTexureFromFile(Application.persistentDataPath + "/Logo.png", 0));
        }

        if (Key.GetComponent<RawImage>().texture == null)
        {
            StartCoroutine(LoadTexureFromFile(Application.persistentDataPath + "/Key.png", 1));
        }

        Name.text = fd.Name;
        Address.text = fd.Address;
        Phone.text = fd.Phone;
        Date.text = fd.Date;
        FactorNum.text = fd.FactorNum;
        Total.text = fd.Total;
        Afzode.text = fd.Afzode;
        Off.text = fd.Off;
        PayTotal.text = fd.PayTotal;
        // Rows are created in stored order, which also fixes their alternating backgrounds.
        for (int i = 0; i < fd.Rows.Count; i++)
        {
            CreateRow(fd.Rows[i]);
        }
    }

    /// <summary>
    /// Empties every field, drops the loaded data, logo and stamp, and destroys the row objects
    /// before the list is cleared.
    /// </summary>
    public void Clear()
    {
        // A destroyed texture is null, so the next Init loads the current logo and stamp.
        Destroy(Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture);
        Logo.SetActive(false);
        Logo.transform.parent.GetComponent<Image>().enabled = true;
        Destroy(Key.GetComponent<RawImage>().texture);
        Key.SetActive(false);
        CompanyName_txt.text = string.Empty;
        CompanyAddressAndPhone_txt.text = string.Empty;
        CompanyCard_txt.text = string.Empty;

        Name.text = string.Empty;
        Address.text = string.Empty;
        Phone.text = string.Empty;
        Date.text = string.Empty;
        FactorNum.text = string.Empty;
        Total.text = string.Empty;
        Afzode.text = string.Empty;
        Off.text = string.Empty;
        PayTotal.text = string.Empty;
        fd = null;
        for (int i = 0; i < rowsList.Count; i++)
        {
            Destroy(rowsList[i]);
        }
        rowsList.Clear();
    }

    /// <summary>
    /// Works like SettingController's loader but with a 0.7 second delay; for the logo it also
    /// disables the Image on Logo's parent, which Clear turns back on.
    /// </summary>
    IEnumerator LoadTexureFromFile(string filename, int id)
    {
        if (File.Exists(filename))
        {
            yield return new WaitForSeconds(0.7f);
            try
            {
                byte[] fileData = File.ReadAllBytes(filename);
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(fileData);

                if (id == 0)
                {
                    Logo.SetActive(true);
                    Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture = tex;
                    Logo.transform.parent.GetComponent<Image>().enabled = false;
                }
                if (id == 1)
                {
                    Key.SetActive(true);
                    Key.GetComponent<RawImage>().texture = tex;
                }

            }
            catch (System.Exception)
            {

                throw;
            }
        }
    }

    public void CreateRow(RowDetails rd)
    {
        GameObject row = Instantiate(Row, Parent.transform.position, Quaternion.identity);
        // worldPositionStays false makes the row take the parent's local layout instead of keeping
        // its world position.
        row.transform.SetParent(Parent.transform, false);
        // The data is assigned before SetRowDetails is called on the same FactorRow.
        row.GetComponent<FactorRow>().rowDetails = rd;
        row.GetComponent<FactorRow>().SetRowDetails();


        // Count is read before the add, so the first row shows B, the second A, and the third B
        // again.
        if ((rowsList.Count % 2) == 0)
        {
            row.GetComponent<FactorRow>().B.SetActive(true);
            row.GetComponent<FactorRow>().A.SetActive(false);
        }
        else
        {
            row.GetComponent<FactorRow>().A.SetActive(true);
            row.GetComponent<FactorRow>().B.SetActive(false);
        }

        rowsList.Add(row);
    }

    public void BackToMenu()
    {
        Clear();
        InputSerach.SetActive(true);
        Canvas_ShowFactor.SetActive(false);
    }

    public void CopyStringFactor()
    {
        // Builds a plain-text version of the invoice. The company name and card come from the
        // labels Init filled, the rest comes from fd, and Afzode is printed with a trailing
        // percent sign.
        string FactorDetails = "ارسال شده از : " + CompanyName_txt.text + "\nشماره فاکتور : " + fd.FactorNum + "\nنام خریدار : " + fd.Name + "\nآدرس : " + fd.Address + "\nتلفن : " + fd.Phone + "\nتاریخ : " + fd.Date + "\n\nجمع کل : " + fd.Total + "\nارزش افزوده : " + fd.Afzode + "%\nتخفیف : " + fd.Off + "\nمبلغ قابل پرداخت (تومان) :" + fd.PayTotal + "\n\nشماره کارت برای پرداخت فاکتور : \n" + CompanyCard_txt.text + "\n\nجزئیات فاکتور : \n" + GetFactorDataForStringShare() + "\n";
        CopyToClipboard(FactorDetails);
    }


    void CopyToClipboard(string str)
    {
        // Copying through a TextEditor's selection puts the text on the system clipboard; the same
        // text then goes to Manager.ShareText.
        TextEditor te = new TextEditor();
        te.text = str;
        te.SelectAll();
        te.Copy();
        msg.Show("متن کپی شد !");
        Manager.ShareText(str);
    }


    string GetFactorDataForStringShare()
    {
        // A header, then one pipe-separated line per row; Amount is printed as stored, while Fi
        // and Total go through Space.
        string FactorData = "عنوان  |  مقدار  |  فی  |  جمع کل (تومان)" + "\n";
        for (int i = 0; i < fd.Rows.Count; i++)
        {
            FactorData += fd.Rows[i].Title + "  |  " + fd.Rows[i].Amount + "  |  " + Space(fd.Rows[i].Fi) + "  |  " + Space(fd.Rows[i].Total) + "\n";
        }
        return FactorData;
    }

    /// <summary>
    /// Keeps only the digits and formats them with the current culture's group separators:
    /// "1250000" and "1,250,000" both give "1,250,000". "12.5" becomes 125 and a minus sign is
    /// dropped. Empty input gives an empty string, but a non-empty value with no digits makes
    /// long.Parse throw a FormatException.
    /// </summary>
    public string Space(string Str)
    {
        if (Str == string.Empty)
            return "";
        long number = long.Parse(Regex.Replace(Str, "[^0-9]", ""));
        return string.Format("{0:n0}", number);
    }


    /// <summary>
    /// Deletes the open invoice's file, rebuilds the LoadFactors list from scratch with Init(0,
    /// 10), and returns to the list view; any failure is rethrown unchanged.
    /// </summary>
    public void RemoveFactor()
    {
        try
        {
            string filePath = Application.persistentDataPath + "/" + FactorId;
            File.Delete(filePath);
            msg.Show("فاکتور حذف شد");
            lf.ClearList();
            lf.Init(0, 10);
            BackToMenu();
        }
        catch (System.Exception)
        {

            throw;
        }
    }

}
