/*
 * Builds a yearly chart of saved invoices. For a Persian calendar year, SetAmar zeroes the month
 * totals in m. It then adds each PayTotal from the .json files in persistentDataPath last written
 * within that year to its month and takes the largest month as mMax. Each bar in Nemodars is
 * scaled against that maximum, and the current month is highlighted. Left and Right step the year
 * shown in Currentyear_txt and display Loading for 0.35 seconds before rebuilding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;



public class GetAmar : MonoBehaviour
{
    public RTLTextMeshPro Currentyear_txt;
    public RTLTextMeshPro yearTotal_txt;
    public RTLTextMeshPro mMax_txt;
    public Image[] Nemodars;
    public Image[] MonthName;
    public long[] m;
    public long yearTotal;
    public long mMax;
    public float SizeY;
    public Color[] colors;
    public GameObject Box;
    private int MonthNow;
    public GameObject Loading;
    public GameObject WaitForAmar;
    public GameObject CanvasAmar;

    public void Left()
    {
        int year = int.Parse(Currentyear_txt.text);
        year -=1;
        StartCoroutine(wait(year));
    }
    
    public void Right()
    {
        int year = int.Parse(Currentyear_txt.text);
        year += 1;
        StartCoroutine(wait(year));
    }

    IEnumerator wait(int y)
    {
        Loading.SetActive(true);
        Box.SetActive(false);
        yield return new WaitForSeconds(0.35f);
        SetAmar(y);
    }

    private void Start()
    {
        // The first bar's starting height becomes the full height given to the largest month. It
        // has to be read before SetNemodar shrinks the bars.
        SizeY = Nemodars[0].rectTransform.sizeDelta.y;   
        MonthNow = MonthFarsi();
    }

    public void SetAmar(int y)
    {
        CanvasAmar.SetActive(true);
        try
        {
            Currentyear_txt.text = y.ToString();
            // Order matters here. Totals accumulate with +=, so they are cleared first, and mMax
            // must be found before the bars are scaled by it.
            ClearLastData();
            SelectJsonFiles(y);
            FindMax();
            yearTotal_txt.text = Space(yearTotal.ToString());
            mMax_txt.text = Space(mMax.ToString());
            SetNemodar();
            ShowMonthNowBox();
            WaitForAmar.SetActive(false);
            Loading.SetActive(false);
        }
        catch (Exception)
        {
            WaitForAmar.SetActive(false);
            throw;
        }        
    }

    void ClearLastData()
    {
        yearTotal = 0;
        mMax = 0;
        for (int i = 0; i < m.Length; i++)
        {
            m[i] = 0;
        }
    }

    public void SelectJsonFiles(int year)
    {
        System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
        // The range runs from the first day of the Persian year to the same day one year later,
        // with the end excluded. It is compared against file modification times.
        DateTime miladi1 = pc.ToDateTime(year, 01, 1, 0, 0, 0, 0);
        DateTime miladi2 = pc.AddYears(miladi1, 1);
        var files = new DirectoryInfo(Application.persistentDataPath).GetFiles("*.json")
            .Where(pre => pre.LastWriteTime >= miladi1 && pre.LastWriteTime < miladi2)
            .OrderBy(x => x.LastWriteTime)
            .Select(x => new { x.FullName });
        foreach (var item in files)
        {
            string json = File.ReadAllText(item.FullName);
            Factor_Data data = JsonUtility.FromJson<Factor_Data>(json);
            // The month comes from the file's Month field, not from its date; --month turns 1..12
            // into indices 0..11.
            int month = int.Parse(data.Month);
            long gotNumber = GetNumbers(data.PayTotal);
            m[--month] += gotNumber;
            yearTotal += gotNumber;
        }
    }

    void FindMax()
    {
        mMax = m[0];
        for (int i = 0; i < m.Length; i++)
        {
            if (m[i] > mMax)
            {
                mMax = m[i];
            }
        }
    }

    void SetNemodar()
    {
        for (int i = 0; i < m.Length; i++)
        {
            // Empty months are set to height zero directly. For the others, height = SizeY × total
            // ÷ mMax; for example, SizeY 300, a month of 50,000 and mMax 200,000 give 75. mMax is
            // positive here because totals cannot be negative.
            if (m[i] == 0)
            {
                Nemodars[i].rectTransform.sizeDelta = new Vector2(Nemodars[i].rectTransform.sizeDelta.x, 0);
            }
            else
            {
                Nemodars[i].rectTransform.sizeDelta = new Vector2(Nemodars[i].rectTransform.sizeDelta.x, (SizeY * m[i]) / mMax);
            }
        }
    }
    


    void ShowMonthNowBox()
    {
        // MonthNow is today's Persian month and is used whatever year is shown. If that month has
        // no total, every highlight is cleared and the box is hidden.
        if (m[MonthNow - 1] == 0)
        {
            Box.SetActive(false);
            for (int i = 0; i < Nemodars.Length; i++)
            {
                Nemodars[i].color = colors[0];
                MonthName[i].enabled = false;
                Nemodars[i].transform.Find("o").gameObject.SetActive(false);

            }
        }
        else
        {
            ClickOnNemodar(MonthNow - 1);
        }
    }

    public void ClickOnNemodar(int id)
    {
        // Clears the colour, month label and "o" marker on every bar before marking the chosen
        // one; the box moves only along x.
        for (int i = 0; i < Nemodars.Length; i++)
        {
            Nemodars[i].color = colors[0];
            MonthName[i].enabled = false;
            Nemodars[i].transform.Find("o").gameObject.SetActive(false);
        }
        Box.SetActive(true);
        Box.transform.position = new Vector3(Nemodars[id].transform.position.x, Box.transform.position.y, Box.transform.position.z);
        Box.transform.Find("MonthTotal_txt").GetComponent<RTLTextMeshPro>().text = Space(m[id].ToString());
        Nemodars[id].color = colors[1];
        MonthName[id].enabled = true;
        Nemodars[id].transform.Find("o").gameObject.SetActive(true);
    }

    /// <summary>
    /// Keeps only digits, so "1,250,000" with a unit suffix gives 1250000. A minus sign or decimal
    /// point is dropped as well, so "12.5" gives 125.
    /// </summary>
    public long GetNumbers(string Str)
    {
        return long.Parse(System.Text.RegularExpressions.Regex.Replace(Str, "[^0-9]", ""));
    }

    public string Space(string Str)
    {
        long number = long.Parse(System.Text.RegularExpressions.Regex.Replace(Str, "[^0-9]", ""));
        return string.Format("{0:n0}", number);
    }

    public int MonthFarsi()
    {
        System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
        return pc.GetMonth(DateTime.Now);
    }
}
