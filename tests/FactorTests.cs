/*
 * Drives the invoice editor through Host commands and checks what it shows, stores and shares: the
 * customer form, rows and their totals, tax and discount, the date dialog, copying, screenshots,
 * saving and Escape. Each test opens a new invoice with NewFactor on the fresh data folder App
 * gives it, so invoice numbering starts at 1. Assertions go to the live FactorManager and its
 * dialogs, found with Find. Messages are compared by exact text, so changing any message wording
 * breaks these tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FactorTests : App
{
    [Fact]
    public void NewInvoiceNeedsACustomerNameAndOpensWithIt()
    {
        // An empty name is refused with a message and no invoice is created, so Find returns null.
        NewFactor("");
        Assert.Equal("نام خریدار را وارد کنید!", Message);
        Assert.Null(Find<FactorManager>());
        // The phone is typed before the second NewFactor and still reaches the invoice, so the
        // form keeps field values between attempts.
        Do("type CreateFactor.input_CustomerPhone 0912");
        NewFactor("Ali");
        FactorManager fm = Find<FactorManager>();
        Assert.Equal("Ali", fm.CustomerName_txt.text);
        Assert.Equal("0912", fm.CustomerPhone_txt.text);
        Assert.Equal("1", fm.FactorNumber_txt.text);
        Assert.Matches(@"^\d{4}/\d{2}/\d{2}$", fm.FactorDate_txt.text);
        Assert.False(Find<PagesController>().CanvasCreateFactor.activeSelf);
    }

    [Fact]
    public void RowsTakeAmountTimesPriceAndAreEditedRemovedAndRenumbered()
    {
        NewFactor("Ali");
        // The unit chosen here applies to the next row: 1.5 kg at 1500 gives 1.5 × 1500 = 2,250.
        // Null_Btn then drops the unit, and the later rows, with no amount or price, take the
        // typed total as is.
        Do("click SelectAmountItem.Kg_Btn");
        AddRow("Apple", "1.5", "1500", "");
        Do("click SelectAmountItem.Null_Btn");
        AddRow("Bread", "", "", "500");
        AddRow("Milk", "", "", "700");
        FactorManager fm = Find<FactorManager>();
        FactorRow[] rows = fm.Rows_List.Select(r => r.GetComponent<FactorRow>()).ToArray();
        Assert.Equal("1.5 kg", rows[0].Amount_txt.text);
        Assert.Equal("2,250", rows[0].Total_txt.text);
        Assert.Equal("-", rows[1].Fi_txt.text);
        // B alternates on, off, on down the three rows, and the invoice total is 2,250 + 500 + 700
        // = 3,450.
        Assert.Equal(new[] { true, false, true }, rows.Select(r => r.B.activeSelf));
        Assert.Equal("3,450", fm.FactorTotal_txt.text);

        // The #2 suffix picks the second object of that name, as the title check on rows[1] shows;
        // a plain name picks the first.
        Do("click Row(Clone)#2.EditButton", "type CreateRow.input_Title Rye", "click CreateRow.CreateButton");
        Assert.Equal("Rye", rows[1].Title_txt.text);
        Assert.Equal("با موفقیت ویرایش شد!", Message);

        // Removing the first row renumbers the rest from 1, sets B again by new position and drops
        // the total to 500 + 700 = 1,200. Its object also leaves the parent, which then holds the
        // two rows plus one other child.
        Do("click Row(Clone).EditButton", "click CreateRow.Remove");
        Assert.Equal(new[] { rows[1], rows[2] }, fm.Rows_List.Select(r => r.GetComponent<FactorRow>()));
        Assert.Equal("1", rows[1].RowCount_txt.text);
        Assert.Equal(2, rows[2].rowDetails.RowCount);
        Assert.True(rows[1].B.activeSelf);
        Assert.Equal("1,200", fm.FactorTotal_txt.text);
        Assert.Equal(3, fm.createRow.Parent.transform.childCount);
    }

    [Fact]
    public void RowNeedsTitleAndTotalAndRowsStopAtTheCap()
    {
        NewFactor("Ali");
        // A row needs both a title and a total: the first attempt shows a message, and the second
        // adds nothing either.
        AddRow("", "", "", "100");
        Assert.Equal("عنوان یا مبلغ کل خالی است!", Message);
        AddRow("Tea", "", "", "");
        Assert.Empty(Find<FactorManager>().Rows_List);
        // Seven rows leave the create button visible and the eighth hides it, so the cap is eight
        // rows; removing a row brings the button back.
        for (int i = 0; i < 7; i++)
        {
            AddRow("Tea", "", "", "100");
        }
        Assert.True(Find<CreateRow>().CreateRow_Button.activeSelf);
        AddRow("Tea", "", "", "100");
        Assert.False(Find<CreateRow>().CreateRow_Button.activeSelf);
        Do("click Row(Clone)#4.EditButton", "click CreateRow.Remove");
        Assert.True(Find<CreateRow>().CreateRow_Button.activeSelf);
    }

    [Fact]
    public void PayTotalAddsVatThenTakesADiscountBelowTheTotal()
    {
        NewFactor("Ali");
        AddRow("Desk", "", "", "200000");
        // Tax of 9% on 200,000 is 18,000. A discount equal to the total is refused with a message
        // and leaves the discount at 0, so it must be strictly below the total.
        Do("click Add_Afzode.Open_CanvasAddAfzode", "type Add_Afzode.input_Afzode 9", "click Add_Afzode.Confirm",
            "click Add_Off.Open_CanvasAddOff", "type Add_Off.input_Off 200000", "click Add_Off.Confirm");
        FactorManager fm = Find<FactorManager>();
        Assert.Equal("مبلغ تخفیف > مبلغ کل", Message);
        Assert.Equal("0", fm.FactorOff_txt.text);
        // Pay total is total plus tax minus discount: 200,000 + 18,000 − 10,000 = 208,000.
        Do("type Add_Off.input_Off 10000", "click Add_Off.Confirm");
        Assert.Equal("200,000", fm.FactorTotal_txt.text);
        Assert.Equal("10,000", fm.FactorOff_txt.text);
        Assert.Equal("208,000", fm.FactorPayTotal_txt.text);
        Assert.False(Find<Add_Off>().Canvas_AddOff.activeSelf);
        // Confirming empty inputs closes the dialogs and clears both figures, so the pay total
        // falls back to the plain total.
        Do("click Add_Off.Open_CanvasAddOff", "type Add_Off.input_Off", "click Add_Off.Confirm",
            "click Add_Afzode.Open_CanvasAddAfzode", "type Add_Afzode.input_Afzode", "click Add_Afzode.Confirm");
        Assert.False(Find<Add_Off>().Canvas_AddOff.activeSelf);
        Assert.Equal("0", fm.FactorOff_txt.text);
        Assert.Equal("200,000", fm.FactorPayTotal_txt.text);
    }

    [Fact]
    public void DateEditTakesTwoDigitMonthAndDayInRange()
    {
        NewFactor("Ali");
        FactorManager fm = Find<FactorManager>();
        string today = fm.FactorDate_txt.text;
        // The dialog opens with the month field filled in from the invoice date.
        Do("click EditDate.Open_CanvasAddOff");
        EditDate date = Find<EditDate>();
        Assert.Equal(today.Split('/')[1], date.input_Month.Text);
        // A one-digit month fails the two-digit format check and shows an example of the expected
        // form.
        Do("type EditDate.input_Month 1", "click EditDate.Confirm");
        Assert.Equal("خطا : برای مثال 01/01/1401", Message);
        // Day 32 is out of range: the date is unchanged and the dialog stays open. Typed fields
        // keep their values, so month 02 still applies on the next confirm.
        Do("type EditDate.input_Month 02", "type EditDate.input_Day 32", "click EditDate.Confirm");
        Assert.Equal(today, fm.FactorDate_txt.text);
        Assert.True(date.Canvas_EditDate.activeSelf);
        // Year 1402, the kept month 02 and day 05 give 1402/02/05, and the dialog closes.
        Do("type EditDate.input_Year 1402", "type EditDate.input_Day 05", "click EditDate.Confirm");
        Assert.Equal("1402/02/05", fm.FactorDate_txt.text);
        Assert.False(date.Canvas_EditDate.activeSelf);
    }

    [Fact]
    public void InvoiceTextIsCopiedAndShared()
    {
        NewFactor("Ali");
        AddRow("Apple", "2", "1500", "");
        // Copied text holds the customer line and one line per row as title | amount | price |
        // total, here 2 × 1500 = 3,000; the same text goes to the share call printed on the
        // console.
        Do("click FactorManager.CopyStringFactor");
        Assert.Contains("نام خریدار : Ali", Engine.Clipboard);
        Assert.Contains("Apple  |  2  |  1,500  |  3,000", Engine.Clipboard);
        Assert.Contains("Share text: " + Engine.Clipboard, Output.ToString());
        Assert.Equal("متن کپی شد !", Message);
    }

    [Fact]
    public void ScreenshotNeedsARowAndItsPictureIsShared()
    {
        NewFactor("Ali");
        // Without rows the screenshot is refused with a message and the result page stays hidden.
        Do("click ScreenShot.TakeScreenShot");
        Assert.Equal("حداقل یک ردیف ایجاد کنید!", Message);
        ScreenShot shot = Engine.Live.Single(go => go.name == "ScreenShot").GetComponent<ScreenShot>();
        Assert.False(shot.Result_Page.activeSelf);
        AddRow("Apple", "", "", "100");
        Do("click ScreenShot.TakeScreenShot", "click ScreenShot.Share");
        Assert.True(shot.Result_Page.activeSelf);
        Assert.NotNull(shot.PictureHolder.sprite);
        Assert.True(shot.Objects[0].activeSelf);
        string png = Path.Combine(Saved, "Screenshot.png");
        // The saved file starts with the PNG signature, and sharing passes that file's path.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png)[..4]);
        Assert.Contains("Share picture: " + png, Output.ToString());
    }

    [Fact]
    public void InvoiceIsSavedOnceAndTheNextIsNumberedOnward()
    {
        NewFactor("Ali");
        AddRow("Apple", "", "", "100");
        FactorManager fm = Find<FactorManager>();
        // SaveFactor is called directly twice; the second call only reports that the invoice is
        // already saved.
        fm.SaveFactor();
        fm.SaveFactor();
        Assert.Equal("فاکتور قبلا ذخیره شده است!", Message);
        // After a short wait the saved invoice closes.
        Do("wait 0.05");
        Assert.Null(Find<FactorManager>());
        // The file name is the number, 大 and the customer name. A total below 1,000 is stored
        // without a separator, and Month is the current Persian calendar month.
        Factor_Data saved = JsonUtility.FromJson<Factor_Data>(File.ReadAllText(Path.Combine(Saved, "1大Ali.json")));
        Assert.Equal("100", saved.PayTotal);
        Assert.Equal("Apple", saved.Rows[0].Title);
        Assert.Equal(Month, int.Parse(saved.Month));
        // Saving moves the next invoice number on to 2, and the slash in the name becomes an
        // underscore in the file name.
        NewFactor("Bob/Ray");
        Assert.Equal("2", Find<FactorManager>().FactorNumber_txt.text);
        AddRow("Pear", "", "", "100");
        Do("click FactorManager.SaveFactor");
        Assert.True(File.Exists(Path.Combine(Saved, "2大Bob_Ray.json")));
    }

    [Fact]
    public void EscapeClosesEveryOpenDialogAndEndsARowEdit()
    {
        NewFactor("Ali");
        AddRow("Apple", "", "", "1000");
        // With a row edit and all three other dialogs open, one Escape closes every one of them.
        Do("click Row(Clone).EditButton", "click Add_Afzode.Open_CanvasAddAfzode", "click Add_Off.Open_CanvasAddOff",
            "click EditDate.Open_CanvasAddOff", "key Escape");
        FactorCanvasController dialogs = Find<FactorCanvasController>();
        Assert.False(dialogs.Canvas_CreateRow.activeSelf);
        Assert.False(dialogs.Canvas_Afzode.activeSelf);
        Assert.False(dialogs.Canvas_Off.activeSelf);
        Assert.False(dialogs.Canvas_Date.activeSelf);
        // The next row is added as a second row instead of overwriting the row whose edit was
        // open.
        AddRow("Milk", "", "", "2000");
        Assert.Equal("Milk", Find<FactorManager>().Rows_List[1].GetComponent<FactorRow>().Title_txt.text);
    }
}
