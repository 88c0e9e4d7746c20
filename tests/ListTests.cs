/*
 * Tests the home list of saved invoices, search, the saved-invoice view and the yearly figures
 * page, all on files that SavedFactors writes before restarting the app. Invoice numbers come back
 * through Numbers in shown order, newest first, and the tests compare lists that way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using RTLTMPro;
using UnityEngine;
using Xunit;

public class ListTests : App
{
    /// <summary>
    /// Reads each listed item's invoice number as text, in the list's order.
    /// </summary>
    static string[] Numbers(LoadFactors load)
    {
        return load.FactorItems.Select(i => i.GetComponent<ItemDetails>().FactorNum.text).ToArray();
    }

    [Fact]
    public void ListShowsTheNewestTenThenOneMorePerOverscrollAndGoesUp()
    {
        // An empty data folder shows the not-found panel.
        Assert.True(Find<LoadFactors>().NotFound404.activeSelf);
        SavedFactors(Enumerable.Repeat("Ali", 12).ToArray());
        LoadFactors load = Find<LoadFactors>();
        Assert.False(load.NotFound404.activeSelf);
        // Of twelve invoices the newest ten show, 12 down to 3, with item objects alternating
        // between ItemA and ItemB.
        Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(n => n.ToString()), Numbers(load));
        Assert.StartsWith("ItemB", load.FactorItems[1].name);
        // One overscroll appends one older invoice, number 2, at index 10 and shows the go-up
        // button; going up trims the list back to ten and hides the button.
        Do("scroll -0.1");
        Assert.Equal("2", Numbers(load)[10]);
        Assert.True(load.GoUpButton.activeSelf);
        Do("click LoadFactors.GoUp");
        Assert.Equal(10, load.FactorItems.Count);
        Assert.False(load.GoUpButton.activeSelf);
    }

    [Fact]
    public void SearchFindsByNameOrNumberAndEmptyTextGoesBack()
    {
        SavedFactors("Ali", "Bob", "Ali Reza");
        LoadFactors load = Find<LoadFactors>();
        MainManager main = Find<MainManager>();
        // Ali finds invoices 1 and 3, the latter named Ali Reza; 2 finds Bob's invoice by number;
        // s finds nothing. Empty text brings the full list back and shows the placeholder again.
        Do("type MainManager.input_Search Ali", "click MainManager.Searching");
        Assert.Equal(new[] { "3", "1" }, Numbers(load));
        Assert.False(main.PlaceHolder.activeSelf);
        Do("type MainManager.input_Search 2", "click MainManager.Searching");
        Assert.Equal(new[] { "2" }, Numbers(load));
        Do("type MainManager.input_Search s", "click MainManager.Searching");
        Assert.Empty(Numbers(load));
        Do("type MainManager.input_Search", "click MainManager.Searching");
        Assert.Equal(new[] { "3", "2", "1" }, Numbers(load));
        Assert.True(main.PlaceHolder.activeSelf);
    }

    [Fact]
    public void SavedInvoiceOpensCopiesAndDeletes()
    {
        SavedFactors("Ali", "Bob");
        // The first clone is the newest invoice, Bob's number 2, whose one row totals 2,000.
        Do("click ItemA(Clone).SendIdToShowFactor");
        ShowFactor show = Find<ShowFactor>();
        Assert.True(show.Canvas_ShowFactor.activeSelf);
        Assert.Equal("Bob", show.Name.text);
        Assert.Equal("2,000", show.rowsList[0].GetComponent<FactorRow>().Total_txt.text);
        Do("click ShowFactor.CopyStringFactor");
        Assert.Contains("نام خریدار : Bob", Engine.Clipboard);
        // Empty amount and price leave blank columns in the copied row.
        Assert.Contains("Tea  |    |    |  2,000", Engine.Clipboard);
        Assert.Contains("Share text: ", Output.ToString());
        Do("click ShowScreenShot.TakeScreenShotInShowFactor");
        Assert.True(Find<ScreenShot>().Result_Page.activeSelf);
        // Removing deletes the file, closes the view, empties its rows and refreshes the list to
        // the one invoice left.
        Do("click ShowFactor.RemoveFactor");
        Assert.False(File.Exists(Path.Combine(Saved, "2大Bob.json")));
        Assert.False(show.Canvas_ShowFactor.activeSelf);
        Assert.Empty(show.rowsList);
        Assert.Equal(new[] { "1" }, Numbers(Find<LoadFactors>()));
    }

    [Fact]
    public void YearlyFiguresSumEachMonthAndMoveBetweenYears()
    {
        SavedFactors("Ali", "Bob");
        // Both invoices carry the current month, so this year's total and that month's box read
        // 1,000 + 2,000 = 3,000, and its bar is 300 high.
        Do("click PagesController.Open_CanvasAmar", "wait 0.5");
        GetAmar amar = Find<GetAmar>();
        RTLTextMeshPro monthTotal = amar.Box.transform.Find("MonthTotal_txt").GetComponent<RTLTextMeshPro>();
        string year = new PersianCalendar().GetYear(DateTime.Now).ToString();
        Assert.Equal(year, amar.Currentyear_txt.text);
        Assert.Equal("3,000", amar.yearTotal_txt.text);
        Assert.Equal("3,000", monthTotal.text);
        Assert.Equal(300, amar.Nemodars[Month - 1].rectTransform.sizeDelta.y);
        Assert.False(amar.WaitForAmar.activeSelf);

        // The previous year has no invoices: its total is 0 and the month box is hidden.
        Do("click GetAmar.Left", "wait 0.5");
        Assert.Equal((int.Parse(year) - 1).ToString(), amar.Currentyear_txt.text);
        Assert.Equal("0", amar.yearTotal_txt.text);
        Assert.False(amar.Box.activeSelf);
        Do("click GetAmar.Right", "wait 0.5");
        Assert.Equal(year, amar.Currentyear_txt.text);

        // Month % 12 is the zero-based index of the next month, wrapping from the twelfth to the
        // first; for example, month 12 gives 0. Picking it shows a total of 0, colours its bar and
        // turns off the current month's name.
        int other = Month % 12;
        Do("click GetAmar.ClickOnNemodar " + other);
        Assert.Equal("0", monthTotal.text);
        Assert.Equal(amar.colors[1], amar.Nemodars[other].color);
        Assert.False(amar.MonthName[Month - 1].enabled);
    }
}
