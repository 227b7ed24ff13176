/*
 * Switches a treat's sprite to match its value. Awake caches the renderer, so ChangeSprite works
 * only after Awake.
 */
using UnityEngine;

public class scr_croquetas : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRender_;


    public Sprite sprite_q1;
    public Sprite sprite_croq5;
    public Sprite sprite_croq10;

    /// <summary>
    /// The values ChangeSprite takes: normal, wood and shiny treats.
    /// </summary>
    public static class TipoCroqueta
    {
        public const int NORMAL = 1;
        public const int MADERA = 5;
        public const int BRILLI = 10;
    }

    private void Awake()
    {
        spriteRender_ = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Values other than 1, 5 and 10 leave the current sprite unchanged.
    /// </summary>
    public void ChangeSprite(int _croq)
    {
        if (_croq == TipoCroqueta.NORMAL)
        {
            spriteRender_.sprite = sprite_q1;
        }
        else if (_croq == TipoCroqueta.MADERA)
        {
            spriteRender_.sprite = sprite_croq5;
        }
        else if (_croq == TipoCroqueta.BRILLI)
        {
            spriteRender_.sprite = sprite_croq10;
        }
    }
}
