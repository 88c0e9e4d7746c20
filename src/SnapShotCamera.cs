/*
 * Saves PNG snapshots from a dedicated camera. The camera stays inactive until the Space key or
 * CallSnapShot activates it. The next LateUpdate renders it into its RenderTexture, writes the
 * pixels as a PNG under Application.dataPath/snapShots and deactivates it again, so each
 * activation yields one file.
 */
using UnityEngine;
using System.IO;

public class SnapShotCamera : MonoBehaviour
{
    public Camera snapCam;
    private int resWidth = 256;
    private int resHeight = 256;
    void Start()
    {
        // Without a target texture, a 256×256 one with a 24-bit depth buffer is created; otherwise
        // the existing texture's size is used for the capture.
        if (snapCam.targetTexture == null)
            snapCam.targetTexture = new RenderTexture(resWidth, resHeight, 24);
        else
        {
            resWidth = snapCam.targetTexture.width;
            resHeight = snapCam.targetTexture.height;
        }
        snapCam.gameObject.SetActive(false);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
            CallSnapShot();
    }

    public void CallSnapShot()
    {
        snapCam.gameObject.SetActive(true);
    }

    void LateUpdate()
    {
        if (snapCam.gameObject.activeInHierarchy)
        {
            Texture2D snapShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            snapCam.Render();
            // ReadPixels copies from the active RenderTexture, so the camera's target must be made
            // active before reading.
            RenderTexture.active = snapCam.targetTexture;
            snapShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            byte[] bytes = snapShot.EncodeToPNG();
            Destroy(snapShot);
            File.WriteAllBytes(SnapShotName(), bytes);
            Debug.Log("Snapshot Taken!");
            snapCam.gameObject.SetActive(false);
        }
    }

    string SnapShotName()
    {
        // Names carry width, height and the time to the second, so a second capture in the same
        // second overwrites the first; the snapShots folder must already exist or the write
        // throws.
        return string.Format("{0}/snapShots/snap_{1}×{2}_{3}.png",
                             Application.dataPath,
                             resWidth, resHeight,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
}
