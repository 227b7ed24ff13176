/*
 * Drives the player character in a three-lane runner. Update reads taps on the on-screen buttons
 * or vertical swipes, moves a private ESTADO state machine between running, jumping, sliding and
 * attacking, and steps the jump along CurveJump each frame. OnTriggerEnter2D sorts contacts by
 * object name into pickups or obstacles. Obstacles cost hit points through Danio or end the run
 * through Death. Lane, hit points, laser ammo and state are shared with scr_mago, scr_dogSombra
 * and MatchManager, and Invoke timers end slides, laser shots and immunity.
 */
using UnityEngine;

public class scr_Character : MonoBehaviourP2
{
    private static scr_Character instance;
    
    void Awake()
    {
        // Instance returns whichever character ran Awake last.
        instance = this;        
        // ScaleOriginal is captured before any lane scaling, so every later Scale2Carril call
        // starts from the unscaled size instead of compounding.
        ScaleOriginal = transform.localScale;
        AMath.Scale2Carril(transform, MyCarril, ScaleOriginal);
        hijosSprite = gameObject.GetComponentsInChildren<SpriteRenderer>();
        // A controller id above zero swaps in MatchManager's animator controller; otherwise the
        // one set on the prefab stays.
        if(MatchManager.Dog_IDController > 0)
            animator.runtimeAnimatorController = MatchManager.Dog_Controller;
        // White on the attack button doubles as the "laser available" flag that Update checks
        // before firing.
        if (MatchManager.Laser_use > 0)
            sr_but_attack.color = Color.white;

    }

    private static readonly int aid_estado = Animator.StringToHash("Estado");
    private static readonly int aid_Damage = Animator.StringToHash("Damage");
    /// <summary>
    /// A full-path state hash, used with Animator.Play on the laser's own animator rather than as a
    /// parameter.
    /// </summary>
    private static readonly int aid_laser = Animator.StringToHash("Base Layer.BOOM");

    /// <summary>
    /// The animator's Estado integer is set explicitly at each change (0 run, 1 attack, 2 slide, 3
    /// jump, 4 stopped), not taken from these enum values.
    /// </summary>
    private enum ESTADO : byte
    {
        RUNNING,
        JUMPINGUP,
        JUMPINGDOWN,
        ATTACKING,
        SLIDE,
    }

    public static scr_Character Instance { get { return instance; } }

    private ESTADO estado;
    private scr_Menu menu;

    //Inicializar Carriles en el editor
    public Transform[] Carriles;

    public AnimationCurve CurveJump;
    private float TimeJumpCurve;

    /// <summary>
    /// MyCarril indexes Carriles and stays in 0..2, with 1 as the starting middle lane, so Carriles
    /// needs at least three entries. HitPoints starts at 3, which is also the cap for the extra-hit
    /// pickup.
    /// </summary>
    private int MyCarril = 1,
                HitPoints = 3;

    /// <summary>
    /// TiempoRecupera_slide is the slide duration in seconds at the slowest game speed.
    /// </summary>
    private float StartPosY,
                  minDist,
                  TiempoRecupera_slide = 1;
    private bool IsDown, IsInmortal;
    private GameObject go_rayo;
    private Animator anim_rayo;
    private RaycastHit2D hit;
    private Collider2D lastColliderHit;
    private float TimeLastHit;
    public TextMesh txt_croquetas;
    public SpriteRenderer sr_but_attack;
    public SpriteRenderer sr_but_jump;
    public SpriteRenderer sr_but_slide;
    public GameObject Prefab_Teleport;
    private Transform Trans_teleport;
    private ParticleSystem Part_teleport;
    public GameObject Prefab_hit;
    private Transform Trans_hit;
    private ParticleSystem Part_hit1, Part_hit2, Part_hit3;
    private SpriteRenderer[] hijosSprite;
    private Vector3 ScaleOriginal;

    /// <summary>
    /// Seconds a whole jump takes; TimeJumpCurve grows by deltaTime / SpeedJump from 0 to 1.
    /// </summary>
    private float SpeedJump = 1.5f;


    [Header("Sonidos")]
    public AudioClip snd_Laser;
    public AudioClip snd_Croqueta,
        snd_DogHit,
        snd_DogLose,
        snd_DogRun,
        snd_CatHit,
        snd_CatLose,
        snd_CatStart,
        snd_PowerUp,
        snd_puff,
        snd_jump,
        snd_slide;

