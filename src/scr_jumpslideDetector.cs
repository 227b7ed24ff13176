/*
 * Sorts this sprite behind (order -9) while the character is jumping and at 0 otherwise.
 */
using UnityEngine;

public class scr_jumpslideDetector : MonoBehaviour
{
    SpriteRenderer render_;

    private void Awake()
    {
        render_ = GetComponent<SpriteRenderer>();
    }
    private void OnDisable()
    {
        // Restores the normal order, so disabling mid-jump does not leave it at -9.
        render_.sortingOrder = 0;
    }
    void Update()
    {
        if (scr_Character.Instance.Get_IsJumping())
        {
            render_.sortingOrder = -9;
        }
        else
        {
            render_.sortingOrder = 0;
        }
    }
}
