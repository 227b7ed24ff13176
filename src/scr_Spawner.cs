/*
 * Spawns a stream of croquetas, obstacles with walls, and items into the lanes held in Carriles.
 * StartGame fills the pools once, sets three spawn timers, seeds lastObj with a first croqueta and
 * enables Update, which fires at most one due timer per frame and places each new group to the
 * right of lastObj. SpeedUp, called from scr_timer, narrows the timer windows and raises game
 * speed and music pitch. UpdateLayers applies lane scaling through AMath and passes the lane to
 * each object's scr_obj_Mover.
 */
using CenterSpace.Free;
using UnityEngine;

public class scr_Spawner : MonoBehaviour
{
    [HideInInspector]
    public static scr_Spawner instance = null;

    public GameObject Prefab_Croquetas;

    public GameObject[] Prefabs_Obstaculos;
    public GameObject[] Prefabs_ObstaculosDestruidos;

    public GameObject Prefab_muro;
    //=========================================================
    //En c# los struct se manejan por copia
    private struct TimerManager
    {
        public float TimeSpawn;
        public float MinT;
        public float MaxT;

        /// <summary>
        /// Because the timers are struct fields, not properties, calling this on a field changes
        /// the stored window itself; both bounds move equally, so the window keeps its width.
        /// </summary>
        public void ReduceTime(float _less)
        {
            MinT -= _less;
            MaxT -= _less;
        }
    }

    private TimerManager Time_croquetas;
    private TimerManager Time_obstaculos;
    private TimerManager Time_item;

    /// <summary>
    /// Width of one croqueta from the prefab's renderer bounds; pieces in a row are placed this far
    /// apart so they sit edge to edge.
    /// </summary>
    private float spaceadd_croquetas;
    public Transform[] Carriles;
    //=========================================================
    private Transform lastObj;

    private MersenneTwister Random_Carril = new MersenneTwister();
    private MersenneTwister Random_Obstaculo = new MersenneTwister();

    void Awake() { instance = this; }