    void Start()
    {
        menu = GameObject.Find("AllMenu").GetComponent<scr_Menu>();
        // A swipe must cover more than 8% of the screen height to change lane; on a
        // 1920-pixel-tall screen that is 153.6 pixels.
        minDist = Screen.height * 0.08f;

        //Creo el objeto rayo
        go_rayo = Instantiate(MatchManager.Dog_Prefab_laser, MatchManager.Dog_Prefab_laser.transform.position, Quaternion.identity);
        go_rayo.name = "Laser";
        go_rayo.layer = LayerGame.Layer_laser;
        // Parenting keeps the laser moving with the character.
        go_rayo.transform.parent = transform;
        BoxCollider2D boxrayo = go_rayo.AddComponent<BoxCollider2D>();
        boxrayo.isTrigger = true;
        boxrayo.size = new Vector2(11.7f, 0.6f);
        boxrayo.offset = new Vector2(5, 0);
        // The kinematic Rigidbody2D lets the laser's trigger collider report contacts without
        // physics moving it.
        Rigidbody2D rgbdrayo = go_rayo.AddComponent<Rigidbody2D>();
        rgbdrayo.isKinematic = true;
        anim_rayo = go_rayo.GetComponent<Animator>();
        go_rayo.AddComponent<scr_laser>();

        //VFX
        Trans_teleport = Instantiate(Prefab_Teleport, Vector3.zero, Quaternion.identity).transform;
        // The particle systems are created once and stopped; later code moves them into place and
        // calls Play.
        Part_teleport = Trans_teleport.GetComponent<ParticleSystem>();
        Part_teleport.Stop();
        Trans_hit = Instantiate(Prefab_hit, Vector3.zero, Quaternion.identity).transform;
        Part_hit1 = Trans_hit.GetChild(0).GetComponent<ParticleSystem>();
        // All three hit particle systems draw on the Ord_Carril3 sorting layer, whatever lane the
        // character is in.
        Part_hit1.GetComponent<Renderer>().sortingLayerID = LayerGame.Ord_Carril3;
        Part_hit1.Stop();
        Part_hit2 = Trans_hit.GetChild(1).GetComponent<ParticleSystem>();
        Part_hit2.GetComponent<Renderer>().sortingLayerID = LayerGame.Ord_Carril3;
        Part_hit2.Stop();
        Part_hit3 = Trans_hit.GetChild(2).GetComponent<ParticleSystem>();
        Part_hit3.GetComponent<Renderer>().sortingLayerID = LayerGame.Ord_Carril3;
        Part_hit3.Stop();
    }

    private void OnEnable()
    {

        // Controller id 3 gets a one-shot start sound. Every other id gets the looping run sound,
        // which StopDogLoopSound and Death later stop.
        if (MatchManager.Dog_IDController == 3) //Gato
            AudioManager.Play(snd_CatStart);
        else
            AudioManager.PlaySound_Loop(snd_DogRun);
    }

