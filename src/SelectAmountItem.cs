/*
 * Works as a single-choice selector for the amount unit. Each button shows only its own marker
 * image and stores a unit suffix with a leading space. The empty choice is selected at start.
 */
using UnityEngine;

public class SelectAmountItem : MonoBehaviour
{
    /// <summary>
    /// Indexes 0 to 5 must exist, one per button in the order below.
    /// </summary>
    public GameObject[] images;
    string AmountKey;
    void Start()
    {
        Null_Btn();
    }
    void Reset_items()
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].SetActive(false);
        }
    }
    public void Null_Btn()
    {
        Reset_items();
        images[0].SetActive(true);
        // The empty unit adds nothing after the amount.
        AmountKey = "";
    }
    public void X_Btn()
    {
        Reset_items();
        images[1].SetActive(true);
        AmountKey = " x";
    }
    public void G_Btn()
    {
        Reset_items();
        images[2].SetActive(true);
        AmountKey = " g";
    }
    public void Kg_Btn()
    {
        Reset_items();
        images[3].SetActive(true);
        AmountKey = " kg";
    }
    public void M_Btn()
    {
        Reset_items();
        images[4].SetActive(true);
        AmountKey = " m";
    }
    public void T_Btn()
    {
        Reset_items();
        images[5].SetActive(true);
        AmountKey = " T";
    }
    public string GetAmountSelected()
    {
        // Returns the suffix with its leading space, e.g. " kg", ready to append to an amount.
        return AmountKey;
    }

}
