using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{

    public void ChangeScene(string nextScene)
    {
        // Resets time scale so a scene loaded from a paused menu runs.
        Time.timeScale = 1;
        SceneManager.LoadScene(nextScene);
    }
}
