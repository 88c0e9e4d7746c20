/*
 * Builds each scene's hierarchy in code. It creates GameObjects under the names the scripts look
 * up, adds the script components and fills their public fields with references to each other and
 * to the text, input and image objects made here. Register maps "Main", the "Factor N" themes (all
 * one builder) and "BuyLicence" to builder methods, and both full builders read AppData.json again
 * each time they run. Small helpers create, parent and activate objects. Row and Item build
 * templates that are kept under inactive holders.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Mopsicus.Plugins;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code with the objects, names and starting values that the scripts look up.
/// The themes of "Factor N" differ only in art, so one builder serves them; art is left blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sets both how many "Factor N" scenes are registered and how many theme toggles MainScene
    /// creates, so the two counts stay equal.
    /// </summary>
    public const int ThemeCount = 3;

    /// <summary>
    /// Idle and Highlight are shared by the footer icons and by the two-entry colors arrays, where
    /// index 0 is idle and 1 is highlighted.
    /// </summary>
    static readonly Color Idle = new Color(0.6f, 0.6f, 0.6f, 1);
    static readonly Color Highlight = new Color(0.1f, 0.4f, 0.9f, 1);

    public static void Register()
    {
        Engine.Register("Main", MainScene);
        for (int i = 0; i < ThemeCount; i++)
        {
            // Registers "Factor 0", "Factor 1" and "Factor 2", all built by the same FactorScene.
            Engine.Register("Factor " + i, FactorScene);
        }
        // The licence page is only a root text object "WebView" with a child "ExitWebView"
        // carrying the ExitWebView script.
        Engine.Register("BuyLicence", () => Add<ExitWebView>("ExitWebView", Text("WebView", null, "خرید لایسنس").gameObject));
    }

    static AppData Data()
    {
        // Read from the program's own base directory, not the data folder; ReadAllText throws when
        // the file is absent.
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppData.json"));
        // IncludeFields lets the deserializer fill AppData's public fields, not only its
        // properties.
        return JsonSerializer.Deserialize<AppData>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent makes a root object; worldPositionStays false keeps any later
        // localPosition relative to the parent.
        go.transform.SetParent(parent?.transform, false);
        // An object created inactive also hides every child added under it later.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static RTLTextMeshPro Text(string name, GameObject parent, string text = "")
    {
        RTLTextMeshPro t = Add<RTLTextMeshPro>(name, parent);
        t.text = text;
        return t;
    }

    static MobileInputField Input(string name, GameObject parent)
    {
        MobileInputField input = Add<MobileInputField>(name, parent);
        // Every MobileInputField starts with empty text.
        input.Text = string.Empty;
        return input;
    }

    static void Size(Component c, float width, float height)
    {
        ((RectTransform)c.transform).sizeDelta = new Vector2(width, height);
    }

    // Logo → LogoMask → Logo (RawImage), with an Image on Logo's parent.
    static GameObject Logo(GameObject parent)
    {
        // The holder with the Image stays active while Logo, created inactive at the next line,
        // hides the mask and picture below it.
        GameObject holder = Obj("LogoHolder", parent);
        holder.AddComponent<Image>();
        GameObject logo = Obj("Logo", holder, false);
        // The picture object is also named "Logo", so a lookup by that name can meet either
        // object; Host's Pick only sees whichever is active.
        Add<RawImage>("Logo", Obj("LogoMask", logo));
        return logo;
    }

    // A ScreenShot with its sound, hiding that object while it takes the picture, and the page that
    // shows the picture for sharing.
    static ScreenShot Shot(string name, GameObject hidden)
    {
        // The screenshot object and its result page are both roots, outside the canvas they
        // capture.
        ScreenShot shot = Add<ScreenShot>(name, null);
        shot.gameObject.AddComponent<AudioSource>();
        // The share page is created active, since Obj defaults to active.
        shot.Result_Page = Obj("Canvas_Share", null);
        shot.PictureHolder = Add<Image>("PictureHolder", shot.Result_Page);
        Text("ShareButton", shot.Result_Page, "اشتراک");
        // Exactly one object, the one passed in, is listed for hiding.
        shot.Objects = new[] { hidden };
        return shot;
    }

    static GameObject Row(GameObject parent)
    {
        // The row template is a FactorRow whose fields point at its own children, so every row has
        // children with the same names.
        FactorRow row = Add<FactorRow>("Row", parent);
        row.A = Obj("A", row.gameObject);
        row.B = Obj("B", row.gameObject);
        row.RowCount_txt = Text("RowCount_txt", row.gameObject);
        row.Title_txt = Text("Title_txt", row.gameObject);
        row.Amount_txt = Text("Amount_txt", row.gameObject);
        row.Fi_txt = Text("Fi_txt", row.gameObject);
        row.Total_txt = Text("Total_txt", row.gameObject);
        row.RemoveButton = Obj("RemoveButton", row.gameObject);
        return row.gameObject;
    }

    static GameObject Item(string name, GameObject parent)
    {
        // ItemA and ItemB are built alike, each with FactorNum, Name, Date and PayTotal texts
        // under it.
        ItemDetails item = Add<ItemDetails>(name, parent);
        item.FactorNum = Text("FactorNum", item.gameObject);
        item.Name = Text("Name", item.gameObject);
        item.Date = Text("Date", item.gameObject);
        item.PayTotal = Text("PayTotal", item.gameObject);
        return item.gameObject;
    }

    static void MainScene()
    {
        // One AppData instance is handed to both CreateFactor and CheckVersion.
        AppData ad = Data();
        // Templates sit under this inactive holder, so they never show and Host's Pick never picks
        // them.
        GameObject prefabs = Obj("Prefabs", null, false);

        MessageBox box = Add<MessageBox>("MessageBox", null);
        // The message panel starts hidden, with its Image and Message text inside.
        box.Message_Box = Obj("Message_Box", box.gameObject, false);
        box.Message_Box.AddComponent<Image>();
        box.Message = Text("Message", box.Message_Box);
        box.color = new[] { new Color(0.2f, 0.7f, 0.3f, 1), new Color(0.9f, 0.2f, 0.2f, 1), Color.white, new Color(0.1f, 0.1f, 0.1f, 1) };

        ProfileInfo profile = Add<ProfileInfo>("ProfileInfo", null);

        GameObject canvasMain = Obj("CanvasMain", null);
        GameObject searchBar = Obj("InputSearch", canvasMain);
        MainManager main = Add<MainManager>("MainManager", null);
        main.input_Search = Add<TMP_InputField>("input_Search", searchBar);
        main.Search_txt = Text("Search_txt", searchBar);
        main.PlaceHolder = Text("PlaceHolder", searchBar, "جستجو").gameObject;
        LoadFactors load = Add<LoadFactors>("LoadFactors", null);
        main.loadFactors = load;
        load.scroll = Add<ScrollRect>("Scroll", canvasMain);
        load.Parent = Obj("Content", load.scroll.gameObject);
        // The scroll view's content is the Content object that LoadFactors fills, sized 1080 by
        // 1000.
        load.scroll.content = (RectTransform)load.Parent.transform;
        Size(load.scroll.content, 1080, 1000);
        load.ItemA = Item("ItemA", prefabs);
        load.ItemB = Item("ItemB", prefabs);
        load.NotFound404 = Text("NotFound404", canvasMain, "فاکتوری یافت نشد").gameObject;
        load.GoUpButton = Text("GoUpButton", canvasMain, "↑").gameObject;

        // CanvasSetting starts inactive, like the other pages; CanvasMain (312) and CanvasLicence
        // (429) are created active.
        GameObject canvasSetting = Obj("CanvasSetting", null, false);
        SettingController setting = Add<SettingController>("SettingController", null);
        setting.Canvas_Setting = canvasSetting;
        setting.input_Name = Add<TMP_InputField>("input_Name", canvasSetting);
        setting.input_Address = Add<TMP_InputField>("input_Address", canvasSetting);
        setting.input_Phone = Add<TMP_InputField>("input_Phone", canvasSetting);
        setting.input_Card = Add<TMP_InputField>("input_Card", canvasSetting);
        // "Name", "Address" and "Phone" recur on CanvasShowFactor and in the item templates; only
        // the one on an active canvas can be targeted, and Name#2 picks the second when two are
        // active.
        setting.Name = Text("Name", canvasSetting);
        setting.Address = Text("Address", canvasSetting);
        setting.Phone = Text("Phone", canvasSetting);
        setting.Card = Text("Card", canvasSetting);
        setting.Logo = Logo(canvasSetting);
        setting.Key = Add<RawImage>("Key", canvasSetting, false).gameObject;

        GameObject canvasCreate = Obj("CanvasCreateFactor", null, false);
        CreateFactor create = Add<CreateFactor>("CreateFactor", null);
        create.AD = ad;
        // The create-factor inputs are MobileInputFields, while the settings use TMP_InputField;
        // Host's typing handles both.
        create.input_CustomerName = Input("input_CustomerName", canvasCreate);
        create.input_CustomerAddress = Input("input_CustomerAddress", canvasCreate);
        create.input_CustomerPhone = Input("input_CustomerPhone", canvasCreate);

        GameObject canvasTheme = Obj("CanvasTheme", null, false);
        Themes themes = Add<Themes>("Themes", null);
        // One toggle per theme, named Theme0 to Theme2, all joined to a single ToggleGroup on
        // CanvasTheme.
        themes.t = Enumerable.Range(0, ThemeCount).Select(i => Add<Toggle>("Theme" + i, canvasTheme)).ToArray();
        ToggleGroup group = canvasTheme.AddComponent<ToggleGroup>();
        Array.ForEach(themes.t, toggle => toggle.group = group);

        // The wait page is itself a text object showing "...", made through Text (which creates it
        // active) and hidden right after.
        GameObject canvasWait = Text("CanvasWaitForAmar", null, "...").gameObject;
        canvasWait.SetActive(false);
        GameObject canvasAmar = Obj("CanvasAmar", null, false);
        GetAmar amar = Add<GetAmar>("GetAmar", null);
        amar.Currentyear_txt = Text("Currentyear_txt", canvasAmar);
        amar.yearTotal_txt = Text("yearTotal_txt", canvasAmar);
        amar.mMax_txt = Text("mMax_txt", canvasAmar);
        GameObject chart = Obj("Chart", canvasAmar);
        amar.Nemodars = new Image[12];
        amar.MonthName = new Image[12];
        // Twelve bars, one per month: bar i sits at x = 60·i, so the twelfth is at 660; each is 40
        // by 300 with an inactive child "o".
        for (int i = 0; i < 12; i++)
        {
            amar.Nemodars[i] = Add<Image>("Nemodar" + (i + 1), chart);
            amar.Nemodars[i].transform.localPosition = new Vector3(60 * i, 0, 0);
            Size(amar.Nemodars[i], 40, 300);
            Obj("o", amar.Nemodars[i].gameObject, false);
            amar.MonthName[i] = Add<Image>("MonthName" + (i + 1), chart);
        }
        // Per-month totals start as twelve zeros.
        amar.m = new long[12];
        amar.colors = new[] { Idle, Highlight };
        amar.Box = Obj("Box", canvasAmar, false);
        // MonthTotal_txt is assigned to no field here and exists only as a named child of Box.
        Text("MonthTotal_txt", amar.Box);
        amar.Loading = Obj("Loading", canvasAmar, false);
        amar.WaitForAmar = canvasWait;
        amar.CanvasAmar = canvasAmar;

        GameObject canvasShow = Obj("CanvasShowFactor", null, false);
        ShowFactor show = Add<ShowFactor>("ShowFactor", null);
        show.PI = profile;
        show.Canvas_ShowFactor = canvasShow;
        show.lf = load;
        show.CompanyName_txt = Text("CompanyName_txt", canvasShow);
        show.CompanyAddressAndPhone_txt = Text("CompanyAddressAndPhone_txt", canvasShow);
        show.CompanyCard_txt = Text("CompanyCard_txt", canvasShow);
        show.Logo = Logo(canvasShow);
        show.Key = Add<RawImage>("Key", canvasShow, false).gameObject;
        show.Name = Text("Name", canvasShow);
        show.Address = Text("Address", canvasShow);
        show.Phone = Text("Phone", canvasShow);
        show.Date = Text("Date", canvasShow);
        show.FactorNum = Text("FactorNum", canvasShow);
        show.Total = Text("Total", canvasShow);
        show.Afzode = Text("Afzode", canvasShow);
        show.Off = Text("Off", canvasShow);
        show.PayTotal = Text("PayTotal", canvasShow);
        // ShowFactor gets its own Rows parent and row template, separate from those in
        // FactorScene.
        show.Parent = Obj("Rows", canvasShow);
        show.Row = Row(prefabs);
        // InputSerach receives the whole search bar object, not its input field.
        show.InputSerach = searchBar;
        // The screenshot hides the Buttons object inside CanvasShowFactor while it captures.
        Shot("ShowScreenShot", Obj("Buttons", canvasShow));

        PagesController pages = Add<PagesController>("PagesController", null);
        pages.settingController = setting;
        pages.thems = themes;
        pages.CanvasSetting = canvasSetting;
        pages.CanvasCreateFactor = canvasCreate;
        pages.CanvasAmar = canvasAmar;
        pages.CanvasWaitForAmar = canvasWait;
        pages.CanvasTheme = canvasTheme;
        pages.CanvasShowFactor = canvasShow;
        pages.CanvasMain = canvasMain;
        GameObject footer = Obj("Footer", null);
        // Four footer icons named IconMain, IconAmar, IconTheme and IconSetting, in that order.
        Image[] icons = Enumerable.Range(0, 4).Select(i => Add<Image>(new[] { "IconMain", "IconAmar", "IconTheme", "IconSetting" }[i], footer)).ToArray();
        for (int i = 0; i < icons.Length; i++)
        {
            // Icons are spaced 200 apart at x = 100, 300, 500 and 700, all starting Idle.
            icons[i].transform.localPosition = new Vector3(100 + 200 * i, 50, 0);
            icons[i].color = Idle;
        }
        (pages.IconMain, pages.IconAmar, pages.IconTheme, pages.IconSetting) = (icons[0], icons[1], icons[2], icons[3]);
        // Only the Main icon is highlighted, and the underline starts at x = 100 beneath it,
        // matching CanvasMain as the page shown first.
        pages.IconMain.color = Highlight;
        pages.UnderLine = Add<Image>("UnderLine", footer);
        pages.UnderLine.transform.localPosition = new Vector3(100, 10, 0);
        pages.colors = new[] { Idle, Highlight };

        GameObject canvasLicence = Obj("CanvasLicence", null);
        GetLicence licence = Add<GetLicence>("GetLicence", null);
        licence.CanvasLicence = canvasLicence;
        licence.Code_Input = Add<TMP_InputField>("Code_Input", canvasLicence);
        licence.PlaceHolder = Text("PlaceHolder", canvasLicence, "کد لایسنس").gameObject;
        // Only LoginButton gets a Button; BuyButton is a plain text object.
        Text("LoginButton", canvasLicence, "ورود").gameObject.AddComponent<Button>();
        Text("BuyButton", canvasLicence, "خرید");

        CheckVersion version = Add<CheckVersion>("CheckVersion", null);
        version.AD = ad;
        version.PanelUpdate = Text("PanelUpdate", null, "نسخه جدید موجود است").gameObject;
        // The update panel is hidden after creation, since Text makes it active.
        version.PanelUpdate.SetActive(false);

        // The debug and layout helpers.
        SnapShotCamera snap = Add<SnapShotCamera>("SnapShotCamera", null);
        snap.snapCam = Add<Camera>("SnapCam", null);
        GetNews news = Add<GetNews>("GetNews", null);
        news.image = Add<Image>("NewsImage", null);
        // The news image starts with an empty Sprite.
        news.image.sprite = new Sprite();
        Add<RotateObject>("RotateObject", null).RotateSpeed = 40;
        GameObject frame = Obj("Frame", null);
        // Frame is sized 300 by 200, and SetSize sits on a child object of Frame.
        Size(frame.transform, 300, 200);
        Add<SetSize>("SetSize", frame);
    }

    static void FactorScene()
    {
        // AppData.json is read again each time a factor scene loads.
        AppData ad = Data();
        // Row templates for this scene live under their own inactive holder.
        GameObject prefabs = Obj("FactorPrefabs", null, false);
        GameObject sheet = Obj("Sheet", null);

        FactorManager fm = Add<FactorManager>("FactorManager", null);
        fm.AD = ad;
        fm.SF = Add<SaveFactor>("SaveFactor", null);
        fm.FactorDate_txt = Text("FactorDate_txt", sheet);
        fm.FactorNumber_txt = Text("FactorNumber_txt", sheet);
        fm.CompanyName_txt = Text("CompanyName_txt", sheet);
        fm.CompanyAddressAndPhone_txt = Text("CompanyAddressAndPhone_txt", sheet);
        fm.CompanyCard_txt = Text("CompanyCard_txt", sheet);
        fm.Logo = Logo(sheet);
        fm.Key = Add<RawImage>("Key", sheet, false).gameObject;
        fm.CustomerName_txt = Text("CustomerName_txt", sheet);
        fm.CustomerAddress_txt = Text("CustomerAddress_txt", sheet);
        fm.CustomerPhone_txt = Text("CustomerPhone_txt", sheet);

        CreateRow cr = Add<CreateRow>("CreateRow", null);
        fm.createRow = cr;
        // FactorManager and CreateRow hold references to each other.
        cr.factorManager = fm;
        cr.Parent = Obj("Rows", sheet);
        Size(cr.Parent.transform, 1000, 450);
        // The "+" button is a child of Rows, so it sits among the rows inside that 1000 by 450
        // area.
        cr.CreateRow_Button = Text("CreateRow_Button", cr.Parent, "+").gameObject;
        cr.Row = Row(prefabs);

        fm.FactorTotal_txt = Text("FactorTotal_txt", sheet);
        // Added-value and discount texts start at "0", while the totals start empty.
        fm.FactorAfzode_txt = Text("FactorAfzode_txt", sheet, "0");
        fm.FactorOff_txt = Text("FactorOff_txt", sheet, "0");
        fm.FactorPayTotal_txt = Text("FactorPayTotal_txt", sheet);
        GameObject toolbar = Obj("Toolbar", sheet);

        GameObject canvasRow = Obj("Canvas_CreateRow", null, false);
        fm.Canvas_CreateRow = canvasRow;
        // The same row dialog object is referenced by FactorManager, CreateRow and
        // FactorCanvasController (533).
        cr.Canvas_CreateRow = canvasRow;
        cr.RowCount_txt = Text("RowCount_txt", canvasRow);
        cr.input_Title = Input("input_Title", canvasRow);
        cr.input_Amount = Input("input_Amount", canvasRow);
        cr.input_Fi = Input("input_Fi", canvasRow);
        cr.input_Total = Input("input_Total", canvasRow);
        // boxSpaceShow starts hidden and holds the FiSpace and TotalSpace texts.
        cr.boxSpaceShow = Obj("boxSpaceShow", canvasRow, false);
        cr.FiSpace_txt = Text("FiSpace_txt", cr.boxSpaceShow);
        cr.TotalSpace_txt = Text("TotalSpace_txt", cr.boxSpaceShow);
        cr.boxAmountShow_Cover = Obj("boxAmountShow_Cover", canvasRow);
        SelectAmountItem units = Add<SelectAmountItem>("SelectAmountItem", null);
        // Six unit objects, all inactive, indexed in this list's order, so images[3] is "Unit kg".
        units.images = new[] { "None", "x", "g", "kg", "m", "T" }.Select(u => Obj("Unit " + u, canvasRow, false)).ToArray();
        cr.selectAmount = units;

        GameObject canvasAfzode = Obj("Canvas_AddAfzode", null, false);
        Add_Afzode afzode = Add<Add_Afzode>("Add_Afzode", null);
        afzode.Canvas_AddAfzode = canvasAfzode;
        afzode.input_Afzode = Input("input_Afzode", canvasAfzode);
        // This is the same text object as the sheet's FactorAfzode_txt, so writing either one
        // changes the sheet.
        afzode.Afzode_txt = fm.FactorAfzode_txt;
        afzode.ItemSpace = Obj("AfzodeSpace", canvasAfzode, false);
        afzode.AfzodeSpace_txt = Text("AfzodeSpace_txt", afzode.ItemSpace);

        GameObject canvasOff = Obj("Canvas_AddOff", null, false);
        Add_Off off = Add<Add_Off>("Add_Off", null);
        off.Canvas_AddOff = canvasOff;
        off.input_Off = Input("input_Off", canvasOff);
        off.Off_txt = fm.FactorOff_txt;
        off.ItemSpace = Obj("OffSpace", canvasOff, false);
        off.OffSpace_txt = Text("OffSpace_txt", off.ItemSpace);
        // The discount script also gets the sheet's total text, alongside its own Off text.
        off.total_txt = fm.FactorTotal_txt;

        GameObject canvasDate = Obj("Canvas_EditDate", null, false);
        EditDate date = Add<EditDate>("EditDate", null);
        date.Canvas_EditDate = canvasDate;
        date.input_Year = Input("input_Year", canvasDate);
        date.input_Month = Input("input_Month", canvasDate);
        date.input_Day = Input("input_Day", canvasDate);
        // The date editor writes straight into the sheet's date text.
        date.date_txt = fm.FactorDate_txt;

        // The toolbar is the object hidden while the factor screenshot is taken.
        ScreenShot shot = Shot("ScreenShot", toolbar);
        shot.factorManager = fm;

        FactorCanvasController dialogs = Add<FactorCanvasController>("FactorCanvasController", null);
        dialogs.Canvas_CreateRow = canvasRow;
        dialogs.Canvas_Afzode = canvasAfzode;
        dialogs.Canvas_Off = canvasOff;
        dialogs.Canvas_Date = canvasDate;
        // The share page comes from the screenshot built above, so both scripts point at one
        // object.
        dialogs.Canvas_Share = shot.Result_Page;
        dialogs.Canvas_Question = Text("Canvas_Question", null, "بازگشت به منو؟").gameObject;
        // The question text is made active by Text and is hidden right after creation.
        dialogs.Canvas_Question.SetActive(false);
    }
}
