/*
 * Moves one pickup instance that waits parked and disabled until Spawn puts it in a lane. While
 * enabled it scrolls left at SpeedGame and parks itself again past x -8.
 */
using UnityEngine;

public class scr_hitextra : MonoBehaviourP2
{
    public static scr_hitextra instance = null;
    private void Start()
    {
        instance = this;
        // With the component disabled, Update does not run until Spawn enables it.
        this.enabled = false;
    }
    private void Update()
    {
        transform.Translate(-MatchManager.SpeedGame * Time.deltaTime, 0, 0);

        if (transform.position.x < -8)
            DeSpawn();
    }
    public void DeSpawn()
    {
        // Only this component is disabled and the object stays active off view, so instance stays
        // usable for the next Spawn.
        transform.position = new Vector3(-50, 50, 0);
        this.enabled = false;
    }
    public Transform Spawn(Vector3 _pos, int _carril)
    {
        transform.position = _pos;
        AMath.Scale2Carril(transform, _carril, Vector3.one);
        // Lanes 0 and 1 map directly; any other value, negatives included, gets the third lane's
        // sorting and physics layer.
        if (_carril == 0)
        {
            spriteRender.sortingLayerID = LayerGame.Ord_Carril1;
            gameObject.layer = LayerGame.Layer_Objeto1;
        }
        else if (_carril == 1)
        {
            spriteRender.sortingLayerID = LayerGame.Ord_Carril2;
            gameObject.layer = LayerGame.Layer_Objeto2;
        }
        else
        {
            spriteRender.sortingLayerID = LayerGame.Ord_Carril3;
            gameObject.layer = LayerGame.Layer_Objeto3;
        }
        this.enabled = true;
        return transform;
    }
}
