/*
 * Waits three seconds after the scene starts, then loads build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scr_NextLevel : MonoBehaviour {

    private void Start()
    {
        Invoke("NextLevel", 3f);
    }

    void NextLevel()
    {
        SceneManager.LoadScene(2);
    }
}
