/*
 * Drives the settings page, where the company profile and two images, Logo and Key, are edited.
 * Each profile field has a Change_ handler that mirrors the input into its display label as the
 * user types. It also has an Ok_ handler that stores the value through ProfileInfo.Save and
 * confirms with a message. OpenSetting fills the page from the stored profile and, when not yet
 * shown, loads the images from Logo.png and Key.png in persistentDataPath. Picking a file from the
 * gallery copies it over that file and reloads the texture, while RemoveImage clears the texture
 * and deletes the file. Start must run before any handler, because it finds the MessageBox and
 * ProfileInfo they use.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using System.IO;

public class SettingController : MonoBehaviour
{
    public GameObject Canvas_Setting;
    private ProfileInfo PI;
    public TMP_InputField input_Name;
    public TMP_InputField input_Address;
    public TMP_InputField input_Phone;
    public TMP_InputField input_Card;
    public RTLTextMeshPro Name;
    public RTLTextMeshPro Address;
    public RTLTextMeshPro Phone;
    public RTLTextMeshPro Card;

    public GameObject Logo;
    public GameObject Key;

    private string LogoStr;
    private string KeyStr;

    #region Gallery
    void Start()
    {
        msg = FindObjectOfType<MessageBox>();
        PI = FindObjectOfType<ProfileInfo>();

    }

    public void Change_NameKeyboard()
    {
        Name.text = input_Name.text;
    }
    public void Ok_NameKeyboard()
    {
        Name.text = input_Name.text;
        PI.Save(input_Name.text, 0);
        msg.Show2("ذخیره شد!");
    }
    public void Change_AddressKeyboard()
    {
        Address.text = input_Address.text;
    }
    public void Ok_AddressKeyboard()
    {
        Address.text = input_Address.text;
        PI.Save(input_Address.text, 1);
        msg.Show2("ذخیره شد!");
    }
    public void Change_PhoneKeyboard()
    {
        Phone.text = input_Phone.text;
    }
    public void Ok_PhoneKeyboard()
    {
        Phone.text = input_Phone.text;
        PI.Save(input_Phone.text,2);
        msg.Show2("ذخیره شد!");
    }

    public void Change_CardKeyboard()
    {
        Card.text = input_Card.text;
    }
    public void Ok_CardKeyboard()
    {
        Card.text = input_Card.text;
        PI.Save(input_Card.text,3);
        msg.Show2("ذخیره شد!");
    }

    private MessageBox msg;
 
    public void OpenSetting()
    {
        Canvas_Setting.SetActive(true);

        // LoadProfileInfo hands back the same instance PI holds.
        Profile p = PI.LoadProfileInfo();
        PI.Profile_Data = p;

        // An empty stored field is replaced by a placeholder that is both shown and saved, so
        // later loads and invoices get the placeholder instead of an empty value.
        if (p.Name == string.Empty)
        {
            input_Name.text = "بدون نام";
            Name.text = "بدون نام";
            PI.Save(input_Name.text, 0);
        }
        else
        {
            input_Name.text = p.Name;
            Name.text = p.Name;
        }
        if (p.Address == string.Empty)
        {

            input_Address.text = "بدون آدرس";
            Address.text = "بدون آدرس";
            PI.Save(input_Address.text, 1);
        }
        else
        {
            input_Address.text = p.Address;
            Address.text = p.Address;
        }
        if (p.Phone == string.Empty)
        {

            input_Phone.text = "09000000000";
            Phone.text = "09000000000";
            PI.Save(input_Phone.text, 2);
        }
        else
        {
            input_Phone.text = p.Phone;
            Phone.text = p.Phone;
        }
        if (p.Card == string.Empty)
        {

            input_Card.text = "0000000000000000";
            Card.text = "0000000000000000";
            PI.Save(input_Card.text, 3);
        }
        else
        {
            input_Card.text = p.Card;
            Card.text = p.Card;
        }

        // An image already on screen is kept; only a missing texture triggers a reload from disk,
        // and a missing file leaves it empty.
        if(Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture == null)
        {
            StartCoroutine(LoadTexureFromFile(Application.persistentDataPath + "/Logo.png", 0));
        }

        if (Key.GetComponent<RawImage>().texture == null)
        {
            StartCoroutine(LoadTexureFromFile(Application.persistentDataPath + "/Key.png", 1));
        }
    }

    /// <summary>
    /// id 0 targets the logo and id 1 the Key image. The picker is limited to image MIME types, and
    /// a cancelled pick arrives as a null path and is ignored.
    /// </summary>
    public void OpenGallery(int id)
    {
        string[] filter = new string[] { "image/*" };

        NativeFilePicker.PickFile((path) =>
        {
            if (path == null)
            {
                Debug.Log("Path is null !!!");
                return;
            }
            else
            {
                GetImage(path, id);
            }
        }, filter);

    }

    /// <summary>
    /// Copies the picked file's bytes into the app's own Logo.png or Key.png, so the image no
    /// longer depends on the picked file. Any other id reads the file but saves nothing, and errors
    /// are rethrown unchanged.
    /// </summary>
    private void GetImage(string path, int id)
    {
        try
        {

            byte[] fileData = File.ReadAllBytes(path);

            if (id == 0)
            {
                SaveTextureToFile(fileData, Application.persistentDataPath + "/Logo.png", id);
            }
            if (id == 1)
            {
                SaveTextureToFile(fileData, Application.persistentDataPath + "/Key.png", id);
            }
        }
        catch (System.Exception)
        {

            throw;
        }

    }

    #region Save&Load
    /// <summary>
    /// The write happens before the coroutine starts, because that coroutine reads the image back
    /// from the same path.
    /// </summary>
    void SaveTextureToFile(byte[] bytes, string filename, int id)
    {
        File.WriteAllBytes(filename, bytes);
        StartCoroutine(LoadTexureFromFile(filename, id));
    }



    /// <summary>
    /// After a 0.3 second delay, decodes the file into a new texture and puts it on the logo or Key
    /// RawImage; a missing file ends the coroutine without changes.
    /// </summary>
    IEnumerator LoadTexureFromFile(string filename, int id)
    {
        if (File.Exists(filename))
        {
            yield return new WaitForSeconds(0.3f);
            try
            {
                byte[] fileData = File.ReadAllBytes(filename);
                // LoadImage replaces the initial 1×1 size with the decoded image's dimensions.
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(fileData);

                if (id == 0)
                {
                    Logo.SetActive(true);
                    // The previous texture is destroyed before it is replaced, so repeated picks
                    // don't keep old textures in memory.
                    Destroy(Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture);
                    Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture = tex;
                }
                if (id == 1)
                {
                    Key.SetActive(true);
                    Destroy(Key.GetComponent<RawImage>().texture);
                    Key.GetComponent<RawImage>().texture = tex;
                }

            }
            catch (System.Exception)
            {

                throw;
            }
        }
    }
    #endregion



    /// <summary>
    /// Undoes a pick: frees the texture, hides the image and deletes its file; deleting a file that
    /// isn't there does not throw.
    /// </summary>
    public void RemoveImage(int id)
    {
        if (id == 0)
        {
            Destroy(Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture);
            Logo.transform.Find("LogoMask").Find("Logo").GetComponent<RawImage>().texture = null;
            Logo.SetActive(false);
            File.Delete(Application.persistentDataPath + "/Logo.png");
        } 
        if (id == 1)
        {
            Destroy(Key.GetComponent<RawImage>().texture);
            Key.GetComponent<RawImage>().texture = null;
            Key.SetActive(false);
            File.Delete(Application.persistentDataPath + "/Key.png");
        }
    }
    #endregion


}
