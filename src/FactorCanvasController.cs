/*
 * Closes the invoice scene's pop-up panels with the Escape (Android back) key. Each panel is
 * tested on its own every frame, so one press closes every panel that is active at that moment.
 */
using UnityEngine;

public class FactorCanvasController : MonoBehaviour
{
    public GameObject Canvas_CreateRow;
    public GameObject Canvas_Afzode;
    public GameObject Canvas_Off;
    public GameObject Canvas_Date;
    public GameObject Canvas_Share;
    public GameObject Canvas_Question;

    void Update()
    {
        // The row panel goes through CreateRow.Close_CanvasCreateRow rather than SetActive(false),
        // so any closing work that method does still runs.
        if (Canvas_CreateRow.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                FindObjectOfType<CreateRow>().Close_CanvasCreateRow();
            }
        }
        // The remaining panels need no extra cleanup and are simply deactivated.
        if (Canvas_Afzode.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_Afzode.SetActive(false);
            }
        }
        if (Canvas_Off.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_Off.SetActive(false);
            }
        }
        if (Canvas_Date.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_Date.SetActive(false);
            }
        }
        if (Canvas_Share.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_Share.SetActive(false);
            }
        }
        if (Canvas_Question.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas_Question.SetActive(false);
            }
        }
    }
}
