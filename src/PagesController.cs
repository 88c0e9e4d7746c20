/*
 * Switches the app between its full-screen canvases and keeps the footer in step. Each Open_
 * method for a footer page hides the other page canvases, tints the four footer icons with
 * colors[0] and the chosen one with colors[1], and slides UnderLine to that icon's x position, so
 * colors needs at least two entries. The Amar page shows a waiting canvas first and is filled in
 * after a short delay by a coroutine, so the other pages call StopAllCoroutines to cancel a
 * pending delay. The create-invoice canvas opens on top of the current page instead of replacing
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;


public class PagesController : MonoBehaviour
{
    public SettingController settingController;
    public Themes thems;
    public GameObject CanvasSetting;
    public GameObject CanvasCreateFactor;
    public GameObject CanvasAmar;
    public GameObject CanvasWaitForAmar;
    public GameObject CanvasTheme;
    public GameObject CanvasShowFactor;
    public GameObject CanvasMain;
    [Header("Footer")]
    public Image IconSetting;
    public Image IconTheme;
    public Image IconAmar;
    public Image IconMain;
    public Image UnderLine;
    public Color[] colors;
    /// <summary>
    /// Also has settingController reload the saved profile and images into the settings fields.
    /// </summary>
    public void Open_CanvasSetting()
    {

        UnderLine.transform.position = new Vector3(IconSetting.transform.position.x, UnderLine.transform.position.y, UnderLine.transform.position.z);
        IconTheme.color = colors[0];
        IconAmar.color = colors[0];
        IconMain.color = colors[0];
        IconSetting.color = colors[1];


        CanvasCreateFactor.SetActive(false);
        CanvasAmar.SetActive(false);
        CanvasTheme.SetActive(false);
        CanvasShowFactor.SetActive(false);
        CanvasMain.SetActive(false);
        CanvasWaitForAmar.SetActive(false);
        CanvasSetting.SetActive(true);
        // Cancels a pending Amar delay so that canvas can't appear over the settings page.
        StopAllCoroutines();
        settingController.OpenSetting();
    }
    public void Open_CanvasCreateFactor()
    {
        CanvasCreateFactor.SetActive(true);
        // Puts keyboard focus on the customer-name field of the CreateFactor found in the scene.
        FindObjectOfType<CreateFactor>().input_CustomerName.SetFocus(true);
    }
    public void Close_CanvasCreateFactor()
    {
        FindObjectOfType<CreateFactor>().input_CustomerName.SetFocus(false);
        CanvasCreateFactor.SetActive(false);
    }
    public void Open_CanvasTheme()
    {
        IconTheme.color = colors[1];
        IconAmar.color = colors[0];
        IconMain.color = colors[0];
        IconSetting.color = colors[0];

        UnderLine.transform.position = new Vector3(IconTheme.transform.position.x, UnderLine.transform.position.y, UnderLine.transform.position.z);

        CanvasSetting.SetActive(false);
        CanvasCreateFactor.SetActive(false);
        CanvasAmar.SetActive(false);
        CanvasShowFactor.SetActive(false);
        CanvasMain.SetActive(false);
        CanvasWaitForAmar.SetActive(false);

        CanvasTheme.SetActive(true);
        StopAllCoroutines();
        // Turns on the theme toggle that matches the stored theme id.
        thems.SelectToggle();

    }

    public void Open_CanvasAmar()
    {
        // Shown at once while the real page waits for the delay in wait; no coroutine is stopped
        // here.
        CanvasWaitForAmar.SetActive(true);
        IconTheme.color = colors[0];
        IconAmar.color = colors[1];
        IconMain.color = colors[0];
        IconSetting.color = colors[0];

        UnderLine.transform.position = new Vector3(IconAmar.transform.position.x, UnderLine.transform.position.y, UnderLine.transform.position.z);

        CanvasSetting.SetActive(false);
        CanvasCreateFactor.SetActive(false);
        CanvasTheme.SetActive(false);
        CanvasShowFactor.SetActive(false);
        CanvasMain.SetActive(false);

        StartCoroutine(wait());

    }
    /// <summary>
    /// Runs 0.35 seconds after Open_CanvasAmar, then shows the Amar canvas and passes the current
    /// Persian-calendar year to GetAmar.SetAmar.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.35f);
        
        CanvasAmar.SetActive(true);
        FindObjectOfType<GetAmar>().SetAmar(YearFarsi());

    }
    public void Open_CanvasMain()
    {
        IconTheme.color = colors[0];
        IconAmar.color = colors[0];
        IconMain.color = colors[1];
        IconSetting.color = colors[0];

        UnderLine.transform.position = new Vector3(IconMain.transform.position.x, UnderLine.transform.position.y, UnderLine.transform.position.z);

        CanvasSetting.SetActive(false);
        CanvasCreateFactor.SetActive(false);
        CanvasTheme.SetActive(false);
        CanvasShowFactor.SetActive(false);
        CanvasAmar.SetActive(false);
        CanvasWaitForAmar.SetActive(false);

        CanvasMain.SetActive(true);
        StopAllCoroutines();
    }

    /// <summary>
    /// Year of the current local date in the Persian calendar, read through .NET's PersianCalendar.
    /// </summary>
    public int YearFarsi()
    {
        PersianCalendar pc = new PersianCalendar();
        return pc.GetYear(System.DateTime.Now);

    }
}
