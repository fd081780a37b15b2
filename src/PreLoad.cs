using UnityEngine;
using UnityEngine.SceneManagement;
public class PreLoad : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Moves straight on to the Home scene when this scene starts.
        SceneManager.LoadScene("Home");
    }
}
