/*
 * Defines the serializable data of one invoice line and the component that displays it. Amount and
 * unit price show "-" when empty, and money values are shown with digit grouping. Pressing edit
 * hands the row's own data object to CreateRow for editing.
 */
using RTLTMPro;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public class RowDetails
{
    /// <summary>
    /// Shown as the row's ordinal number.
    /// </summary>
    public int RowCount;
    public string Title;
    public string Amount;
    /// <summary>
    /// Appended directly after Amount on display, so it carries its own leading space if one is
    /// wanted.
    /// </summary>
    public string AmountYeka;
    public string Fi;
    public string Total;
}

public class FactorRow : MonoBehaviour
{
    [Header("//Row Details")]
    public RowDetails rowDetails;

    [Header("//RTL Text")]
    public RTLTextMeshPro RowCount_txt;
    public RTLTextMeshPro Title_txt;
    public RTLTextMeshPro Amount_txt;
    public RTLTextMeshPro Fi_txt;
    public RTLTextMeshPro Total_txt;

    public GameObject RemoveButton;

    public GameObject A;
    public GameObject B;

    public void SetRowDetails()
    {
        RowCount_txt.text = rowDetails.RowCount.ToString();
        Title_txt.text = rowDetails.Title;
        if (rowDetails.Amount != string.Empty)
        {
            // Amount and unit are joined as text, e.g. "3" and " kg" give "3 kg".
            Amount_txt.text = rowDetails.Amount + rowDetails.AmountYeka;
        }
        else
        {
            Amount_txt.text = "-";
        }

        if (rowDetails.Fi != string.Empty)
        {
            Fi_txt.text = Space(rowDetails.Fi);
        }
        else
        {
            Fi_txt.text = "-";
        }
        // Total gets no "-" fallback; an empty Total shows as empty text.
        Total_txt.text = Space(rowDetails.Total);
    }
    public void EditButton()
    {
        // Passes the same RowDetails instance, not a copy.
        FindObjectOfType<CreateRow>().EditMode(rowDetails);
    }
    public string Space(string Str)
    {
        string value = string.Empty;
        if (Str != string.Empty)
        {
            // Keeps only the digits before parsing, so a leading minus sign or earlier separators
            // are dropped.
            long number = long.Parse(Regex.Replace(Str, "[^0-9]", ""));
            value = string.Format("{0:n0}", number);
        }
        else
        {
            value = string.Empty;
        }
        return value;
    }
}
