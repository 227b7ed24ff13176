/*
 * Makes the laser destroy obstacles it touches. A hit obstacle goes back to its pool and, for some
 * kinds, is replaced by a destroyed variant spawned at the same spot.
 */
using UnityEngine;

public class scr_laser : MonoBehaviour {
    public AudioClip snd_destroy;
    void OnTriggerEnter2D(Collider2D _other)
    {
        // Colliders without a scr_obj_Mover, and movers from any pool list not tested below, are
        // ignored.
        scr_obj_Mover _mover = _other.GetComponent<scr_obj_Mover>();
        if(_mover)
        {
         
            // Walls are just despawned with a sound, with no replacement object.
            if(_mover.list == LISTAPOOL.MURO)
            {
                AudioManager.Play(snd_destroy);
                Singleton<PoolManager>.Instance.Despawn(_mover.list, _other.gameObject);
                
            }
            else if(_mover.list == LISTAPOOL.OBSTACULO_JUMP)
            {
                AudioManager.Play(snd_destroy);
                Singleton<PoolManager>.Instance.Despawn(_mover.list, _other.gameObject);
                //spawnear aqui el jump destroy
                scr_obj_Mover _new = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_JUMPDESTROY, _mover.transform.position, Quaternion.identity).GetComponent<scr_obj_Mover>();
                // The new object takes the old obstacle's layer. The returned layer then drives
                // AMath.Scale2Carril, so the replacement is scaled for the same lane as the
                // original.
                int _new_layer = _new.UpdateLayerRecursiveInfinity(_mover.gameobject_.layer);
                AMath.Scale2Carril(_new.transform, _new_layer, Vector3.one);
            }
            else if(_mover.list == LISTAPOOL.OBSTACULO_SLIDE)
            {
                AudioManager.Play(snd_destroy);
                Singleton<PoolManager>.Instance.Despawn(_mover.list, _other.gameObject);
                //spawnear aqui el slide destroy
                scr_obj_Mover _new = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_SLIDEDESTROY, _mover.transform.position, Quaternion.identity).GetComponent<scr_obj_Mover>();
                int _new_layer = _new.UpdateLayerRecursiveInfinity(_mover.gameobject_.layer);
                AMath.Scale2Carril(_new.transform, _new_layer, Vector3.one);
            }
            else if (_mover.list == LISTAPOOL.OBSTACULO_JUMPSLIDE)
            {
                AudioManager.Play(snd_destroy);
                Singleton<PoolManager>.Instance.Despawn(_mover.list, _other.gameObject);
                //spawnear aqui el jumpslide destroy
                scr_obj_Mover _new = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_JUMPSLIDEDESTROY, _mover.transform.position, Quaternion.identity).GetComponent<scr_obj_Mover>();
                int _new_layer = _new.UpdateLayerRecursiveInfinity(_mover.gameobject_.layer);
                AMath.Scale2Carril(_new.transform, _new_layer, Vector3.one);
            }
        }
    }
}
