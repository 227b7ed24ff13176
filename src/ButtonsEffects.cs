/*
 * Press-and-release button feedback kept in static fields, so only one pressed transform and one
 * tinted sprite are tracked at a time; each Down call records its target and changes it, and an Up
 * call restores it and clears the reference.
 */
using UnityEngine;

public static class ButtonsEffects
{
    private static Transform transform_;
    private static Vector3 original_scale;
    public static void Effect_Down_Des(Transform _transform)
    {
        transform_ = _transform;
        original_scale = transform_.localScale;
        transform_.localScale = original_scale * .85f;
    }

    public static void Effect_Up_Des()
    {
        if (transform_ != null)
        {
            transform_.localScale = original_scale;
            transform_ = null;
        }
    }

    public static void Effect_Down_Inc(Transform _transform)
    {
        // Unlike the Des variant, a transform still held from an earlier press is put back to its
        // own scale before the new one is taken over.
        if (transform_ != null) transform_.localScale = original_scale;
        transform_ = _transform;
        original_scale = transform_.localScale;
        transform_.localScale = original_scale * 1.15f;
    }

    public static void Effect_Up_Inc()
    {
        if (transform_ != null)
        {
            transform_.localScale = original_scale;
            transform_ = null;
        }
    }

    private static SpriteRenderer sr_;
    public static void Effect_Down_ChangeColor(SpriteRenderer _sr, Color? _color = null)
    {
        sr_ = _sr;
        sr_.color = _color == null ? Color.grey : _color.Value;
    }

    public static void Effect_Up_ChangeColor()
    {
        if (sr_ != null)
        {
            // Release sets white rather than the colour the sprite had before the press.
            sr_.color = Color.white;
            sr_ = null;
        }
    }
}