    void Update()
    {

        //INPUT
        if (InputMobileManager.IsTouching())
        {
            if (InputMobileManager.GetTouchDown(0))
            {
                InputMobileManager.Raycast2D(out hit, 32, 0);
                // A touch that hits a collider while running is only checked against the buttons,
                // and a hit on any other collider does nothing and starts no swipe. A touch that
                // hits nothing, or any touch while jumping, sliding or attacking, starts a swipe
                // instead.
                if (hit && estado == ESTADO.RUNNING)
                {
                    if (hit.collider.name == "btn_attack" && sr_but_attack.color == Color.white)
                    {                        
                        AudioManager.Play(snd_Laser);
                        estado = ESTADO.ATTACKING;
                        animator.SetInteger(aid_estado, 1);
                        // Ammo is spent at the press, while the beam itself appears 0.14 s later
                        // through Activate_ray.
                        MatchManager.Laser_use--;
                        if (MatchManager.Laser_use == 0)
                            sr_but_attack.color = new Color32(90, 90, 90, 255);

                        Invoke("Activate_ray", 0.14f);
                    }
                    else if (hit.collider.name == "btn_jump")
                    {
                        AudioManager.Play(snd_jump);
                        estado = ESTADO.JUMPINGUP;
                        animator.SetInteger(aid_estado, 3);
                        sr_but_jump.color = new Color32(90, 90, 90, 255);
                        TimeJumpCurve = 0;
                        // Faster games shorten the jump: SpeedGame 5 gives 1.5 s and 10 gives 0.75
                        // s. Mathf.Lerp clamps, so speeds outside that range keep the end value.
                        SpeedJump = Mathf.Lerp(1.5f, 0.75f, ((MatchManager.SpeedGame - 5) / 5));

                    }
                    else if (hit.collider.name == "btn_slide")
                    {
                        AudioManager.Play(snd_slide);
                        estado = ESTADO.SLIDE;
                        animator.SetInteger(aid_estado, 2);
                        sr_but_slide.color = new Color32(90, 90, 90, 255);
                        // The slide lasts from TiempoRecupera_slide (1 s at speed 5) down to 0.5 s
                        // at speed 10, after which Change_to_Running ends it.
                        Invoke("Change_to_Running", Mathf.Lerp(TiempoRecupera_slide, 0.5f, ((MatchManager.SpeedGame - 5) / 5)));
                    }
                }
                else
                {
                    StartPosY = InputMobileManager.GetPosition(0).y;
                    IsDown = true;
                }
            }
            else if (InputMobileManager.GetTouchUp(0))
            {
                // IsDown is set only by a touch that started a swipe, so lifting a finger after
                // pressing a button does not also change lane.
                if (IsDown)
                {
                    float distY = AMath.Distance(StartPosY, InputMobileManager.GetPosition(0).y);
                    if (distY > minDist)
                    {
                        int dirY = AMath.DirY(InputMobileManager.GetPosition(0).y, StartPosY);
                        // The sign that AMath.DirY gives for the lift and start positions picks
                        // the lane direction.
                        UpdateYPos(dirY > 0);
                    }
                }
                IsDown = false;
            }
        }

        switch (estado)
        {
            case ESTADO.JUMPINGUP:

                // Each frame moves the character by 3.75 × deltaTime × the curve value at the
                // current jump time, upward in this half and downward in the next.
                float JumpY = 3.75f * Time.deltaTime * CurveJump.Evaluate(TimeJumpCurve);
                TimeJumpCurve += Time.deltaTime / SpeedJump;
                scr_dogSombra.Instance.ScaleByJump(TimeJumpCurve);
                transform.position = new Vector3(this.transform.position.x, this.transform.position.y + JumpY, 0);

                // The state flips to falling at the halfway point of the jump time.
                if (TimeJumpCurve >= 0.5f)
                {
                    estado = ESTADO.JUMPINGDOWN;
                }

                break;
            case ESTADO.JUMPINGDOWN:

                JumpY = 3.75f * Time.deltaTime * CurveJump.Evaluate(TimeJumpCurve);
                TimeJumpCurve += Time.deltaTime / SpeedJump;
                scr_dogSombra.Instance.ScaleByJump(TimeJumpCurve);
                transform.position = new Vector3(this.transform.position.x, this.transform.position.y - JumpY, 0);

                if (TimeJumpCurve >= 1)
                {
                    estado = ESTADO.RUNNING;
                    animator.SetInteger(aid_estado, 0);
                    // Landing snaps to the lane's Y, discarding the drift left by summing uneven
                    // frame steps.
                    transform.position = new Vector3(this.transform.position.x, Carriles[MyCarril].position.y, 0);
                    sr_but_jump.color = Color.white;
                    // Zero goes through the shadow's 1 - t branch, restoring it to full size.
                    scr_dogSombra.Instance.ScaleByJump(0);
                }

                break;
        }
    }

