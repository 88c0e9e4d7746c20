// Stand-in for the outside plug-ins that the scripts call: TextMesh Pro's input field (TMPro), the
// right-to-left text component (RTLTMPro), the mobile keyboard input (Mopsicus.Plugins), the native
// file picker (NativeFilePicker) and the share and screenshot managers (GleyShare). Not their code:
// written from the calls that the scripts in src/ make. There is no keyboard, share sheet or screen:
// a pick is a path typed on standard input, a share is a printed line, a screenshot a blank PNG.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace RTLTMPro
{
    /// <summary>
    /// Keeps the text as given: shaping the letters is part of drawing.
    /// </summary>
    public class RTLTextMeshPro : Graphic
    {
        public string text = "";
    }
}

namespace Mopsicus.Plugins
{
    public static class MobileInput
    {
        public const int KeyboardHeight = 600;

        public static event Action<bool, int> OnShowKeyboard;

        internal static void Show(bool isShow)
        {
            OnShowKeyboard?.Invoke(isShow, isShow ? KeyboardHeight : 0);
        }

        internal static void Clear()
        {
            OnShowKeyboard = null;
        }
    }

    /// <summary>
    /// Text and InputField.text are one value, held by the InputField on the same object.
    /// </summary>
    public class MobileInputField : MonoBehaviour
    {
        public InputField InputField => GetComponent<InputField>() ?? gameObject.AddComponent<InputField>();

        public string Text
        {
            get { return InputField.text; }
            set { InputField.text = value; }
        }

        public void SetFocus(bool isFocus)
        {
            MobileInput.Show(isFocus);
        }
    }
}

public static class NativeFilePicker
{
    public delegate void FilePickedCallback(string path);

    /// <summary>
    /// Asks for the file's path on standard input; an empty line is a cancelled pick.
    /// </summary>
    public static void PickFile(FilePickedCallback callback, string[] allowedFileTypes)
    {
        Console.WriteLine("Pick a file (" + string.Join(", ", allowedFileTypes) + "), its path:");
        string path = Console.ReadLine();
        callback(string.IsNullOrEmpty(path) ? null : path);
    }
}

namespace GleyShare
{
    public class ShareManager
    {
        public static ShareManager Instance { get; } = new ShareManager();

        public void ShareText(string text)
        {
            Console.WriteLine("Share text: " + text);
        }

        public void SharePicture(string path)
        {
            Console.WriteLine("Share picture: " + path);
        }
    }

    public class ScreenshotManager
    {
        public const int Width = 720;
        public const int Height = 1280;

        public static ScreenshotManager Instance { get; } = new ScreenshotManager();

        public void CaptureScreenshot()
        {
            File.WriteAllBytes(GetFullPath(), ImageConversion.BlankPng(Width, Height));
        }

        public string GetFullPath()
        {
            return Path.Combine(Application.persistentDataPath, "Screenshot.png");
        }

        public void GetScreenshotAsSprite(UnityAction<Sprite> completeMethod)
        {
            var texture = new Texture2D(Width, Height);
            texture.LoadImage(File.ReadAllBytes(GetFullPath()));
            completeMethod(new Sprite { texture = texture });
        }
    }
}
