/*
 * Keeps one list of reusable GameObjects per LISTAPOOL value, indexed by its byte value, with the
 * prefab each list clones. Init builds the empty lists first, and InitPool then sets a prefab and
 * pre-creates inactive copies. Spawn reactivates an inactive copy or clones a new one, while
 * Despawn and the Clear methods only deactivate. CleanAndDestroy destroys all copies and nulls the
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
public enum LISTAPOOL : byte
{
	CROQUETAS,
	OBSTACULO_JUMP,
	OBSTACULO_SLIDE,
	MURO,
	PISO1,
	PISO2,
	FONDO1,
	FONDO2,
	FONDO3,
	FONDO4,
	FONDO1PROP,
	FONDO2PROP,
	FONDO3PROP,
	FONDO4PROP,
	PIEDRAS,
	OBSTACULO_JUMPSLIDE,
	OBSTACULO_JUMPDESTROY,
	OBSTACULO_JUMPSLIDEDESTROY,
	OBSTACULO_SLIDEDESTROY,
	
	
	
}
public class PoolManager : Singleton<PoolManager> 
{
	/// <summary>
	/// Indexed by the enum value cast to byte; a slot stays null until InitPool sets it.
	/// </summary>
	GameObject[] Prefabs;
	List<List<GameObject>> Pool;
	
	/// <summary>
	/// Parent of every clone, and the only field IsInit checks.
	/// </summary>
	Transform transform_;
	
	protected PoolManager() {
	}
	
	public void InitPool(LISTAPOOL _lista, GameObject _go, int _size = 3)
	{
		// Must be set before Expand runs, because Expand clones from this slot; a second call
		// replaces the prefab and adds _size more copies.
		Prefabs[(byte)_lista] =_go;
		
		for (int i=0; i < _size;i++)
		{
			GameObject item = Expand (_lista);
			item.SetActive(false);
		}
	}
	
	public void Init() {
		if  (Pool == null)
		{
			// One list per enum member, so the byte casts elsewhere stay in range: 19 members give
			// indices 0 to 18.
			int _tipos = System.Enum.GetNames(typeof(LISTAPOOL)).Length;
			transform_ = GetComponent<Transform>();
			
			Pool = new List<List<GameObject>>();
			for (int i  = 0; i < _tipos; i++)
			{
				List<GameObject> _newLista = new List<GameObject>();
				Pool.Add(_newLista);
			}
			Prefabs = new GameObject[_tipos];
		}
		
	}
	
	public bool IsInit()
	{
		 return transform_ != null ? true: false;
	}
	
	public void Clear(LISTAPOOL _tipo) {
		int _index = (byte)_tipo;
		
		for (int i = 0; i < Pool[_index].Count; i++)
		{
			Pool[_index][i].SetActive(false);
		}
	}
	
	public void ClearAll() {
		for (int i = 0; i < Pool.Count; i++)
		{
			for (int j = 0; j < Pool[i].Count; j++)
			{
				Pool[i][j].SetActive(false);
			}
		}
	}
	
	GameObject Expand(LISTAPOOL _lista){
		
		GameObject _go = Instantiate(Prefabs[(byte)_lista]);
		Pool [(byte)_lista].Add (_go);
		_go.transform.parent = transform_;
		return _go;
		
	}
	public GameObject Spawn(LISTAPOOL _tipo, Vector3 _pos, Quaternion _rotation) {
		//buscamos en el grupo correspondiente
		int _index = (byte)_tipo;
		// Linear scan that returns the first inactive copy, so list order decides which copy is
		// reused.
		for (int i = 0; i < Pool[_index].Count; i++) 
		{
			if (!Pool[_index][i].activeSelf) {
				Pool[_index][i].SetActive(true);
				Pool[_index][i].transform.position = _pos;
				Pool[_index][i].transform.rotation = _rotation;
				return Pool[_index][i];
			}
		}
		// All copies are busy, so Expand adds one more, left active; the pool grows with no upper
		// limit.
		GameObject _newgo = Expand(_tipo);
		_newgo.transform.position = _pos;
		_newgo.transform.rotation = _rotation;
		
		return _newgo;
	}
	
	/// <summary>
	/// The Vector2 converts to a Vector3 with z set to 0.
	/// </summary>
	public GameObject Spawn(LISTAPOOL _tipo, Vector2 _pos, Quaternion _rotation) {
		//buscamos en el grupo correspondiente
		int _index = (byte)_tipo;
		for (int i = 0; i < Pool[_index].Count; i++) 
		{
			if (!Pool[_index][i].activeSelf) {
				Pool[_index][i].SetActive(true);
				Pool[_index][i].transform.position = _pos;
				Pool[_index][i].transform.rotation = _rotation;
				return Pool[_index][i];
			}
		}
		GameObject _newgo = Expand(_tipo);
		_newgo.transform.position = _pos;
		_newgo.transform.rotation = _rotation;
		
		return _newgo;
	}
	
	public void Despawn(LISTAPOOL _tipo, int _id) {
		
		int _index = (byte)_tipo;
		for (int i = 0; i < Pool[_index].Count; i++) 
		{
			if (Pool[_index][i].GetInstanceID() == _id) {
				Pool[_index][i].SetActive(false);
				return;
			}
		}
	}
	
	public void Despawn(LISTAPOOL _tipo, GameObject _go) {
		int _index = (byte)_tipo;
		for (int i = 0; i < Pool[_index].Count; i++) 
		{
			if (Pool[_index][i].GetInstanceID() == _go.GetInstanceID()) {
				Pool[_index][i].SetActive(false);
				return;
			}
		}
	}
	
	public void Despawn(GameObject _go) {
		
		string _namePrefab = _go.name.Remove(_go.name.Length-7) ;// Asi obtengo el nombre sin el (Clone)
		int _id = _go.GetInstanceID();
		for (int i = 0; i < Pool.Count; i++) {
			// Only lists whose prefab name equals the trimmed name are searched; the copy is then
			// matched by instance ID.
			if (Prefabs[i] != null && Prefabs[i].name == _namePrefab) {
				for (int j = 0; j < Pool[i].Count; j++) {
					if (Pool[i][j].GetInstanceID() == _id) {
						Pool[i][j].SetActive(false);
						return;
					}
				}
			}
		}
		
	}
	
	public Transform GetParent(){
		return transform_;
	}
	
	/// <summary>
	/// Objects are deactivated and destroyed. With Pool null, Init must run again before any other
	/// call.
	/// </summary>
	public void CleanAndDestroy() {
		// ClearAll deactivates every copy first, and Destroy then removes them at the end of the
		// frame.
		ClearAll();
		for (int i = 0; i < Pool.Count; i++) 
		{
			for (int j = 0; j < Pool[i].Count; j++)
			{
				Destroy(Pool[i][j]);
			}
			Pool[i].Clear();
			Pool[i] = null;
		}
		Pool.Clear();
		Pool = null;
	}
}
