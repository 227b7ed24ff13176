/*
 * Scrolls a floor strip and a backdrop strip of three tiles each to the left, recycles their
 * tiles, and keeps spawning pairs of stones. Start fills the object pools once, measures tile
 * width from the floor prefab's renderer and lays the tiles end to end. Each Update moves the
 * floor at SpeedGamePiso and the backdrop at a third of that. When the leftmost tile passes x -15
 * it is despawned, the array shifts down and a new tile goes after the last one. A timer derived
 * from the same speed schedules the stones.
 */
using UnityEngine;
using CenterSpace.Free;

public class scr_background : MonoBehaviour
{
    public GameObject Prefab_piso1;
    public GameObject Prefab_piso2;
    /// <summary>
    /// Needs at least eight entries: indices 0–3 are plain backdrops and 4–7 their prop variants,
    /// each in its own pool.
    /// </summary>
    public GameObject[] Prefab_fondo;
    public GameObject Prefab_Piedras;

    float spaceadd_piso;
    /// <summary>
    /// Kept ordered left to right, so index 0 is always the tile checked for recycling.
    /// </summary>
    scr_piso[] PisosInPlay = new scr_piso[3];
    scr_piso[] FondosInPlay = new scr_piso[3];
    [System.NonSerialized]
    public static scr_background instance = null;
    float Time_Piedras;
    /// <summary>
    /// Used only for stone heights; the horizontal offsets and the delays come from
    /// UnityEngine.Random.
    /// </summary>
    MersenneTwister RandomPiedras = new MersenneTwister();

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        // The pools are registered only if PoolManager is not yet initialised, so a second Start
        // does not register them again.
        if (!Singleton<PoolManager>.Instance.IsInit())
        {
            Singleton<PoolManager>.Instance.Init();
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.PISO1, Prefab_piso1, 2);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.PISO2, Prefab_piso2, 2);

            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO1, Prefab_fondo[0], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO2, Prefab_fondo[1], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO3, Prefab_fondo[2], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO4, Prefab_fondo[3], 1);

            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO1PROP, Prefab_fondo[4], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO2PROP, Prefab_fondo[5], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO3PROP, Prefab_fondo[6], 1);
            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.FONDO4PROP, Prefab_fondo[7], 1);

            Singleton<PoolManager>.Instance.InitPool(LISTAPOOL.PIEDRAS, Prefab_Piedras, 10);
        }

        // One floor tile's width spaces both strips; with a width of 10 the floors start at x 0,
        // 10 and 20.
        spaceadd_piso = Prefab_piso1.GetComponent<Renderer>().bounds.size.x;

        PisosInPlay[0] = Singleton<PoolManager>.Instance.Spawn(RandomPiso(), new Vector3(0, 0, 5), Quaternion.identity).GetComponent<scr_piso>();
        PisosInPlay[1] = Singleton<PoolManager>.Instance.Spawn(RandomPiso(), new Vector3(spaceadd_piso, 0, 5), Quaternion.identity).GetComponent<scr_piso>();
        PisosInPlay[2] = Singleton<PoolManager>.Instance.Spawn(RandomPiso(), new Vector3(spaceadd_piso+ spaceadd_piso, 0, 5), Quaternion.identity).GetComponent<scr_piso>();

        // Each backdrop overlaps the previous one by 0.05 (0, w-0.05, 2w-0.1), which closes any
        // gap at the seams.
        FondosInPlay[0] = Singleton<PoolManager>.Instance.Spawn(RandomFondo(), new Vector3(0, 3.6f, 6), Quaternion.identity).GetComponent<scr_piso>();
        FondosInPlay[1] = Singleton<PoolManager>.Instance.Spawn(RandomFondo(), new Vector3(spaceadd_piso-0.05f, 3.6f, 6), Quaternion.identity).GetComponent<scr_piso>();
        FondosInPlay[2] = Singleton<PoolManager>.Instance.Spawn(RandomFondo(), new Vector3(spaceadd_piso + spaceadd_piso-0.1f, 3.6f, 6), Quaternion.identity).GetComponent<scr_piso>();

        Time_Piedras = Time.time + AddTime_Piedras();
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < PisosInPlay.Length; i++)
            PisosInPlay[i].transform_.Translate(-Vector3.right * MatchManager.SpeedGamePiso * Time.deltaTime);

        // At most one tile is recycled per frame.
        if (PisosInPlay[0].transform_.position.x < -15f)
        {
            CreateNewPiso();
        }

        // Moving at a third of floor speed gives parallax: with the floor at 3 units/s, the
        // backdrop moves 1 unit/s.
        float SpeedGamePiso_modify = MatchManager.SpeedGamePiso/3 * Time.deltaTime;
        for (int i = 0; i < FondosInPlay.Length; i++)
            FondosInPlay[i].transform_.Translate(-Vector3.right * SpeedGamePiso_modify);

        if (FondosInPlay[0].transform_.position.x < -15f)
        {
            CreateNewFondo();
        }

        if (Time_Piedras <= Time.time)
        {
            // Two stones start at x 9 and at 9.6–10.8, each with its own height between -4.5 and
            // 2.
            Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.PIEDRAS, new Vector3(9, RandomPiedras.NextFloat(-4.5f, 2f), 4), Quaternion.identity);
            Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.PIEDRAS, new Vector3(9+Random.Range(0.6f, 1.2f), RandomPiedras.NextFloat(-4.5f, 2f), 4), Quaternion.identity);
            Time_Piedras = Time.time + AddTime_Piedras();
        }
    }
    float AddTime_Piedras()
    {
        // The delay scales with speed: at 5 the next pair comes after 1 to 2.5 seconds.
        return Random.Range(MatchManager.SpeedGamePiso * 0.2f, MatchManager.SpeedGamePiso * 0.5f);
    }
    LISTAPOOL RandomPiso()
    {
        // The int overload excludes its max, so this yields 0 or 1 with even odds.
        if (Random.Range(0, 2) == 0)
            return LISTAPOOL.PISO1;
        else return LISTAPOOL.PISO2;
    }
    LISTAPOOL RandomFondo()
    {
        // Draws 0–7 with equal odds; 7 falls through to FONDO4PROP.
        int rnd = Random.Range(0, 8);

        if (rnd == 0)
            return LISTAPOOL.FONDO1;
        if (rnd == 1)
            return LISTAPOOL.FONDO2;
        if (rnd == 2)
            return LISTAPOOL.FONDO3;
        if (rnd == 3)
            return LISTAPOOL.FONDO4;

        if (rnd == 4)
            return LISTAPOOL.FONDO1PROP;
        if (rnd == 5)
            return LISTAPOOL.FONDO2PROP;
        if (rnd == 6)
            return LISTAPOOL.FONDO3PROP;

        return LISTAPOOL.FONDO4PROP;
    }
    void CreateNewFondo()
    {
        // The tile goes back to its own pool through its MiTipo.
        Singleton<PoolManager>.Instance.Despawn(FondosInPlay[0].MiTipo, FondosInPlay[0].gameobject_);
        int i = 0;
        for (; i < FondosInPlay.Length - 1; i++)
            FondosInPlay[i] = FondosInPlay[i + 1];
        // After the loop i is Length-1, so i-1 is the tile that was in the middle. Placing the new
        // tile from that tile's position stops frame-step errors from building up into gaps.
        FondosInPlay[i] = Singleton<PoolManager>.Instance.Spawn(RandomFondo(), new Vector3(FondosInPlay[i - 1].transform_.position.x + spaceadd_piso - 0.05f, 3.6f, 6), Quaternion.identity).GetComponent<scr_piso>();
    }
    void CreateNewPiso()
    {
        Singleton<PoolManager>.Instance.Despawn(PisosInPlay[0].MiTipo, PisosInPlay[0].gameobject_);
        int i = 0;
        for (; i < PisosInPlay.Length - 1; i++)
            PisosInPlay[i] = PisosInPlay[i + 1];
        PisosInPlay[i] = Singleton<PoolManager>.Instance.Spawn(RandomPiso(), new Vector3(PisosInPlay[i - 1].transform_.position.x + spaceadd_piso, 0, 5), Quaternion.identity).GetComponent<scr_piso>();
    }
}
