/*
 * Runs the form for adding and editing invoice rows. While factorManager's row canvas is open,
 * Update sets the total to amount times Fi and refreshes the grouped previews every frame.
 * CreateButton packs the fields into a RowDetails. It then either instantiates a new row under
 * Parent and appends it to factorManager.Rows_List, or, in edit mode, updates the existing row
 * whose 1-based RowCount the form was opened with. Rows get alternating A/B backgrounds, and the
 * add button is hidden once the list reaches a row limit derived from Parent's height.
 */
using Mopsicus.Plugins;
using RTLTMPro;
using TMPro;
using UnityEngine;

public class CreateRow : MonoBehaviour
{
    public FactorManager factorManager;
    public SelectAmountItem selectAmount;

    public GameObject Canvas_CreateRow;
    public GameObject CreateRow_Button;
    public GameObject Parent;
    public GameObject Row;
    public int turnCount;
    public int RowTurn;
    public RTLTextMeshPro RowCount_txt;
    public MobileInputField input_Title;
    public MobileInputField input_Amount;
    public MobileInputField input_Fi;
    public MobileInputField input_Total;
    /// <summary>
    /// EditMode sets this flag and Close_CanvasCreateRow clears it. It decides whether CreateButton
    /// edits or creates, and whether Remove deletes a row.
    /// </summary>
    public bool IsEditMode;

    public GameObject boxSpaceShow;
    public RTLTextMeshPro FiSpace_txt;
    public RTLTextMeshPro TotalSpace_txt;
    public GameObject boxAmountShow_Cover;

    private int SortCounter;
    private int MaxRowsCount;

