/*
 * Cycles the Image on this object through ten background sprites and stores the choice in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChangeBackGround : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        setBackground();
    }
    public void changeBackground()
    {

        int background = PlayerPrefs.GetInt("background", 0);
        // Wraps 9 back to 0.
        background = (background + 1) % 10;
        PlayerPrefs.SetInt("background", background);
        setBackground();
    }
    public void setBackground()
    {
        int background = PlayerPrefs.GetInt("background", 0);
        // Stored index 0–9 maps to resources named 1–10.
        this.GetComponent<Image>().sprite = Resources.Load<Sprite>("background/" + (background + 1));
    }
}
