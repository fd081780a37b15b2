/*
 * Drives the pause menu. Resuming reloads the game scene, which rebuilds the saved board, while
 * restarting clears the saved game first so a new board is generated.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public GameObject background;

    // Use this for initialization
    void Start()
    {
        AdManager.AdsFullScreen_Show(80);
        background.GetComponent<ChangeBackGround>().setBackground();
    }
    public void Resume()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game Scene");
    }
    public void Restart()
    {
        // Must clear before loading, because Gmanager.Start reads the saved cells as soon as the
        // scene starts.
        Gmanager.ClearData();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game Scene");
    }
    public void Setting()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Setting");
    }
    public void LogoClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
    public void GoHome()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }
    // Update is called once per frame
    void Update()
    {
        // Escape acts like Resume.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game Scene");
        }
    }
}
