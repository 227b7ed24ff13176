/*
 * Stateless helpers for the game: sign of the direction between two points on one axis, absolute
 * differences, a random ±1, a small random tilt, and lane-based scaling that the spawner applies
 * to every object it places.
 */
using UnityEngine;

public static class AMath
{
    /// <summary>
    /// 1 o -1
    /// </summary>
    /// <returns></returns>
    public static int Dir_random()
    {
        // Integer Random.Range excludes the max, so n is 0 or 1 and each sign comes up with even
        // odds.
        int n = Random.Range(0,2);

        return n == 0 ? 1 : -1;
    }

    /// <summary>
    /// Returns the sign of destiny minus origin: 1 when the destination is larger, -1 when smaller,
    /// 0 when equal; the DirX overloads do the same on x.
    /// </summary>
    public static int DirY(float _origin, float _destiny)
    {
        if (_origin < _destiny)
            return 1;
        else if (_origin > _destiny)
            return -1;

        return 0;
    }

    public static int DirY(Vector2 _origin, Vector2 _destiny)
    {
        if (_origin.y < _destiny.y)
            return 1;
        else if (_origin.y > _destiny.y)
            return -1;

        return 0;
    }

    public static int DirY(Vector3 _origin, Vector3 _destiny)
    {
        if (_origin.y < _destiny.y)
            return 1;
        else if (_origin.y > _destiny.y)
            return -1;

        return 0;
    }

    public static float Distance(float a, float b)
    {
        return Mathf.Abs(a - b);
    }

    public static int DirX(float _origin, float _destiny)
    {
        if (_origin < _destiny)
            return 1;
        else if (_origin > _destiny)
            return -1;

        return 0;
    }

    public static int DirX(Vector2 _origin, Vector2 _destiny)
    {
        if (_origin.x < _destiny.x)
            return 1;
        else if (_origin.x > _destiny.x)
            return -1;

        return 0;
    }

    public static int DirX(Vector3 _origin, Vector3 _destiny)
    {
        if (_origin.x < _destiny.x)
            return 1;
        else if (_origin.x > _destiny.x)
            return -1;

        return 0;
    }

    public static int Distance(int a, int b)
    {
        // Mathf.Abs has an int overload, so the result stays an integer, e.g. Distance(2, 7) is 5.
        return Mathf.Abs(a - b);
    }

    /// <summary>
    /// Rotacion random entre -3 y 3
    /// </summary>
    /// <returns></returns>
    public static Vector3 RandomRotation()
    {
        return new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0);
    }

    public static void Scale2Carril(Transform _transform, int _carril, Vector3 _scaleoriginal)
    {
        // A zero base scale only logs a warning; the zero scale is still applied below.
        if (_scaleoriginal == Vector3.zero)
            Debug.LogWarning("Alguien llamo a zero");

        // Lane 2 keeps the base scale, lane 1 gets 85% and any other lane 70%, e.g. base (1,1,1)
        // in lane 0 becomes (0.7,0.7,0.7).
        if (_carril == 2)
        {
            _transform.localScale = _scaleoriginal;
        }
        else if (_carril == 1)
        {
            _transform.localScale = _scaleoriginal * 0.85f;
        }
        else
        {
            _transform.localScale = _scaleoriginal * 0.7f;
        }
    }
}
