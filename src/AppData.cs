/*
 * Asset holding the app's version string and three strings grouped under a Playerprefs header.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AppData", fileName = "AppData")]
public class AppData : ScriptableObject
{
    public string Version;
    [Header("Playerprefs")]
    public string P_CUSTOMER_NAME;
    public string P_CUSTOMER_ADDRESS;
    public string P_CUSTOMER_PHONE;
}
