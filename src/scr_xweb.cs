/*
 * Pulses the sprite's colour between white and red, each leg taking about one second.
 */
using UnityEngine;

public class scr_xweb : MonoBehaviour
{
    SpriteRenderer sr;
    float t;
    bool ToRed = true;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        // Starting at 1 with ToRed set, the first frame shows full red and flips straight to the
        // fade back to white.
        t = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (ToRed)
        {
            sr.color = Color.Lerp(Color.white, Color.red, t);
            t += Time.deltaTime;
            if (t >= 1f)
            {
                ToRed = false;
                t = 0f;
            }
        }
        else {
            sr.color = Color.Lerp(Color.red, Color.white, t);
            t += Time.deltaTime;
            if (t >= 1f)
            {
                ToRed = true;
                t = 0f;
            }
        }
    }
}
