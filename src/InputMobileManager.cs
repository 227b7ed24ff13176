using UnityEngine;

/// <summary>
/// Touch input on top of Input. Positions are screen pixels; Raycast2D looks under touch 0.
/// </summary>
public static class InputMobileManager
{
    public static bool IsTouching()
    {
        return Input.touchCount > 0;
    }

    public static bool GetTouchDown(int _index)
    {
        return Input.touchCount > _index && Input.GetTouch(_index).phase == TouchPhase.Began;
    }

    public static bool GetTouchUp(int _index)
    {
        return Input.touchCount > _index && Input.GetTouch(_index).phase == TouchPhase.Ended;
    }

    public static Vector2 GetPosition(int _index)
    {
        return Input.GetTouch(_index).position;
    }

    /// <summary>
    /// What lies under touch 0 on the layers of the mask, through the main camera.
    /// </summary>
    public static void Raycast2D(out RaycastHit2D _hit, int _layerMask, float _distance)
    {
        Vector2 _point = Camera.main.ScreenToWorldPoint(GetPosition(0));
        _hit = Physics2D.Raycast(_point, Vector2.zero, _distance, _layerMask);
    }
}
