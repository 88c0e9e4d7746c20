/*
 * Captures the current screen for sharing. Listed objects are hidden during capture and shown
 * again in the callback. A non-null sprite is then shown on the result page, from which Share
 * sends the picture.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScreenShot : MonoBehaviour
{
    public GameObject Result_Page;
    public Image PictureHolder;
    public FactorManager factorManager;

    /// <summary>
    /// Hidden by VisableFalseObj before each capture and restored by VisableTrueObj in both
    /// callbacks.
    /// </summary>
    [Header("Will be remove when screenShot")]
    public GameObject[] Objects;

    MessageBox msg;
    void Start()
    {
        msg = FindObjectOfType<MessageBox>();
        Result_Page.SetActive(false);
    }
    void Update()
    {

    }
    public void TakeScreenShot()
    {
        // Capture from the invoice editor needs at least one row; otherwise only an error message
        // is shown.
        if (factorManager.Rows_List.Count >= 1)
        {
            VisableFalseObj();
            GetComponent<AudioSource>().Play();
            // The capture finishes later; the hidden objects return only when ScreenshotCaptured
            // runs.
            GleyShare.Manager.CaptureScreenshot(ScreenshotCaptured);
        }
        else
        {
            msg.Error("حداقل یک ردیف ایجاد کنید!");
        }
    }
    public void TakeScreenShotInShowFactor()
    {
        VisableFalseObj();
        GetComponent<AudioSource>().Play();
        GleyShare.Manager.CaptureScreenshot(ScreenshotInShowFactorCaptured);
    }
    void ScreenshotCaptured(Sprite sprite)
    {
        VisableTrueObj();
        // Runs after the objects are restored, so CreateRow re-checks its row limit against the
        // visible state.
        FindObjectOfType<CreateRow>().CheckMaxRow();
        // A null sprite restores the objects but leaves the result page closed.
        if (sprite != null)
        {
            PictureHolder.sprite = sprite;
            Result_Page.SetActive(true);
        }
    }
    void ScreenshotInShowFactorCaptured(Sprite sprite)
    {
        VisableTrueObj();
        if (sprite != null)
        {
            PictureHolder.sprite = sprite;
            Result_Page.SetActive(true);
        }
    }

    public void Share()
    {
        GleyShare.Manager.SharePicture();
    }


    public void VisableFalseObj()
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].SetActive(false);
        }
    }
    public void VisableTrueObj()
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].SetActive(true);
        }
    }
}
