/*
 * Static entry points that forward sharing and screenshot requests to the ShareManager and
 * ScreenshotManager singletons. CaptureScreenshot takes the capture first, then asks for it as a
 * Sprite passed to the callback.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GleyShare
{
    public class Manager
    {
        public static void ShareText(string text)
        {
            ShareManager.Instance.ShareText(text);
        }

        public static void SharePicture()
        {
            ShareManager.Instance.SharePicture(ScreenshotManager.Instance.GetFullPath());
        }

        public static void CaptureScreenshot(UnityAction<Sprite> SpriteLoaded)
        {
            ScreenshotManager.Instance.CaptureScreenshot();
            ScreenshotManager.Instance.GetScreenshotAsSprite(SpriteLoaded);
        }
    }
}
