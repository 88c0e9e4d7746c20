/*
 * Covers the main screens outside the invoice: footer navigation, the company profile and its
 * pictures, theme choice, the licence screen with its web view, and message timing. Settings are
 * read back through PlayerPrefs and through files under the data folder. Picture picks read their
 * paths from console input set up beforehand.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainTests : App
{
    [Fact]
    public void FooterOpensOnePageAndHighlightsItsIcon()
    {
        PagesController pages = Find<PagesController>();
        // Opening a page hides the other one, sets its icon to colors[1] and the other icon to
        // colors[0], and moves the underline to the icon's x.
        Do("click PagesController.Open_CanvasTheme");
        Assert.True(pages.CanvasTheme.activeSelf);
        Assert.False(pages.CanvasMain.activeSelf);
        Assert.Equal(pages.colors[1], pages.IconTheme.color);
        Assert.Equal(pages.colors[0], pages.IconMain.color);
        Assert.Equal(pages.IconTheme.transform.position.x, pages.UnderLine.transform.position.x);
        Do("click PagesController.Open_CanvasMain");
        Assert.True(pages.CanvasMain.activeSelf);
        Assert.False(pages.CanvasTheme.activeSelf);
        Assert.Equal(pages.colors[1], pages.IconMain.color);
    }

    [Fact]
    public void ProfileFillsDefaultsMirrorsTypingAndSavesOnOk()
    {
        Do("click PagesController.Open_CanvasSetting");
        SettingController setting = Find<SettingController>();
        // Opening settings fills in defaults: a name placeholder in the field and a stored phone
        // in PlayerPrefs.
        Assert.Equal("بدون نام", setting.input_Name.text);
        Assert.Equal("09000000000", PlayerPrefs.GetString("COMPANY_PHONE"));
        // Change_NameKeyboard only mirrors the typed name on screen; PlayerPrefs keeps the old
        // value until Ok.
        Do("type SettingController.input_Name Shop", "click SettingController.Change_NameKeyboard");
        Assert.Equal("Shop", setting.Name.text);
        Assert.Equal("بدون نام", PlayerPrefs.GetString("COMPANY_NAME"));
        Do("click SettingController.Ok_NameKeyboard");
        Assert.Equal("Shop", PlayerPrefs.GetString("COMPANY_NAME"));
        Assert.Equal("ذخیره شد!", Message);
        Do("click PagesController.Open_CanvasMain", "click PagesController.Open_CanvasSetting");
        Assert.Equal("Shop", setting.input_Name.text);
    }

    [Fact]
    public void PickedLogoAndStampAreShownOnTheInvoiceAndRemoved()
    {
        string png = Path.Combine(Data, "pick.png");
        File.WriteAllBytes(png, ImageConversion.EncodeToPNG(new Texture2D(4, 4)));
        // Each gallery pick reads one line: the logo path, the stamp path, then an empty line for
        // the third pick, after which the stored Logo.png still holds the first picture.
        Console.SetIn(new StringReader(png + "\n" + png + "\n\n"));
        Do("click PagesController.Open_CanvasSetting", "click SettingController.OpenGallery 0", "click SettingController.OpenGallery 1", "wait 0.5");
        SettingController setting = Find<SettingController>();
        RawImage logo = setting.Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>();
        Assert.True(setting.Logo.activeSelf);
        Assert.NotNull(logo.texture);
        Assert.True(setting.Key.activeSelf);
        Do("click SettingController.OpenGallery 0");
        Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(Path.Combine(Saved, "Logo.png")));

        NewFactor("Ali");
        Do("wait 0.5");
        FactorManager fm = Find<FactorManager>();
        Assert.True(fm.Logo.activeSelf);
        // While a logo is shown, the invoice disables the Image on the logo's parent.
        Assert.False(fm.Logo.transform.parent.GetComponent<Image>().enabled);
        Assert.True(fm.Key.activeSelf);

        // Removing picture 0 clears only the logo; Key.png stays.
        Do("click SettingController.RemoveImage 0");
        Assert.False(setting.Logo.activeSelf);
        Assert.Null(logo.texture);
        Assert.False(File.Exists(Path.Combine(Saved, "Logo.png")));
        Assert.True(File.Exists(Path.Combine(Saved, "Key.png")));
    }

    [Fact]
    public void ChosenThemeIsStoredToggledAndOpensItsInvoice()
    {
        // The id is stored as themeId, and once the theme page opens, toggle 2 is on.
        Do("click Themes.SetId 2", "click PagesController.Open_CanvasTheme");
        Assert.Equal(2, PlayerPrefs.GetInt("themeId"));
        Assert.True(Find<Themes>().t[2].isOn);
        NewFactor("Ali");
        Assert.NotNull(Find<FactorManager>());
    }

    [Fact]
    public void LicenceScreenShowsAtStartAndBuyingReturnsOnEscape()
    {
        GetLicence licence = Find<GetLicence>();
        Assert.True(licence.CanvasLicence.activeSelf);
        // Any typed code hides the placeholder.
        Do("type GetLicence.Code_Input 12", "click GetLicence.ChangeInputValue");
        Assert.False(licence.PlaceHolder.activeSelf);
        Do("click GetLicence.GoToWebView");
        Assert.NotNull(Find<ExitWebView>());
        Assert.Null(Find<MainManager>());
        // Escape leaves the web view and returns to the licence screen, and there is still exactly
        // one MessageBox object.
        Do("key Escape", "wait 0.05");
        Assert.Null(Find<ExitWebView>());
        Assert.True(Find<GetLicence>().CanvasLicence.activeSelf);
        Assert.Single(Engine.Live, go => go.name == "MessageBox");
    }

    [Fact]
    public void MessageHidesAfterTwoSeconds()
    {
        // At 1.8 s the message still shows; by 2.0 s the box is hidden and its text cleared.
        Do("click MessageBox.Show hello", "wait 1.8");
        Assert.Equal("hello", Message);
        Do("wait 0.2");
        Assert.False(MessageBox.Instance.Message_Box.activeSelf);
        Assert.Equal("", Message);
    }
}