    MessageBox msg;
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
        int RectTransformSize = Mathf.RoundToInt(Parent.GetComponent<RectTransform>().rect.height);
        // Each row is counted as 45 units tall, minus two slots, using integer division; for
        // example, a 900-unit-tall Parent gives 20 - 2 = 18 rows.
        MaxRowsCount = (RectTransformSize / 45) - 2;
    }

    private void OnShowKeyboard(bool isShow, int height)
    {
        Debug.LogFormat("Keyboad action, show = {0}, height = {1}", isShow, height);
    }

    private void Update()
    {
        if (factorManager.Canvas_CreateRow.activeSelf)
        {
            CheckAmountAndFi();
            CheckTotalAndFi();
            CheckAmountBox();
        }
    }

    public void Open_CanvasCreateRow()
    {
        Canvas_CreateRow.SetActive(true);
        RowCount_txt.text = (factorManager.Rows_List.Count + 1).ToString();
        input_Title.SetFocus(true);
    }

    public void Close_CanvasCreateRow()
    {
        if (IsEditMode)
        {
            ResetInputs();
            Canvas_CreateRow.SetActive(false);
            IsEditMode = false;
        }
        else
        {
            Canvas_CreateRow.SetActive(false);
        }
    }

    public void CreateButton()
    {
        // Only title and total are required; amount and Fi may be empty.
        if (input_Title.InputField.text != string.Empty && input_Total.InputField.text != string.Empty)
        {
            RowDetails rd = new RowDetails();
            rd.Title = input_Title.Text;
            rd.Amount = input_Amount.Text;
            rd.AmountYeka = selectAmount.GetAmountSelected();
            rd.Fi = input_Fi.Text;
            rd.Total = input_Total.Text;
            if (IsEditMode)
            {
                // In edit mode, the row number that EditMode put in RowCount_txt identifies which
                // row to replace.
                rd.RowCount = int.Parse(RowCount_txt.text);
                Edit(rd);
            }
            else
            {
                rd.RowCount = factorManager.Rows_List.Count + 1;
                Create(rd);
            }

        }
        else
        {
            msg.Error("عنوان یا مبلغ کل خالی است!");
        }
        // Runs after both branches, including when the input was rejected.
        CheckMaxRow();
    }

    public void CheckMaxRow()
    {
        if (factorManager.Rows_List.Count >= MaxRowsCount)
        {
            CreateRow_Button.SetActive(false);
        }
        else
        {
            CreateRow_Button.SetActive(true);
        }
    }

    public void Create(RowDetails rd)
    {
        GameObject row = Instantiate(Row, Parent.transform.position, Quaternion.identity);
        row.transform.SetParent(Parent.transform, false); 
        row.GetComponent<FactorRow>().rowDetails = rd;
        row.GetComponent<FactorRow>().SetRowDetails();
        // Parity is taken before the row is added, so the first row (count 0) gets B and the
        // second gets A, the same pattern SortRows restores.
        if (factorManager.Rows_List.Count % 2 == 0)
        {
            row.GetComponent<FactorRow>().B.SetActive(true);
            row.GetComponent<FactorRow>().A.SetActive(false);
        }
        else
        {
            row.GetComponent<FactorRow>().A.SetActive(true);
            row.GetComponent<FactorRow>().B.SetActive(false);
        }
        // Moves the add button to the last sibling position so it stays after the newly added row.
        CreateRow_Button.transform.SetSiblingIndex(Parent.transform.childCount);
        factorManager.Rows_List.Add(row);
        ResetInputs();
        Close_CanvasCreateRow();
    }

    public void Edit(RowDetails rd)
    {
        int index = rd.RowCount;
        // RowCount is 1-based, so row 3 is list index 2; this depends on SortRows keeping RowCount
        // equal to list position after removals.
        GameObject row = factorManager.Rows_List[index - 1];
        row.GetComponent<FactorRow>().rowDetails = rd;
        row.GetComponent<FactorRow>().SetRowDetails();
        Close_CanvasCreateRow();
        msg.Show("با موفقیت ویرایش شد!");
    }

    public void Remove()
    {
        if (IsEditMode)
        {
            int index = int.Parse(RowCount_txt.text);
            // The row number is 1-based and the list index is 0-based. SortRows then renumbers and
            // restripes the remaining rows and also closes the canvas.
            factorManager.RemoveFromRow_List(index - 1);
            SortRows();
            CheckMaxRow();
            msg.Show("باموفقیت حذف شد!");
        }
        else
        {
            ResetInputs();
            Close_CanvasCreateRow();
        }

    }

    public void EditMode(RowDetails rd)
    {
        Canvas_CreateRow.SetActive(true);
        // Inputs are cleared first so no field from an earlier edit remains; IsEditMode is set
        // last, after the fields are filled.
        ResetInputs();
        RowCount_txt.text = rd.RowCount.ToString();
        input_Title.Text = rd.Title;
        input_Amount.Text = rd.Amount;
        SetRowYeka(rd.AmountYeka);
        input_Fi.Text = rd.Fi;
        input_Total.Text = rd.Total;
        input_Title.SetFocus(true);
        IsEditMode = true;
    }

    public void ResetInputs()
    {
        input_Title.Text = string.Empty;
        input_Amount.Text = string.Empty;
        input_Fi.Text = string.Empty;
        input_Total.Text = string.Empty;
    }

    public void CheckAmountAndFi()
    {
        // Runs every frame while both fields have text, so a total typed by hand is overwritten.
        // The product is formatted with no decimals; for example, 2.5 × 1200 gives "3000".
        if (input_Amount.Text != string.Empty && input_Fi.Text != string.Empty)
        {
            decimal x = decimal.Parse(input_Amount.Text);
            decimal y = decimal.Parse(input_Fi.Text);
            decimal z = x * y;
            input_Total.Text = z.ToString("0");
        }
    }

    public void CheckTotalAndFi()
    {
        if (input_Fi.Text != string.Empty || input_Total.Text != string.Empty)
        {
            boxSpaceShow.SetActive(true);
            // Only a non-empty preview is refreshed. The box hides and both previews clear only
            // when both fields are empty.
            if (input_Fi.Text != string.Empty)
            {
                FiSpace_txt.text = factorManager.Space(input_Fi.Text);
            }

            if (input_Total.Text != string.Empty)
            {
                TotalSpace_txt.text = factorManager.Space(input_Total.Text);
            }
        }

        if (input_Fi.Text == string.Empty && input_Total.Text == string.Empty)
        {
            FiSpace_txt.text = string.Empty;
            TotalSpace_txt.text = string.Empty;
            boxSpaceShow.SetActive(false);
        }
    }

    public void CheckAmountBox()
    {
        if (input_Amount.Text != string.Empty)
        {
            boxAmountShow_Cover.SetActive(false);
        }
        else
        {
            boxAmountShow_Cover.SetActive(true);
        }
    }

    /// <summary>
    /// Matches the stored unit string exactly, including its leading space; any other value selects
    /// no button.
    /// </summary>
    public void SetRowYeka(string yeka)
    {
        if(yeka == "")    
        {
            selectAmount.Null_Btn();
        }

        if(yeka == " x")
        {
            selectAmount.X_Btn();
        }

        if(yeka == " g")
        {
            selectAmount.G_Btn();
        }

        if(yeka == " kg")
        {
            selectAmount.Kg_Btn();
        }
        
        if(yeka == " m")
        {
            selectAmount.M_Btn();
        }
        
        if(yeka == " T")
        {
            selectAmount.T_Btn();
        }
    }

    public void SortRows()
    {
        SortCounter = 0;
        for (int i = 0; i < factorManager.Rows_List.Count; i++)
        {
            SortCounter++;
            // Renumbers rows 1..n in list order and restripes them. SortCounter cycles through 1
            // and 2, so rows at even indices get B and rows at odd indices get A.
            factorManager.Rows_List[i].GetComponent<FactorRow>().rowDetails.RowCount = i + 1;
            factorManager.Rows_List[i].GetComponent<FactorRow>().RowCount_txt.text = (i + 1).ToString();
            if (SortCounter == 1)
            {
                factorManager.Rows_List[i].GetComponent<FactorRow>().B.SetActive(true);
                factorManager.Rows_List[i].GetComponent<FactorRow>().A.SetActive(false);
            }
            if (SortCounter == 2)
            {
                factorManager.Rows_List[i].GetComponent<FactorRow>().A.SetActive(true);
                factorManager.Rows_List[i].GetComponent<FactorRow>().B.SetActive(false);
                SortCounter = 0;
            }
        }
        
        ResetInputs();
        Close_CanvasCreateRow();
    }

    /// <summary>
    /// Moves focus to the given field, so one field can pass focus to the next.
    /// </summary>
    public void NextInput(MobileInputField input)
    {
        input.SetFocus(true);
    }
}
