using UnityEngine;

/// <summary>
/// Floor or backdrop tile. MiTipo must name its own pool, because recycling despawns the tile into
/// that pool.
/// </summary>
public class scr_piso : MonoBehaviour
{
    [System.NonSerialized]
    public Transform transform_;
    [System.NonSerialized]
    public GameObject gameobject_;
    public LISTAPOOL MiTipo;

    // Start is called before the first frame update
    void Awake()
    {
        transform_ = transform;
        gameobject_ = gameObject;
    }
}
