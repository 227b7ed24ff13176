/*
 * Moves a pursuing figure sideways to a target x chosen by hit count, keeps it in the player's
 * lane, and glitches its shared material while something stays in its trigger near the front.
 * RecibirHitPoints sets the target. Update moves toward it at 0.5 units/s, or at 1.2 toward the
 * catch point -6, where arriving fires Castigar. UpdateCarrilForced moves it back to -6.6 and
 * sends it toward -8.6. OnTriggerStay2D keeps pushing back the end time of the glitch.
 */
using UnityEngine;

public class scr_mago : MonoBehaviourP2
{
    public static scr_mago instance = null;

    bool Update_posX = true;
    float posX_destiny;

    /// <summary>
    /// This is the shared material, so the shader values set here reach every renderer that uses
    /// it; OnDisable resets them.
    /// </summary>
    Material material;
    float TimeBlur;
    bool BlurActivate = false;

    SpriteRenderer[] hijosSprite;

    static readonly int aid_Castigar = Animator.StringToHash("Castigar");
    static readonly int aid_Correr = Animator.StringToHash("Correr");

    static int id_DispGlitchOn;
    static int id_ColorGlitchOn;
    static int id_Color;

    private void Awake()
    {
        instance = this;
        AMath.Scale2Carril(transform, 1, Vector3.one);
        // The child name must exist, otherwise Find returns null and GetComponent throws.
        material = transform.Find("MagoAtlas512_12").GetComponent<Renderer>().sharedMaterial;
        hijosSprite = gameObject.GetComponentsInChildren<SpriteRenderer>();

        id_DispGlitchOn = Shader.PropertyToID("_DispGlitchOn");
        id_ColorGlitchOn = Shader.PropertyToID("_ColorGlitchOn");
        id_Color = Shader.PropertyToID("_Color");
    }

    // Start is called before the first frame update
    void Start()
    {
        posX_destiny = -8.6f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Update_posX && MatchManager.InGame)
        {
            int dirX = AMath.DirX(transform.position.x, posX_destiny);
            // Example: from -8.6 to -7.6 at 0.5 units/s takes 2 s; from -6.6 to -6 at 1.2 takes
            // 0.5 s.
            if (posX_destiny != -6f) transform.Translate(Time.deltaTime * 0.5f * dirX, 0, 0);
            else transform.Translate(Time.deltaTime * 1.2f, 0, 0);

            // Snapping to the target removes the overshoot of the last frame's step. Clearing
            // Update_posX stops movement until RecibirHitPoints or UpdateCarrilForced sets a new
            // target.
            if (dirX > 0)
            {
                if (transform.position.x >= posX_destiny)
                {
                    // Castigar fires only on reaching -6 from the left.
                    if (posX_destiny == -6f) animator.SetTrigger(aid_Castigar);

                    Update_posX = false;
                    transform.position = new Vector3(posX_destiny, transform.position.y, transform.position.z);
                }
            }
            else
            {
                if (transform.position.x <= posX_destiny)
                {
                    Update_posX = false;
                    transform.position = new Vector3(posX_destiny, transform.position.y, transform.position.z);
                }
            }
        }

        // The glitch state changes only when x is -7.3 or more, which covers the targets -6.6 and
        // -6; further back it stays as it was.
        if (transform.position.x >= -7.3f)
        {
            if (TimeBlur > Time.time)
            {
                // BlurActivate makes the material calls run only on a change of state, not every
                // frame.
                if (!BlurActivate)
                {
                    material.SetFloat(id_DispGlitchOn, 1);
                    material.SetFloat(id_ColorGlitchOn, 1);
                    material.SetColor(id_Color, new Color(1, 1, 1, 0.6f));

                    BlurActivate = true;
                }
            }
            else
            {
                if (BlurActivate)
                {
                    material.SetFloat(id_DispGlitchOn, 0);
                    material.SetFloat(id_ColorGlitchOn, 0);
                    material.SetColor(id_Color, Color.white);

                    BlurActivate = false;
                }
            }
        }
    }
    private void OnDisable()
    {
        material.SetFloat(id_DispGlitchOn, 0);
        material.SetFloat(id_ColorGlitchOn, 0);
        material.SetColor(id_Color, Color.white);
    }
    public void RecibirHitPoints(int _hits)
    {
        Update_posX = true;

        // 3 hits maps to -8.6, 2 to -7.6 and 1 to -6.6; any other count, 0 or above 3 included,
        // maps to the catch point -6.
        if (_hits == 3)
            posX_destiny = -8.6f;
        else if (_hits == 2)
            posX_destiny = -7.6f;
        else if (_hits == 1)
            posX_destiny = -6.6f;
        else
        {

            animator.ResetTrigger(aid_Correr);//para evitar un bug visual
            posX_destiny = -6;
        }
    }
    public void UpdateCarrilForced(int _carril)
    {
        animator.SetTrigger(aid_Correr);

        // Jumps to -6.6 at the lane's height, then walks back toward -8.6.
        transform.position = new Vector3(-6.6f, PosYInCarril(_carril), transform.position.z);
        AMath.Scale2Carril(transform, _carril, Vector3.one);
        posX_destiny = -8.6f;
        Update_posX = true;

        material.SetFloat(id_DispGlitchOn, 0);
        material.SetFloat(id_ColorGlitchOn, 0);
        material.SetColor(id_Color, Color.white);

        // Lanes other than 1 and 2 keep the first lane's sorting layer.
        int _layer = LayerGame.Ord_Carril1;
        if (_carril == 1)
            _layer = LayerGame.Ord_Carril2;
        else if (_carril == 2)
            _layer = LayerGame.Ord_Carril3;

        for (int i = 0; i < hijosSprite.Length; i++)
            hijosSprite[i].sortingLayerID = _layer;
    }
    /// <summary>
    /// Unlike UpdateCarrilForced, this keeps the x position, the target, the animator and the
    /// material as they are.
    /// </summary>
    public void UpdateCarril(int _carril)
    {
        transform.position = new Vector3(transform.position.x, PosYInCarril(_carril), transform.position.z);
        AMath.Scale2Carril(transform, _carril, Vector3.one);

        int _layer = LayerGame.Ord_Carril1;
        if (_carril == 1)
            _layer = LayerGame.Ord_Carril2;
        else if (_carril == 2)
            _layer = LayerGame.Ord_Carril3;

        for (int i = 0; i < hijosSprite.Length; i++)
            hijosSprite[i].sortingLayerID = _layer;
    }
    public void ResetAnim()
    {
        animator.SetTrigger(aid_Correr);
        animator.ResetTrigger(aid_Castigar);
    }

    /// <summary>
    /// Lane 0 is at y 1.85 and lane 1 at 0.3; any other value gives -2.9.
    /// </summary>
    float PosYInCarril(int _carril)
    {
        if (_carril == 0)
            return 1.85f;
        if (_carril == 1)
            return 0.3f;

        return -2.9f;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Called on each physics step with an overlap, so the glitch lasts SpeedGame*0.1 s after
        // contact ends, 0.5 s at speed 5.
        TimeBlur = Time.time + MatchManager.SpeedGame * 0.1f;
    }
}