    public void StartGame() 
    {
        // Pools are created only on the first StartGame; later restarts reuse them. The prefab
        // arrays are read at indexes 0 to 2, so each needs at least three entries.
        if (!MatchManager.FirstRun)
        {
            MatchManager.FirstRun = true;

            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.CROQUETAS, Prefab_Croquetas, 9);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.OBSTACULO_SLIDE, Prefabs_Obstaculos[0], 2);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.OBSTACULO_JUMP, Prefabs_Obstaculos[1], 2);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.OBSTACULO_JUMPSLIDE, Prefabs_Obstaculos[2], 2);

            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.OBSTACULO_SLIDEDESTROY, Prefabs_ObstaculosDestruidos[0], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.OBSTACULO_JUMPDESTROY, Prefabs_ObstaculosDestruidos[1], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.OBSTACULO_JUMPSLIDEDESTROY, Prefabs_ObstaculosDestruidos[2], 1);

            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.MURO, Prefab_muro, 2);
        }

        spaceadd_croquetas = Prefab_Croquetas.GetComponent<Renderer>().bounds.size.x;

        //=============================================================
        Time_croquetas.TimeSpawn = Time.time + Random.Range(3f, 5f);
        // The first spawn of each kind comes after a random delay from now; later spawns are
        // rescheduled with a random gap between MinT and MaxT, e.g. croquetas every 6 to 9 seconds
        // at the start.
        Time_croquetas.MinT = 6f;
        Time_croquetas.MaxT = 9f;

        Time_obstaculos.TimeSpawn = Time.time + Random.Range(5f, 7f);
        Time_obstaculos.MinT = 4.5f;
        Time_obstaculos.MaxT = 6f;

        Time_item.TimeSpawn = Time.time + Random.Range(40f, 60f);
        Time_item.MinT = 30f;
        Time_item.MaxT = 45f;

        //================================================

        int Carril = Random_Carril.Next(0, 2);

        // A first croqueta at x = 8 seeds lastObj, which Update reads for every placement, so
        // StartGame has to run before Update is enabled.
        lastObj = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.CROQUETAS, new Vector3(8f, Carriles[Carril].position.y, 0f), Quaternion.identity).transform;
        UpdateLayers(lastObj, Carril, Vector3.one);
        enabled = true;
        MatchManager.Start();
    }

    public void Finish()
    {
        MatchManager.Stop();
        enabled = false;
    }

    private void Update()
    {
        // Only one kind can fire per frame, in the order croquetas, obstacles, items; a due
        // obstacle or item waits until no earlier kind is due.
        if (Time_croquetas.TimeSpawn <= Time.time)
        {
            int cantidad = Random.Range(3, 9);
            int Carril = Random_Carril.Next(0, 2);

            // A new row starts one unit past the right edge of the last placed object, but never
            // before x = 8.
            float x = lastObj.GetComponent<Renderer>().bounds.max.x + 1f;

            if (x < 8f)
            {
                x = 8f;
            }

            int chance_madera = 0;
            int chance_brilli = 0;

            float dist = scr_timer.instance.GetDistance();

            // Special pieces depend on distance: none up to 100; between 100 and 300 one wooden
            // piece per full 50 past 100, e.g. 180 gives 1 and 260 gives 3; from 300 on, two
            // wooden and one bright.
            if (dist > 100f)
            {
                if (dist < 300f)
                {
                    chance_madera = (int)((dist - 100f) / 50f);

                    if (chance_madera > 3) chance_madera = 3;
                }
                else
                {
                    chance_madera = 2;
                    chance_brilli = 1;
                }
            }

            scr_croquetas[] Array_croquetas = new scr_croquetas[cantidad];

            for(int i = 0; i < cantidad; i++)
            {            

                lastObj = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.CROQUETAS, new Vector3( x, Carriles[Carril].position.y, 0f), Quaternion.identity).transform;
                UpdateLayers(lastObj, Carril, Vector3.one);
                Array_croquetas[i] = lastObj.GetComponent<scr_croquetas>();

                x += spaceadd_croquetas;
            }

            int _cred_madera = 0;
            int _cred_brilli = 0;
            // Walking from the last piece backwards hands out bright first, then wooden, then
            // normal, so specials sit at the right end; e.g. 5 pieces at distance 400 give index 4
            // bright, 3 and 2 wooden, 1 and 0 normal.
            for (int i = cantidad - 1; i > -1; i--)
            {
                if (_cred_brilli < chance_brilli)
                {
                    Array_croquetas[i].ChangeSprite(scr_croquetas.TipoCroqueta.BRILLI);
                    _cred_brilli++;
                }
                else if (_cred_madera < chance_madera)
                {
                    Array_croquetas[i].ChangeSprite(scr_croquetas.TipoCroqueta.MADERA);
                    _cred_madera++;
                }
                else
                {
                    Array_croquetas[i].ChangeSprite(scr_croquetas.TipoCroqueta.NORMAL);
                }
            }

            Time_croquetas.TimeSpawn = Time.time + Random.Range(Time_croquetas.MinT, Time_croquetas.MaxT);
        }
        else if (Time_obstaculos.TimeSpawn <= Time.time)
        {
            int Carril = Random_Carril.Next(0, 2);
            // The kind is an index into Prefabs_Obstaculos: 0, 1 and 2 place the matching obstacle
            // in the drawn lane, and any other value sets Tiene_X so only walls are placed.
            int numero = Random_Obstaculo.Next(0, Prefabs_Obstaculos.Length);
            float x = lastObj.GetComponent<Renderer>().bounds.max.x + 6.5f; //le damos un margen de .5f;

            if (x < 8f)
            {
                x = 8f;
            }

            bool Tiene_X = false;
            //========================
            if (numero == 0)
            {
                float _posY = CalculatePosY(LISTAPOOL.OBSTACULO_SLIDE, Carril);

                // x adds the lane's offset from AddSpaceX and y is the height CalculatePosY gives
                // for this obstacle type in this lane; the other kinds follow the same pattern.
                lastObj = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_SLIDE, new Vector3(x + AddSpaceX(Carril), _posY ,0f), Quaternion.identity).transform;

                UpdateLayers(lastObj, Carril, Vector3.one);
            }
            else if (numero == 1)
            {
                float _posY = CalculatePosY(LISTAPOOL.OBSTACULO_JUMP, Carril);

                lastObj = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_JUMP, new Vector3(x + AddSpaceX(Carril), _posY), Quaternion.identity).transform;
                
                UpdateLayers(lastObj, Carril, Vector3.one);
            }
            else if (numero == 2)
            {
                float _posY = CalculatePosY(LISTAPOOL.OBSTACULO_JUMPSLIDE, Carril);

                lastObj = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_JUMPSLIDE, new Vector3(x + AddSpaceX(Carril), _posY), Quaternion.identity).transform;

                UpdateLayers(lastObj, Carril, Vector3.one);
            }
            else
            {
                Tiene_X = true;
            }

            //========================

            int carrila, carrilb;

            // carrila and carrilb are the two lanes other than Carril, e.g. Carril 1 gives 0 and
            // 2; any value besides 0 and 1 is handled as lane 2.
            switch (Carril)
            {
                case 0:
                    carrila = 1;
                    carrilb = 2;
                    break;
                case 1:
                    carrila = 0;
                    carrilb = 2;
                    break;
                default:
                    carrila = 0;
                    carrilb = 1;
                    break;
            }

            // With an obstacle placed, walls fill the two other lanes at the same x and lastObj
            // stays the obstacle; without one, the first wall becomes lastObj. Walls use base
            // scale (1, 0.8, 0), which Scale2Carril then shrinks by lane.
            if (!Tiene_X)
            {
                float _posYtemp = CalculatePosY(LISTAPOOL.MURO, carrila);

                Transform Muro = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.MURO, new Vector3(x + AddSpaceX(carrila), _posYtemp), Quaternion.identity).transform;
                UpdateLayers(Muro, carrila, new Vector3(1f, .8f, 0f));

                _posYtemp = CalculatePosY(LISTAPOOL.MURO, carrilb);

                Muro = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.MURO, new Vector3(x + AddSpaceX(carrilb), _posYtemp), Quaternion.identity).transform;
                UpdateLayers(Muro, carrilb, new Vector3(1f, .8f, 0f));
            }
            else
            {
                float _posYtemp = CalculatePosY(LISTAPOOL.MURO, carrila);

                lastObj = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.MURO, new Vector3(x + AddSpaceX(carrila), _posYtemp), Quaternion.identity).transform;
                UpdateLayers(lastObj, carrila, new Vector3(1, .8f, 0f));

                _posYtemp = CalculatePosY(LISTAPOOL.MURO, carrilb);

                Transform Muro = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.MURO, new Vector3(x + AddSpaceX(carrilb), _posYtemp), Quaternion.identity).transform;
                UpdateLayers(Muro, carrilb, new Vector3(1, .8f, 0f));
            }

            Time_obstaculos.TimeSpawn = Time.time + Random.Range(Time_obstaculos.MinT, Time_obstaculos.MaxT);
        }
        else if (Time_item.TimeSpawn <= Time.time)
        {
            int Carril = Random_Carril.Next(0, 2);

            float x = lastObj.GetComponent<Renderer>().bounds.max.x + 3f;

            if (x < 8f)
            {
                x = 8f;
            }

            // One of three item singletons is picked with even odds; each Spawn gets the lane and
            // returns the placed transform, which becomes lastObj.
            int item = Random.Range(0,3);

            if (item == 0)
            {
                lastObj = scr_hitextra.instance.Spawn(new Vector3(x, Carriles[Carril].position.y), Carril);
            }
            else if (item == 1)
            {
                lastObj = scr_inmunity.instance.Spawn(new Vector3(x, Carriles[Carril].position.y), Carril);
            }
            else if (item == 2)
            {
                lastObj = scr_pila.instance.Spawn(new Vector3(x, Carriles[Carril].position.y), Carril);
            }

            Time_item.TimeSpawn = Time.time + Random.Range(Time_item.MinT, Time_item.MaxT);
        }
    }

    /// <summary>
    /// Extra x push per lane: 1.3 for lane 0, 0.9 for lane 1, none for any other value.
    /// </summary>
    private float AddSpaceX(int _carril)
    {
        if (_carril == 0) return 1.3f;
        if (_carril == 1) return 0.9f;

        return 0f;// cuando es 2
    }

    /// <summary>
    /// Heights are fixed per pool type and lane, with lane 0 highest; a type not listed logs a
    /// warning and returns 0.
    /// </summary>
    private float CalculatePosY(LISTAPOOL _tipo, int _carril)
    {
        switch(_tipo)
        {
            case LISTAPOOL.MURO:

                if (_carril == 0) return 2.5f;
                if (_carril == 1) return 0.5f;
                return -2f;

            case LISTAPOOL.OBSTACULO_JUMP:

                if (_carril == 0) return 2.1f;
                if (_carril == 1) return 0f;
                return -2.75f;

            case LISTAPOOL.OBSTACULO_SLIDE:

                if (_carril == 0) return 2.5f;
                if (_carril == 1) return 0.7f;
                return -1.5f;

            case LISTAPOOL.OBSTACULO_JUMPSLIDE:

                if (_carril == 0) return 1.86f;
                if (_carril == 1) return -0.04f;
                return -2.55f;

        }

        Debug.LogWarning("No deberia entrar aqui");
        return 0f;
    }

    public void SpeedUp() 
    {
        // Two phases: while the obstacle MinT is above 1, every window shrinks at both ends by
        // 0.2; after that only the upper bounds shrink until the obstacle MaxT reaches 1.4, and
        // later calls change nothing, not even the game speed.
        if (Time_obstaculos.MinT > 1f)
        {
            Time_croquetas.ReduceTime(.2f);
            Time_obstaculos.ReduceTime(.2f);
            Time_item.ReduceTime(.2f);

            MatchManager.SpeedGame += .2f;

            if(AudioManager.GetMusicPitch() < 2f)
            {
                // Mathf.Lerp clamps its t, so pitch rises from 1 at SpeedGame 5 to 1.05 at
                // SpeedGame 10 and stays there; e.g. SpeedGame 7 gives t 0.4 and pitch 1.02.
                AudioManager.SetMusicPitch(Mathf.Lerp(1f, 1.05f, (MatchManager.SpeedGame - 5f) / 5f ));
            }

            if (Time_obstaculos.MinT <= .8f)
            {
                Debug.Log("Llego al limite en min en speedup");
            }
        }
        else if (Time_obstaculos.MaxT > 1.4f)
        {
            Time_croquetas.MaxT -= .2f;
            Time_obstaculos.MaxT -= .2f;
            Time_item.MaxT -= .2f;

            MatchManager.SpeedGame += .2f;

            if (AudioManager.GetMusicPitch() < 2f)
            {
                AudioManager.SetMusicPitch(Mathf.Lerp(1f, 1.05f, (MatchManager.SpeedGame - 5f) / 5f));
            }

            if (Time_obstaculos.MaxT <= 1.4f)
            {
                Debug.Log("Llego al limite en max en speedup");
            }
        }
    }

    private void UpdateLayers(Transform _objeto, int _carril, Vector3 _scale)
    {
        // Lane scaling comes first, then the lane goes to scr_obj_Mover, which every spawned
        // object must carry.
        AMath.Scale2Carril(_objeto, _carril, _scale);
        scr_obj_Mover Mover_ = _objeto.GetComponent<scr_obj_Mover>();
        Mover_.UpdateLayerRecursive(_carril);
    }
}
