/*
 * Runs the touch-driven menus (main, options, help, in-game pause and game over) from one state
 * value, menu_estado, which decides which button names a tap can act on. Each touch release is
 * raycast, and the collider's name is matched inside the branch for the current state; that branch
 * swaps which panel GameObjects are active and moves the state on. GameStart hands control to
 * gameplay by enabling the character, resetting the timer and starting the spawner, and
 * Change_GameOver brings it back. Leaving a run clears the obstacle pools and despawns pickups so
 * the next run starts empty, while static MatchManager flags track pause, first run and whether
 * the banner is cached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scr_Menu : MonoBehaviour {

	/// <summary>
	/// HELPPOP is the first-run help popup shown before the very first game; OPTIONS is the
	/// settings panel.
	/// </summary>
	enum MENU : byte
	{
		MAINMENU,
		OPTIONS,
		HELP,
		GAME,
		GAMEOVER,
        HELPPOP
	}

	/// <summary>
	/// Starts as MAINMENU because that is the enum's first member (value 0) and fields default to
	/// zero.
	/// </summary>
	MENU menu_estado;

	[Header("MENU")]
	public GameObject go_menu_main;
	public GameObject go_menu_options,go_menu_gameOver,go_botonesJuego,go_back,go_help,go_HelpPop;

	[Header("Otros")]
	public SpriteRenderer sr_fx;
	public SpriteRenderer sr_music;
	public Sprite spr_fx_on,spr_fx_off,spr_music_on,spr_music_off;

	[Header("GameOver")]
	public TextMesh texto_Best;
	public TextMesh texto_score;
	public SpriteRenderer sr_twitter,sr_facebook;
	public GameObject go_backweb;
	
	/// <summary>
	/// Reused by both the touch-down and touch-up raycasts, so only the latest result is kept.
	/// </summary>
	RaycastHit2D hit;

	[Header("Sonidos")]
	public AudioClip snd_buttonOk,snd_Score;

	public scr_Character personaje;

    private void Awake()
    {
        // Awake runs before Start, so the audio settings are loaded before Start reads IsEnable_fx
        // and IsEnableMusic.
        AudioManager.Init();
        texto_Best.GetComponent<Renderer>().sortingLayerID = 4;
        texto_score.GetComponent<Renderer>().sortingLayerID = 4;
    }

    // Use this for initialization
    void Start () 
	{
        // Rev_FullShowed is a static flag, so the full-screen ad is cached and shown at most once
        // while it stays set, even if this scene loads again.
        if (!MatchManager.Rev_FullShowed)
        {
            RevMobManager.Full_Cache();
            RevMobManager.Full_Show();
            MatchManager.Rev_FullShowed = true;
        }
        // Only the off sprites are assigned here; when a setting is enabled the renderer keeps
        // whatever sprite it already has.
        if (AudioManager.IsEnable_fx() == false)
        {
			sr_fx.sprite = spr_fx_off;
		}
		if (AudioManager.IsEnableMusic() == false)
        {
			sr_music.sprite = spr_music_off;
		}

        go_help.GetComponent<Renderer>().sortingLayerID = 4;
        go_help.GetComponent<Renderer>().sortingOrder = 10;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Presses are split into down and up: down only plays the press effect, and every action
		// happens on release.
		if (InputMobileManager.IsTouching())
        {
			if (InputMobileManager.GetTouchDown(0))
            {
				// Both raycasts use the same arguments, so a button reacts on release only if the
				// finger is still over a collider the raycast can hit.
				InputMobileManager.Raycast2D(out hit, 32, 0f);
				if (hit)
                {
					ButtonsEffects.Effect_Down_Inc(hit.transform);
				}
			}
			else if (InputMobileManager.GetTouchUp(0))
			{
				InputMobileManager.Raycast2D(out hit, 32, 0f);
				// Called whether or not the release hit anything, so a pressed button is restored
				// even when the finger slides off it.
				ButtonsEffects.Effect_Up_Inc();

				if (hit)
                {
					switch (menu_estado)
                    {
						case MENU.MAINMENU:
							if (hit.collider.name == "Button_Run")
							{
								AudioManager.Play (snd_buttonOk);
                                RevMobManager.Full_Release();
                            // Rev_BanIsCached makes sure the banner is cached only once;
                            // scene-changing buttons release it and clear the flag so the next Run
                            // caches it again.
                            if (MatchManager.Rev_BanIsCached == false)
                            {
                                // Centres a banner half the screen wide and a fifth of it tall:
                                // for 1080x1920 the rect is x=540-270=270, width 540, height 384.
                                RevMobManager.Banner_Cache(new Rect(Screen.width / 2 - Screen.width * 0.25f, 0, Screen.width * 0.5f, Screen.height * 0.2f), RevMob.Position.BOTTOM);
                                MatchManager.Rev_BanIsCached = true;
                            }

                                // On the first run the help popup is shown instead of starting,
                                // and IsFirstRun is cleared so later runs start directly.
                                if (MatchManager.IsFirstRun == false)
								    GameStart();
								else
								{
									go_menu_main.SetActive (false);
									go_back.SetActive (false);
									MatchManager.IsFirstRun = false;

									go_HelpPop.SetActive (true);
									menu_estado = MENU.HELPPOP;

								}

							}
							else if(hit.collider.name == "Button_Help")
							{
								AudioManager.Play (snd_buttonOk);
								menu_estado = MENU.HELP;
								go_menu_main.SetActive (false);
								go_help.SetActive (true);
								// The help panel sits on sorting layer 4 at order 10, so the back
								// button is raised to order 11 on the same layer to stay drawn
								// above it; the HELP branch's back handler puts both back to 0.
								go_back.GetComponent<SpriteRenderer> ().sortingOrder = 11;
								go_back.GetComponent<SpriteRenderer> ().sortingLayerID = 4;
							}
							else if(hit.collider.name == "Button_Settings")
							{
								AudioManager.Play (snd_buttonOk);
								menu_estado = MENU.OPTIONS;
								go_menu_main.SetActive (false);
								go_menu_options.SetActive (true);
							}
							else if(hit.collider.name == "Button_Store")
							{
								AudioManager.Play (snd_buttonOk);
                            // Pooled objects are cleared before LoadScene, and the full-screen ad
                            // and banner are released, so nothing from this scene carries into the
                            // next one.
                            PoolManager.Instance.ClearAll();
                            RevMobManager.Full_Release();
                            if (MatchManager.Rev_BanIsCached)
                            {
                                RevMobManager.Banner_Hide();
                                RevMobManager.Banner_Release();
                                MatchManager.Rev_BanIsCached = false;
                            }
                            SceneManager.LoadScene(3);
							}
							else if(hit.collider.name == "Button_Back")
							{
								AudioManager.Play (snd_buttonOk);
                            RevMobManager.Full_Release();
                            if (MatchManager.Rev_BanIsCached)
                            {
                                RevMobManager.Banner_Hide();
                                RevMobManager.Banner_Release();
                                MatchManager.Rev_BanIsCached = false;
                            }
                            Application.Quit();
							}
							break;
						
						case MENU.OPTIONS:
							if (hit.collider.name == "Button_AudioOn")
							{
								if (AudioManager.IsEnable_fx())
								{
									sr_fx.sprite = spr_fx_off;
									AudioManager.SetEnable_fx (false);
								}
								else
								{
									sr_fx.sprite = spr_fx_on;
									AudioManager.SetEnable_fx (true);
								}
								AudioManager.Play (snd_buttonOk);
							}
							else if(hit.collider.name == "Button_MusicOn")
							{
								AudioManager.Play (snd_buttonOk);

								if (AudioManager.IsEnableMusic ())
								{
									sr_music.sprite = spr_music_off;
									AudioManager.SetEnable_music (false);
								}
								else
								{
									sr_music.sprite = spr_music_on;
									AudioManager.SetEnable_music (true);
								}
							}
							else if(hit.collider.name == "Button_Share")
							{
								AudioManager.Play (snd_buttonOk);
                            PoolManager.Instance.ClearAll();
                            RevMobManager.Full_Release();
                            if (MatchManager.Rev_BanIsCached)
                            {
                                RevMobManager.Banner_Hide();
                                RevMobManager.Banner_Release();
                                MatchManager.Rev_BanIsCached = false;
                            }
                            SceneManager.LoadScene(2);

							}
							else if(hit.collider.name == "Button_Back")
							{
								AudioManager.Play (snd_buttonOk);
								menu_estado = MENU.MAINMENU;
								go_menu_options.SetActive (false);
								go_menu_main.SetActive (true);
							}

							break;
				
						// The pause button toggles: IsPause chooses between resuming the dog's run
						// and stopping its loop sound, and the back button is shown only while
						// paused.
						case MENU.GAME:
							if (hit)
							{
								if(hit.collider.name == "Button_Pause")
								{
									AudioManager.Play (snd_buttonOk);

									if (MatchManager.IsPause)
									{
										scr_Character.Instance.PlayDogRun ();
										go_back.SetActive (false);
										MatchManager.DesPause ();
										MatchManager.IsPause = false;
									}	
									else
									{
										scr_Character.Instance.StopDogLoopSound ();
										go_back.SetActive (true);
										MatchManager.Pause ();
										MatchManager.IsPause = true;

									}
								}
							
								else if(hit.collider.name == "Button_Back")
								{

                                // Unpausing comes first so a run left from pause does not leave
                                // the game paused in the menu. The steps below undo a run: the
                                // five obstacle pools are emptied, pickups despawned, the
                                // background re-enabled and InGame cleared.
                                MatchManager.DesPause ();
                                MatchManager.IsPause = false;
                                menu_estado = MENU.MAINMENU;
                                go_menu_main.SetActive(true);
                                PoolManager.Instance.Clear(LISTAPOOL.CROQUETAS);
                                PoolManager.Instance.Clear(LISTAPOOL.MURO);
                                PoolManager.Instance.Clear(LISTAPOOL.OBSTACULO_JUMP);
                                PoolManager.Instance.Clear(LISTAPOOL.OBSTACULO_SLIDE);
                                PoolManager.Instance.Clear(LISTAPOOL.OBSTACULO_JUMPSLIDE);
                                scr_pila.instance.DeSpawn();
                                scr_inmunity.instance.DeSpawn();
                                scr_hitextra.instance.DeSpawn();
                                scr_background.instance.enabled = true;
                                MatchManager.InGame = false;
                                personaje.StopDog ();
                                // The next run starts the SpeedUp timer again.
                                scr_timer.instance.Stop();
                                personaje.Reset_ToRun ();
                                go_botonesJuego.SetActive (false);

							}
						}

							break;

					case MENU.HELP:
						if(hit.collider.name == "Button_Back")
						{
							AudioManager.Play (snd_buttonOk);

							go_menu_main.SetActive (true);
							go_help.SetActive (false);
							go_back.GetComponent<SpriteRenderer> ().sortingOrder = 0;
							// Restores the default sorting set when help was opened, so the back
							// button no longer draws above other panels.
							go_back.GetComponent<SpriteRenderer> ().sortingLayerID = 0;
							menu_estado = MENU.MAINMENU;
						}
						break;
					case MENU.GAMEOVER:

						// Button_BackWeb closes the share web view and brings the banner back if
						// one is cached; it is checked before the IsInweb guard so it still works
						// while the web view is open.
						if (hit.collider.name == "Button_BackWeb")
						{
							AudioManager.Play (snd_buttonOk);
							go_backweb.SetActive (false);
							WebViewObject.DestroyAndRelease ();
							
                                if (MatchManager.Rev_BanIsCached)
                                {
                                    RevMobManager.Banner_Show();
                                }
                        }

						// While the web view is open, all other game-over buttons are ignored.
						if (WebViewObject.IsInweb)
							return;

						if(hit.collider.name == "Button_Back")
						{
							AudioManager.Play (snd_buttonOk);
							AudioManager.PlayMusic ();
                        RevMobManager.Banner_Hide();
                        go_menu_main.SetActive(true);
                            go_menu_gameOver.SetActive(false);
                            menu_estado = MENU.MAINMENU;
                            PoolManager.Instance.Clear(LISTAPOOL.CROQUETAS);
                            PoolManager.Instance.Clear(LISTAPOOL.MURO);
                            PoolManager.Instance.Clear(LISTAPOOL.OBSTACULO_JUMP);
                            PoolManager.Instance.Clear(LISTAPOOL.OBSTACULO_SLIDE);
                            PoolManager.Instance.Clear(LISTAPOOL.OBSTACULO_JUMPSLIDE);
                            scr_pila.instance.DeSpawn();
                            scr_inmunity.instance.DeSpawn();
                            scr_hitextra.instance.DeSpawn();
                            scr_background.instance.enabled = true;
                            MatchManager.InGame = false;
                            personaje.Reset_ToRun ();
                            go_botonesJuego.SetActive (false);

							// The share icons' white colour works as a flag: tapping one greys it
							// so it cannot be opened again, and Back or Run turns both white for
							// the next game over.
							sr_facebook.color = Color.white;
							sr_twitter.color = Color.white;

						}
						else if(hit.collider.name == "Button_Run")
						{
								RevMobManager.Banner_Hide();
								AudioManager.PlayMusic ();
								AudioManager.Play (snd_buttonOk);
								PoolManager.Instance.Clear (LISTAPOOL.CROQUETAS);
								PoolManager.Instance.Clear (LISTAPOOL.MURO);
								PoolManager.Instance.Clear (LISTAPOOL.OBSTACULO_JUMP);
								PoolManager.Instance.Clear (LISTAPOOL.OBSTACULO_SLIDE);
								PoolManager.Instance.Clear (LISTAPOOL.OBSTACULO_JUMPSLIDE);
								scr_pila.instance.DeSpawn ();
								scr_inmunity.instance.DeSpawn ();
								scr_hitextra.instance.DeSpawn ();
								scr_background.instance.enabled = true;

							// Unlike the Back path, this uses Reset rather than Reset_ToRun and
							// goes straight into GameStart, keeping InGame unchanged.
							personaje.Reset ();
							GameStart ();

							sr_facebook.color = Color.white;
							sr_twitter.color = Color.white;
						}
						else if(hit.collider.name == "Socials_logos_twitter")
						{
							// Only a white icon reacts; after one tap it turns gray and further
							// taps do nothing until the colour is reset.
							if (sr_twitter.color == Color.white)
							{
								if (MatchManager.Rev_BanIsCached)
                                {
                                    RevMobManager.Banner_Hide();
                                }
								AudioManager.Play (snd_buttonOk);
								go_backweb.SetActive (true);
								print ("Compartir");
								sr_twitter.color = Color.gray;
							}
						}
						else if(hit.collider.name == "Socials_logos_face")
						{
							if (sr_facebook.color == Color.white)
							{
								if (MatchManager.Rev_BanIsCached)
                            {
                                RevMobManager.Banner_Hide();
                            }
								AudioManager.Play (snd_buttonOk);
								go_backweb.SetActive (true);
								print ("Compartir");
								sr_facebook.color = Color.gray;
							}
						}
						break;
					}
				}
                else
                {
                    // HELPPOP has no case in the switch, so a release on any collider does
                    // nothing; only a release that hits nothing closes the popup and starts the
                    // game.
                    if (menu_estado == MENU.HELPPOP)
                    {
                        go_HelpPop.SetActive(false);
                        GameStart();
                    }
                }

			}

		}

	}

	/// <summary>
	/// Moves to the game-over screen: music stops, the score sound plays, the timer stops and the
	/// game-over panel and back button are shown.
	/// </summary>
	public void Change_GameOver()
    {
        AudioManager.StopMusic();
        AudioManager.Play(snd_Score);
        menu_estado = MENU.GAMEOVER;
        go_back.SetActive(true);
        scr_timer.instance.Stop();
        go_menu_gameOver.SetActive(true);

		// Compares the run's distance with the stored best (0 if none): stored 120 and distance
		// 150 shows "NEW RECORD!!\n150", blanks the score and saves 150; distance 90 shows "Best
		// Record: 120" and "Score: 90".
		float record = PlayerPrefs.GetFloat ("k_bestRecord", 0);
		if (record < scr_timer.instance.GetDistance())
        {
            record = scr_timer.instance.GetDistance();
            texto_Best.text = "NEW RECORD!!\n" + record;
            texto_score.text = string.Empty;
            PlayerPrefs.SetFloat("k_bestRecord", record);
        }
        else
        {
            texto_Best.text = "Best Record: " + record;
            texto_score.text = "Score: " + scr_timer.instance.GetDistance();
        }

		// The run's Croquetas are added to the saved Money total and written to PlayerPrefs each
		// time a game ends.
		MatchManager.Money += MatchManager.Croquetas;
		PlayerPrefs.SetInt (SaveKeys.KEY_money, MatchManager.Money);
        RevMobManager.Banner_Show();
	}

    /// <summary>
    /// Hides both the main and game-over panels and the back button, so it works whether called
    /// from the main menu, the help popup or a retry.
    /// </summary>
    void GameStart()
    {
        go_menu_gameOver.SetActive(false);
        menu_estado = MENU.GAME;
        go_menu_main.SetActive(false);
        go_botonesJuego.SetActive(true);
        go_back.SetActive(false);
        personaje.enabled = true;
        scr_timer.instance.Reset();
        scr_Spawner.instance.StartGame();
    }
}
