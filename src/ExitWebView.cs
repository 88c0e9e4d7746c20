using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitWebView : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Escape, which Unity also raises for the Android back button, returns to the Main scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Main");
        }
    }
}
