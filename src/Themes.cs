/*
 * Stores the chosen theme index in PlayerPrefs under themeId and turns on the matching toggle in
 * t; SelectToggle restores it, falling back to 0 when nothing was stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Themes : MonoBehaviour
{
    public Toggle[] t;

    public void SetId(int id)
    {
        PlayerPrefs.SetInt("themeId", id);
    }

    public void ClickOnTheme(int id)
    {
        t[id].isOn = true;
        PlayerPrefs.SetInt("themeId", id);
    }

    public void SelectToggle()
    {
        int id = PlayerPrefs.GetInt("themeId");
        t[id].isOn = true;
    }
}
