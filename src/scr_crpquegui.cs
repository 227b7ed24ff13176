using UnityEngine;

/// <summary>
/// Only one instance can work, because all state is static and ActivarEffecto needs Start to have
/// set transform_.
/// </summary>
public class scr_crpquegui : MonoBehaviour
{
    private static Transform transform_;
    private static bool EfectoEnCurso;

    private static Vector3 ScaleNormal;
    private const float rate = 1;
    private static float t;

	// Use this for initialization
	void Start ()
    {
        transform_ = transform;
        ScaleNormal = transform_.localScale;        
    }

    void Update()
    {
        if (EfectoEnCurso)
        {
            t += Time.deltaTime * rate;
            // Lerp clamps t, so the scale reaches ScaleNormal exactly within 1 s at rate 1, and
            // the equality check ends the effect.
            transform_.localScale = Vector3.Lerp(transform_.localScale, ScaleNormal, t);
            if (transform_.localScale == ScaleNormal)
                EfectoEnCurso = false;
        }
    }
    
    public static void ActivarEffecto()
    {
        t = 0;
        EfectoEnCurso = true;
        // Shrinks the counter to 70% and lets Update grow it back.
        transform_.localScale = ScaleNormal*.7f;
    }
}
