using UnityEngine;

/// <summary>
/// MonoBehaviour that hands out its GameObject's Animator and SpriteRenderer. The scripts that
/// derive from it declare their own Awake, so both are looked up on first use.
/// </summary>
public class MonoBehaviourP2 : MonoBehaviour
{
    private Animator animator_;
    private SpriteRenderer spriteRender_;

    public Animator animator
    {
        get
        {
            if (animator_ == null)
                animator_ = GetComponent<Animator>();
            return animator_;
        }
    }

    public SpriteRenderer spriteRender
    {
        get
        {
            if (spriteRender_ == null)
                spriteRender_ = GetComponent<SpriteRenderer>();
            return spriteRender_;
        }
    }
}
