/*
 * Holds the company profile and keeps it in PlayerPrefs under the COMPANY_NAME, COMPANY_ADDRESS,
 * COMPANY_PHONE and COMPANY_CARD keys. Save updates one field chosen by number, then rewrites all
 * four keys. LoadProfileInfo refills the same Profile_Data instance from those keys and returns
 * it, so callers share that object.
 */
using UnityEngine;

public class ProfileInfo : MonoBehaviour
{
    public Profile Profile_Data;

    /// <summary>
    /// id 0 to 3 selects Name, Address, Phone or Card; any other id changes nothing but still
    /// writes all four keys.
    /// </summary>
    public void Save(string str,int id)
    {
        switch (id)
        {
            case 0:
                Profile_Data.Name = str;
                break;
            case 1:
                Profile_Data.Address = str;
                break;
            case 2:
                Profile_Data.Phone = str;
                break;
            case 3:
                Profile_Data.Card = str;
                break;
            default:
                break;
        }

        SaveProfileInfo();
    }

    public void SaveProfileInfo()
    {
        PlayerPrefs.SetString("COMPANY_NAME", Profile_Data.Name);
        PlayerPrefs.SetString("COMPANY_ADDRESS", Profile_Data.Address);
        PlayerPrefs.SetString("COMPANY_PHONE", Profile_Data.Phone);
        PlayerPrefs.SetString("COMPANY_CARD", Profile_Data.Card);
    }

    public Profile LoadProfileInfo()
    {
        // A key that was never written reads back as an empty string, which
        // SettingController.OpenSetting replaces with placeholders.
        Profile_Data.Name = PlayerPrefs.GetString("COMPANY_NAME");
        Profile_Data.Address = PlayerPrefs.GetString("COMPANY_ADDRESS");
        Profile_Data.Phone = PlayerPrefs.GetString("COMPANY_PHONE");
        Profile_Data.Card = PlayerPrefs.GetString("COMPANY_CARD");

        return Profile_Data;
    }
}

[System.Serializable]
public class Profile
{
    public string Name;
    public string Address;
    public string Phone;
    public string Card;
}
