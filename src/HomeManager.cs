/*
 * Sets up the home menu scene by restoring the mute setting, frame rate and background. Its
 * buttons lead to other scenes, and a first-time player is sent to the tutorial once.
 */
using UnityEngine;

public class HomeManager : MonoBehaviour {
    public GameObject background;
    void Awake()
    {
        // Normalises the stored audio flag: 1 turns sound on, and any other value is rewritten as
        // 0 and mutes the listener.
        if (PlayerPrefs.GetInt("audio", 1) == 1)
        {
             PlayerPrefs.SetInt("audio", 1);
            AudioListener.volume = 1f;
        }
        else
        {
            PlayerPrefs.SetInt("audio", 0);
            AudioListener.volume = 0f;
        }
        AdManager.BannerAds_Show();
        Application.targetFrameRate = 60;
        background.GetComponent<ChangeBackGround>().setBackground();
    }
    public void PlayGame()
    {
        // The firsttime flag is set before loading, so only the first press goes to the tutorial.
        if (PlayerPrefs.GetInt("firsttime", 0) == 0)
        {
            PlayerPrefs.SetInt("firsttime", 1);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Help");
        }
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game Scene");
    }
    public void LeaderBoardClick()
    {
        Social.ShowLeaderboardUI();
    }
    public void Help()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Help");
    }
    public void Setting()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Setting");
    }
	// Update is called once per frame
	void Update () {
        // Escape on the home screen quits the application.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.Application.Quit();
        }
    }
}
