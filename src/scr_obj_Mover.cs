/*
 * Scrolls a pooled obstacle left at SpeedGame and returns it to the pool named by list once it
 * passes x -8.5. Two methods put it and its children on a lane's physics and sorting layers: one
 * takes a lane index, the other takes a layer value and returns the lane.
 */
using UnityEngine;

public class scr_obj_Mover : MonoBehaviour
{
    Transform transform_;

    public LISTAPOOL list;
    [System.NonSerialized]
    public GameObject gameobject_;
    [System.NonSerialized]
    public SpriteRenderer spriteRender_;

    struct Childrens
    {
        public GameObject gameobject;
        public SpriteRenderer spriteRender;
    }
    /// <summary>
    /// Holds only the first child; with no children it stays default, with a null gameobject, which
    /// UpdateLayerRecursive checks.
    /// </summary>
    Childrens hijo;

    void Awake()
    {
        transform_ = transform;
        gameobject_ = gameObject;
        spriteRender_ = GetComponent<SpriteRenderer>();
        if(transform_.childCount > 0)
        {
            hijo = new Childrens();
            hijo.gameobject = transform_.GetChild(0).gameObject;
            hijo.spriteRender = transform_.GetChild(0).GetComponent<SpriteRenderer>();
        }
    }
    // Update is called once per frame
    private void Update()
    {
        transform_.Translate(-MatchManager.SpeedGame * Time.deltaTime, 0, 0);

        if (transform_.position.x < -8.5f)
            Singleton<PoolManager>.Instance.Despawn(list, gameObject);
    }

    public void UpdateLayerRecursive(int _layer)
    {
        // Lanes 0 and 1 map directly; any other value gets the third lane.
        if (_layer == 0)
        {
            gameobject_.layer = LayerGame.Layer_Objeto1;
            spriteRender_.sortingLayerID = LayerGame.Ord_Carril1;
        }
        else   if (_layer == 1)
        {
            gameobject_.layer = LayerGame.Layer_Objeto2;
            spriteRender_.sortingLayerID = LayerGame.Ord_Carril2;
        }
        else
        {
            gameobject_.layer = LayerGame.Layer_Objeto3;
            spriteRender_.sortingLayerID = LayerGame.Ord_Carril3;
        }
        // With no child cached there is nothing more to copy.
        if (hijo.gameobject == null)
            return;

        hijo.gameobject.layer = gameobject_.layer;
        hijo.spriteRender.sortingLayerID = spriteRender_.sortingLayerID;
    }
    /// <summary>
    /// The parent's own sorting layer changes only for OBSTACULO_SLIDEDESTROY, while children
    /// always get it. A layer matching neither of the first two lanes yields lane 2.
    /// </summary>
    public int UpdateLayerRecursiveInfinity(int _layer)
    {
        int id_carril;
        int id_sorting = 0;

        if (_layer == LayerGame.Layer_Objeto1)
        {
            gameobject_.layer = LayerGame.Layer_Objeto1;
            if (list == LISTAPOOL.OBSTACULO_SLIDEDESTROY) spriteRender_.sortingLayerID = LayerGame.Ord_Carril1;
            id_sorting = LayerGame.Ord_Carril1;
            id_carril = 0;
        }
        else if (_layer == LayerGame.Layer_Objeto2)
        {
            gameobject_.layer = LayerGame.Layer_Objeto2;
            if (list == LISTAPOOL.OBSTACULO_SLIDEDESTROY) spriteRender_.sortingLayerID = LayerGame.Ord_Carril2;
            id_sorting = LayerGame.Ord_Carril2;
            id_carril = 1;
        }
        else
        {
            gameobject_.layer = LayerGame.Layer_Objeto3;
            if (list == LISTAPOOL.OBSTACULO_SLIDEDESTROY) spriteRender_.sortingLayerID = LayerGame.Ord_Carril3;
            id_sorting = LayerGame.Ord_Carril3;
            id_carril = 2;
        }

        // Iterating a Transform visits only direct children. Each one needs a SpriteRenderer, or
        // GetComponent returns null and the assignment throws.
        foreach (Transform hijo in transform_)
        {
            hijo.gameObject.layer = gameobject_.layer;
            hijo.GetComponent<SpriteRenderer>().sortingLayerID = id_sorting;
        }
        return id_carril;
    }
}
