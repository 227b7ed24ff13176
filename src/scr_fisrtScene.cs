/*
 * Shows the splash screen, starts the menu music, marks the session as a first run and loads scene
 * 1 two seconds later.
 */
using UnityEngine;

public class scr_fisrtScene : MonoBehaviour {
    public GameObject go_logo;
    public GameObject go_jalvetor;
    public AudioClip bacl_menu;
	// Use this for initialization
	void Start () {
        this.useGUILayout = false;
        Application.targetFrameRate = 60;
        Invoke("StartGame", 2);
        AudioManager.Init();
        
        AudioManager.PlayMusic(bacl_menu);
        MatchManager.IsFirstRun = true;
	
	}
    void ChangeToJalvetor()
    {
        go_logo.SetActive(false);
        go_jalvetor.SetActive(true);
        // Swapping to the second splash object queues its own two-second delay before scene 1
        // loads.
        Invoke("StartGame", 2);
    }
    void StartGame()
    {
        Application.LoadLevel(1);
    }
}
