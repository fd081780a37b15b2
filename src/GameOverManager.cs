/*
 * Runs the game-over screen. On start it reports the saved score to the social leaderboard, shows
 * the score, clears game data, restores the chosen background and may show an interstitial. Button
 * clicks and the Escape key then load other scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameOverManager : MonoBehaviour
{
    public GameObject background;
    public Text txtScore;
    // Start is called before the first frame update
    void Start()
    {
        reportScore();
        txtScore.text = PlayerPrefs.GetInt("score", 0) + "";
        Gmanager.ClearData();
        background.GetComponent<ChangeBackGround>().setBackground();
        // Shows an interstitial on roughly 80% of game overs if one is loaded.
        AdManager.AdsFullScreen_Show(80);
    }
    void reportScore()
    {
        Social.ReportScore(PlayerPrefs.GetInt("score", 0), "leaderboard_2248", success => { });
    }
    public void PlayClick()
    {
        SceneManager.LoadScene("Game Scene");
    }
    public void RateClick()
    {
        Application.OpenURL("market://details?id=wellavio.game2248Puzzle");
    }
    public void HomeClick()
    {
        SceneManager.LoadScene("Home");
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Home");
        }
    }
}