    /// <summary>
    /// Returns the character to the middle lane, running, with 3 hit points, a zero croquetas text
    /// and lane-1 sorting and GameObject layers, and moves scr_mago and the shadow there too.
    /// </summary>
    public void Reset_ToRun()
    {
        AudioManager.SetMusicPitch(1);
        AudioManager.StopAllSounds_Loop();
        txt_croquetas.text = "0";
        // The next run from the menu starts without Reset, so the hit points are restored here.
        HitPoints = 3;
        MyCarril = 1;
        AMath.Scale2Carril(transform, MyCarril, ScaleOriginal);
        transform.position = new Vector3(this.transform.position.x, Carriles[MyCarril].position.y, 0);
        animator.ResetTrigger(aid_Damage);
        animator.SetInteger(aid_estado, 0);
        estado = ESTADO.RUNNING;

        scr_mago.instance.UpdateCarrilForced(MyCarril);
        scr_dogSombra.Instance.ActualizarPosicion(MyCarril);
        for (int i = 0; i < hijosSprite.Length; i++)
            hijosSprite[i].sortingLayerID = LayerGame.Ord_Carril2;
        gameObject.layer = LayerGame.Layer_Dog2;
    }

    /// <summary>
    /// Restores the speed-dependent timings, hit points and button colors and snaps to the current
    /// lane's Y. Unlike Reset_ToRun, it keeps the lane.
    /// </summary>
    public void Reset()
    {
        SpeedJump = 1.5f;
        TiempoRecupera_slide = 1;
        AudioManager.StopAllSounds_Loop();
        animator.ResetTrigger(aid_Damage);
        animator.SetInteger(aid_estado, 0);
        HitPoints = 3;
        scr_mago.instance.RecibirHitPoints(HitPoints);
        scr_mago.instance.ResetAnim();
        Change_to_Running();
        sr_but_jump.color = Color.white;
        sr_but_slide.color = Color.white;
        transform.position = new Vector3(this.transform.position.x, Carriles[MyCarril].position.y, 0);
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
        // Contacts are classified by the other object's name prefix; anything matching no prefix
        // is treated as a possible obstacle.
        if (_other.name.StartsWith("hitextra"))
        {            
            AudioManager.Play(snd_PowerUp);
            // Extra hits are capped at 3, and at full health the pickup is still consumed.
            if (HitPoints < 3)
            {
                HitPoints++;
                scr_mago.instance.RecibirHitPoints(HitPoints);
            }
            scr_hitextra.instance.DeSpawn();
        }
        else if (_other.name.StartsWith("inmunity"))
        {
            AudioManager.Play(snd_PowerUp);
            AudioManager.SetMusicPitch(2);
            IsInmortal = true;
            // Immunity lasts 8 s from the last pickup. Sprites flip every 0.2 s until
            // Desactivate_Inmortal cancels the blinking.
            CancelInvoke("Desactivate_Inmortal");
            CancelInvoke("Parpadear");
            Invoke("Desactivate_Inmortal", 8);
            InvokeRepeating("Parpadear", 0, 0.2f);
            scr_inmunity.instance.DeSpawn();
        }
        else if (_other.name.StartsWith("pila"))
        {            
            AudioManager.Play(snd_PowerUp);
            MatchManager.Laser_use++;
            sr_but_attack.color = Color.white;
            scr_pila.instance.DeSpawn();
        }
        else if (_other.name.StartsWith("Cro"))
        {            
            AudioManager.Play(snd_Croqueta);
            scr_croquetas script = _other.GetComponent<scr_croquetas>();
            // The croqueta's value comes from the sprite it shows: 1, 5 or 10. Any other sprite
            // adds nothing, but the croqueta is still despawned.
            if (script.spriteRender_.sprite == script.sprite_q1)
                MatchManager.Croquetas += 1;
            else if (script.spriteRender_.sprite == script.sprite_croq5)
                MatchManager.Croquetas += 5;
            else if (script.spriteRender_.sprite == script.sprite_croq10)
                MatchManager.Croquetas += 10;
            txt_croquetas.text = MatchManager.Croquetas.ToString();
            PoolManager.Instance.Despawn(LISTAPOOL.CROQUETAS, _other.gameObject);           
            scr_crpquegui.ActivarEffecto();
        }
        else
        {
            if (IsInmortal)
            {
                return;
            }

            // The same collider cannot hurt again within 0.2 s of its last contact, while a
            // different collider can.
            if (TimeLastHit > Time.time && _other == lastColliderHit)
            {
                return;
            }
            lastColliderHit = _other;
            TimeLastHit = Time.time + 0.2f;

            scr_obj_Mover script = _other.GetComponent<scr_obj_Mover>();

            // Colliders without scr_obj_Mover are ignored, after being recorded as the last hit.
            if (script == null)
            {
                return;
            }

            LISTAPOOL _list = script.list;

            if (_list == LISTAPOOL.OBSTACULO_JUMP)
            {
                if ((estado == ESTADO.JUMPINGUP) || (estado == ESTADO.JUMPINGDOWN))
                {
                    // A jump clears the obstacle only while TimeJumpCurve is strictly between 0.1
                    // and 0.9; at 0.05 on take-off or 0.95 on landing it still hurts.
                    if (!((TimeJumpCurve > 0.1f) && (TimeJumpCurve < 0.9f)))
                        Danio();
                }
                else
                {
                    Danio();
                }
            }
            else if (_list == LISTAPOOL.OBSTACULO_SLIDE)
            {
                if (estado != ESTADO.SLIDE)
                    Danio();
            }
            else if (_list == LISTAPOOL.OBSTACULO_JUMPSLIDE)
            {
                // Jump-slide obstacles are cleared either by sliding or by the same mid-jump
                // window.
                if (estado != ESTADO.SLIDE)
                {
                    if ((estado == ESTADO.JUMPINGUP) || (estado == ESTADO.JUMPINGDOWN))
                    {
                        if (!((TimeJumpCurve > 0.1f) && (TimeJumpCurve < 0.9f)))
                            Danio();
                    }
                    else
                    {
                        Danio();
                    }
                }
            }else if (_list == LISTAPOOL.MURO)
            {
                // A wall ends the run regardless of hit points or state, though immunity still
                // skips it through the early return above.
                Death();
            }
        }          
    }

