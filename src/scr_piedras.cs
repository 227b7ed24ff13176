/*
 * Scrolls a pooled stone at floor speed, gives it a random sprite each time it is enabled, and
 * despawns it once x reaches -12.
 */
using UnityEngine;

public class scr_piedras : MonoBehaviour
{
    public Sprite[] sprite_piedras;
    public Sprite[] sprite_piedras_down;

    SpriteRenderer spriteRender_;
    Transform transform_;
    GameObject gameobject_;

    private void Awake()
    {
        spriteRender_ = GetComponent<SpriteRenderer>();
        transform_ = transform;
        gameobject_ = gameObject;
    }
    void Update()
    {
        transform_.Translate(-Vector3.right * MatchManager.SpeedGamePiso * Time.deltaTime);
    }
    private void FixedUpdate()
    {
        if (transform_.position.x <= -12f)
            Singleton<PoolManager>.Instance.Despawn(LISTAPOOL.PIEDRAS, gameobject_);
    }
    private void OnEnable()
    {
        // The sprite set depends on y when the object is enabled. Both arrays must be non-empty,
        // because Random.Range(0, 0) returns 0 and index 0 would be out of range.
        if(transform_.position.y < 4.3f)
            spriteRender_.sprite = sprite_piedras[Random.Range(0, sprite_piedras.Length)];
        else
            spriteRender_.sprite = sprite_piedras_down[Random.Range(0, sprite_piedras_down.Length)];
    }

}
