/*
 * Applies the player's saved equipment and currency when the loader scene wakes, then moves on to
 * the next scene. Awake reads equipped indices from PlayerPrefs and turns each into an asset from
 * the inspector arrays. It writes both the index and the asset into static MatchManager fields,
 * which later scenes can read. Scene 2 is loaded only after every field is set.
 */
using UnityEngine;

public class scr_LoaderScene : MonoBehaviour {
    public Texture2D[] Atlas_back;
    public Texture2D[] Atlas_hats;
    public Sprite[] Sprite_medals;
    [Space(10)]
    public GameObject[] Prefab_Lasers;
    public RuntimeAnimatorController[] AnimatorControllers;
    
	// Use this for initialization
	void Awake () {
        AudioManager.Init();


        // A missing back key defaults to 24, which takes the else branch and leaves no back atlas,
        // so 24 means "nothing equipped".
        int i = PlayerPrefs.GetInt(SaveKeys.KEY_back_equip, 24);
        MatchManager.Dog_back = i;
        if (i < 24)
        {
            MatchManager.Dog_Atlas_Back = Atlas_back[i];
        }
        else
        {
            MatchManager.Dog_Atlas_Back = null;
        }
        i = PlayerPrefs.GetInt(SaveKeys.KEY_hat_equip, 0);
        MatchManager.Dog_hat = i;
        // Hats and medals use 10 as the cut-off: a saved 10 or higher stores the index but sets
        // the asset to null.
        if (i < 10)
        {
            MatchManager.Dog_Atlas_Hat = Atlas_hats[i];
        }
        else
        {
            MatchManager.Dog_Atlas_Hat = null;
        }
        i = PlayerPrefs.GetInt(SaveKeys.KEY_medal_equip, 0);
        MatchManager.Dog_medal = i;
        if (i < 10)
        {
            MatchManager.Dog_Atlas_Amulet = Sprite_medals[i];
        }
        else
        {
            MatchManager.Dog_Atlas_Amulet = null;
        }
        i = PlayerPrefs.GetInt(SaveKeys.KEY_laser_equip, 0);
        // The laser index is not checked here, so the saved value must fall within Prefab_Lasers.
        MatchManager.Dog_Prefab_laser = Prefab_Lasers[i];
        MatchManager.Laser_use = PlayerPrefs.GetInt(SaveKeys.KEY_lasermunicion);
        MatchManager.Money = PlayerPrefs.GetInt(SaveKeys.KEY_money);
        i = PlayerPrefs.GetInt(SaveKeys.KEY_animatorcontroller,0);
        // The saved controller value is one-based and 0 means none. A saved 3 stores 3 as the ID
        // and picks AnimatorControllers[2]. For 0, both MatchManager fields keep whatever they
        // already held.
        if (i > 0)
        {
            MatchManager.Dog_IDController = i;
            i--;
            MatchManager.Dog_Controller = AnimatorControllers[i];
        }
      
       
        // This is the last step, so every MatchManager field above is set before the next scene
        // starts.
        Application.LoadLevel(2);
	
	}

}
