/*
 * Shows a single message box that persists across scenes. The first instance survives scene loads,
 * and any later instance destroys itself. Show, Error and Show2 differ only in colours: color[0],
 * color[1], and color[2] with color[3] for the text, so color needs at least four entries. Each
 * one hides the box two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RTLTMPro;

public class MessageBox : MonoBehaviour
{
    public GameObject Message_Box;
    public RTLTextMeshPro Message;
    public Color[] color;
    public static MessageBox Instance;
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Show(string MessageText)
    {
        Message_Box.SetActive(true);
        Message_Box.GetComponent<Image>().color = color[0];
        Message.color = Color.white;
        Message.text = MessageText;
        // Stopping the earlier timer first means a new message gets its full two seconds instead
        // of being hidden by an older timer.
        StopAllCoroutines();
        StartCoroutine(WaitForHide());
    }

    public void Error(string MessageText)
    {
        Message_Box.SetActive(true);
        Message_Box.GetComponent<Image>().color = color[1];
        Message.color = Color.white;
        Message.text = MessageText;
        StopAllCoroutines();
        StartCoroutine(WaitForHide());
    }

    public void Show2(string MessageText)
    {
        Message_Box.SetActive(true);
        Message_Box.GetComponent<Image>().color = color[2];
        Message.color = color[3];
        Message.text = MessageText;
        StopAllCoroutines();
        StartCoroutine(WaitForHide());
    }

    IEnumerator WaitForHide()
    {
        yield return new WaitForSeconds(2);
        Hide();
    }

    public void Hide()
    {
        Message_Box.SetActive(false);
        Message.text = string.Empty;
    }
}