    /// <summary>
    /// Removes one hit point; starting from 3, the third hit calls Death instead of playing the hit
    /// effects.
    /// </summary>
    void Danio()
    {
        animator.SetTrigger(aid_Damage);
        HitPoints--;
        if (HitPoints == 0)
            Death();
        else
        {
            scr_mago.instance.RecibirHitPoints(HitPoints);
            Trans_hit.position = transform.position;
            Part_hit1.Play();
            Part_hit2.Play();
            Part_hit3.Play();
            if (MatchManager.Dog_IDController != 3)
                AudioManager.Play(snd_DogHit);
            else
                AudioManager.Play(snd_CatHit);
        }
    }

    /// <summary>
    /// Halts the character without the game-over path: it keeps the background enabled, plays no
    /// lose sound and does not save laser ammo.
    /// </summary>
    public void StopDog()
    {
        if (estado == ESTADO.ATTACKING)
            go_rayo.SetActive(false);
        // CancelInvoke with no name cancels every pending timer here, including the one that would
        // hide the laser, which is why the beam is hidden by hand above.
        CancelInvoke();
        // Desactivate_Inmortal was cancelled with the rest, so immunity ends here.
        if (IsInmortal)
            Desactivate_Inmortal();
        enabled = false;
        scr_Spawner.instance.Finish();
        scr_background.instance.enabled = true;
        animator.SetInteger(aid_estado, 4);
    }

    /// <summary>
    /// Ends the run: it plays the lose sound, shows zero hit points, stops timers, spawning and the
    /// background, opens the game-over menu and stores the remaining laser ammo in PlayerPrefs.
    /// </summary>
    void Death()
    {
        AudioManager.SetMusicPitch(1);
        if (MatchManager.Dog_IDController != 3)
        {
            AudioManager.StopSound_Loop(snd_DogRun);
            AudioManager.PlaySound_Loop(snd_DogLose);
        }
        else
            AudioManager.PlaySound_Loop(snd_CatLose);
        if (estado == ESTADO.ATTACKING)
            go_rayo.SetActive(false);
        scr_mago.instance.RecibirHitPoints(0);
        CancelInvoke();
        enabled = false;
        scr_Spawner.instance.Finish();
        scr_background.instance.enabled = false;
        animator.SetInteger(aid_estado, 4);
        menu.Change_GameOver();
        PlayerPrefs.SetInt(SaveKeys.KEY_lasermunicion, MatchManager.Laser_use);
    }


    void Change_to_Running()
    {
        estado = ESTADO.RUNNING;
        animator.SetInteger(aid_estado, 0);
        sr_but_slide.color = Color.white;
    }

