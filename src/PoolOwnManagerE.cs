/*
 * Pools copies of a single prefab without a manager object. InicializarPool creates the copies
 * once, hands this pool to each copy through a Recibir_Instance message, and deactivates them.
 * Instantiate reactivates the first inactive copy or clones another, and Destroy and ClearPool
 * only deactivate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolOwnManagerE 
{
	List<GameObject> Pool;
	GameObject gameObject_;

	public PoolOwnManagerE()
	{}  

	public void InicializarPool(GameObject _gameObject,int _PoolSize){
		if(Pool==null){
			Pool = new List<GameObject>();

			for(int i=0;i<_PoolSize;i++){
				GameObject _newGameObject = GameObject.Instantiate(_gameObject);
				// Names carry the list index, so the third copy ends in _clone_2.
				_newGameObject.name = _gameObject.name+"_clone_"+i;
				Pool.Add(_newGameObject);
				_newGameObject.SendMessage("Recibir_Instance",this);
				_newGameObject.SetActive(false);
			}
			gameObject_ = _gameObject;
		}
	}
	
	public GameObject Instantiate(Vector3 _position){
		for(int i=0; i<Pool.Count; i++){
			if(!Pool[i].activeSelf){
				Pool[i].SetActive(true);
				Pool[i].transform.position = _position;
				// Rotation is reset to the prefab's rotation, not the copy's last one.
				Pool[i].transform.rotation = gameObject_.transform.rotation;
				return Pool[i];
			}
		}
		GameObject _newGameObject = GameObject.Instantiate(gameObject_);
		_newGameObject.name = gameObject_.name+"_clone_"+Pool.Count;
		_newGameObject.transform.position = _position;
		_newGameObject.transform.rotation = gameObject_.transform.rotation;
		_newGameObject.SendMessage("Recibir_Instance",this);
		Pool.Add(_newGameObject);

		return _newGameObject;
	}
	public void Destroy(GameObject _GameObject){

		int _instanceID = _GameObject.GetInstanceID();

		for(int i=0;i<Pool.Count; i++){
			if(Pool[i].GetInstanceID()== _instanceID){
				Pool[i].SetActive(false);
				break;
			}
		}
	}
	public void ClearPool(){
		for(int i=0;i<Pool.Count;i++){
			Pool[i].SetActive(false);
		}
	}


}
