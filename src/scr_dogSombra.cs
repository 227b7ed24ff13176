using UnityEngine;

public class scr_dogSombra : MonoBehaviour {

    public Transform dog_transform;
    private Transform transform_;
    private SpriteRenderer spriteRender_;

    private const float PosX = -4.71f;

    private static scr_dogSombra instance;


    private Vector3 ActualScale;

    public static scr_dogSombra Instance { get { return instance; } }
    // Use this for initialization
    void Start () {
        // Set in Start, so Instance is null before this object's Start has run.
        instance = this;
        transform_ = transform;
        spriteRender_ = GetComponent<SpriteRenderer>();
        ActualizarPosicion(1);
	}
      
    public void ActualizarPosicion(int _layer)
    {
        transform_.position = new Vector3(PosX, GetPosY(_layer), 0);
        // Sorting layer IDs per lane match those used by scr_Character.UpdateYPos.
        if (_layer == 0)
            spriteRender_.sortingLayerID = LayerGame.Ord_Carril1;
        else if (_layer == 1)
            spriteRender_.sortingLayerID = LayerGame.Ord_Carril2;
        else
            spriteRender_.sortingLayerID = LayerGame.Ord_Carril3;

        AMath.Scale2Carril(transform_, _layer, Vector3.one);
        // Lane scale is saved here so jump shrinking is relative to the current lane.
        ActualScale = transform_.localScale;
    }

    private float GetPosY(int _layer)
    {
        // Any value other than 0 or 1 is treated as lane 2.
        if (_layer == 0)
            return 1.17f;
        else if (_layer == 1)
            return -0.89f;
        else
            return -3.7f;
    }

    public void ScaleByJump(float _time)
    {
        // On the rise, scale is 1 - t. For example, t = 0 gives full size and 0.4 gives 60%. On the
        // fall it is t, so the shadow grows back from 50% at the top to full size on landing.
        if (_time < 0.5f)
            _time = 1 - _time;
        transform_.localScale = ActualScale*_time;
    }
}