    void Activate_ray()
    {
        // The beam stays active for 0.94 s, so with the 0.14 s delay the character stays in
        // ATTACKING for about 1.08 s.
        go_rayo.SetActive(true);
        anim_rayo.Play(aid_laser, 0);
        Invoke("Desactivate_ray", 0.94f);
    }

    void Desactivate_ray()
    {
        estado = ESTADO.RUNNING;
        animator.SetInteger(aid_estado, 0);
        go_rayo.SetActive(false);
    }

    void Desactivate_Inmortal()
    {
        // Music returns to a speed-dependent pitch, from 1 at SpeedGame 5 up to 1.05 at 10.
        AudioManager.SetMusicPitch(Mathf.Lerp(1, 1.05f, ((MatchManager.SpeedGame - 5) / 5)));
        IsInmortal = false;
        // Blinking may have left sprites hidden, so all are turned back on before the repeat is
        // cancelled.
        for (int i = 0; i < hijosSprite.Length; i++)
            hijosSprite[i].enabled = true;
        CancelInvoke("Parpadear");
    }

    void Parpadear()
    {
        for (int i = 0; i < hijosSprite.Length; i++)
            hijosSprite[i].enabled = !hijosSprite[i].enabled;
    }

    /// <summary>
    /// A true _sube moves to the next higher lane index and false to the lower; at either end (0 or
    /// 2) the method returns without sound or effects.
    /// </summary>
    void UpdateYPos(bool _sube)
    {
        if(MatchManager.IsPause)
        {
            return;
        }
        int posOld = MyCarril;

        if (_sube)
        {
            if (MyCarril < 2)
            {
                MyCarril++;
                Trans_teleport.position = transform.position;
                Part_teleport.Play();
            }
            else
                return;
        }
        else if (MyCarril > 0)
        {
            MyCarril--;
            Trans_teleport.position = transform.position;
            Part_teleport.Play();
        }
        else
            return;

        AudioManager.Play(snd_puff);

        // Mid-jump, the height above the old lane carries over: 0.8 units above lane 1 becomes 0.8
        // units above lane 2.
        if ((estado == ESTADO.JUMPINGUP) || (estado == ESTADO.JUMPINGDOWN))
        {
            float _dist = transform.position.y - Carriles[posOld].position.y;
            transform.position = new Vector3(this.transform.position.x, Carriles[MyCarril].position.y + _dist, 0);
        }
        else
            transform.position = new Vector3(this.transform.position.x, Carriles[MyCarril].position.y, 0);

        AMath.Scale2Carril(transform, MyCarril, ScaleOriginal);

        // Each lane index selects its own sprite sorting layer and GameObject layer.
        if (MyCarril == 0)
        {
            for (int i = 0; i < hijosSprite.Length; i++)
                hijosSprite[i].sortingLayerID = LayerGame.Ord_Carril1;
            gameObject.layer = LayerGame.Layer_Dog1;
        }
        else if (MyCarril == 1)
        {
            for (int i = 0; i < hijosSprite.Length; i++)
                hijosSprite[i].sortingLayerID = LayerGame.Ord_Carril2;
            gameObject.layer = LayerGame.Layer_Dog2;
        }
        else
        {
            for (int i = 0; i < hijosSprite.Length; i++)
                hijosSprite[i].sortingLayerID = LayerGame.Ord_Carril3;
            gameObject.layer = LayerGame.Layer_Dog3;
        }

        scr_mago.instance.UpdateCarril(MyCarril);
        scr_dogSombra.Instance.ActualizarPosicion(MyCarril);
    }

    public bool Get_IsJumping()
    {
        return (estado == ESTADO.JUMPINGDOWN) || (estado == ESTADO.JUMPINGUP);
    }

    /// <summary>
    /// Only the non-cat controllers have a running loop to stop.
    /// </summary>
    public void StopDogLoopSound()
    {
        if (MatchManager.Dog_IDController != 3)
        {
            AudioManager.StopSound_Loop(snd_DogRun);
        }
    }

    public void PlayDogRun()
    {
        if (MatchManager.Dog_IDController == 3)
            AudioManager.Play(snd_CatStart);
        else
            AudioManager.PlaySound_Loop(snd_DogRun);
    }
}
