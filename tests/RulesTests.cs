/*
 * Checks single rules of the game's parts: object pools, hits on the dog, the spawner's placement
 * and speed-ups, the saved-look loader, lane layers and small helpers. Most tests call Run() for a
 * live scene and then drive the part by hand, spawning through PoolManager and reading private
 * fields through Get. Objects are counted by exact name over Engine.Objects, inactive ones
 * included, so pool sizes can be checked.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Records the pool passed to Recibir_Instance; the test expects every PoolOwnManagerE clone,
/// whether built up front or later, to hold its owner here.
/// </summary>
public class RulesPoolProbe : MonoBehaviour
{
    public PoolOwnManagerE owner;
    void Recibir_Instance(PoolOwnManagerE pool) { owner = pool; }
}

public class PoolRulesTests : GameTest
{
    static GameObject[] Named(string name) => System.Array.FindAll(Engine.Objects, g => g.name == name);

    [Fact]
    public void PoolsPreCreateReuseGrowDespawnAndClear()
    {
        Run();
        PoolManager pm = Singleton<PoolManager>.Instance;
        // Run() leaves two inactive walls in the MURO pool. Init() does not rebuild them, since
        // the next two spawns hand out these same objects and the third grows the pool to three.
        GameObject[] walls = Named("Muro(Clone)");
        Assert.Equal(2, walls.Length);
        Assert.All(walls, w => Assert.False(w.activeSelf));
        pm.Init();
        GameObject a = pm.Spawn(LISTAPOOL.MURO, new Vector3(1, 2, 0), Quaternion.identity);
        GameObject b = pm.Spawn(LISTAPOOL.MURO, Vector3.zero, Quaternion.identity);
        GameObject c = pm.Spawn(LISTAPOOL.MURO, Vector3.zero, Quaternion.identity);
        Assert.Same(walls[0], a);
        Assert.Same(walls[1], b);
        Assert.Equal(3, Named("Muro(Clone)").Length);
        Assert.True(a.activeSelf && c.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), a.transform.position);
        // Despawn works by pool and object, by pool and instance ID, or by object alone; a
        // despawned wall is the next one handed out.
        pm.Despawn(LISTAPOOL.MURO, b);
        Assert.False(b.activeSelf);
        Assert.Same(b, pm.Spawn(LISTAPOOL.MURO, Vector3.zero, Quaternion.identity));
        pm.Despawn(LISTAPOOL.MURO, a.GetInstanceID());
        Assert.False(a.activeSelf);
        pm.Despawn(c);
        Assert.False(c.activeSelf);
        // Clear(MURO) touches only that pool, so another pool's active object stays under the
        // manager until ClearAll.
        pm.Clear(LISTAPOOL.MURO);
        Assert.False(b.activeSelf);
        Assert.Contains(Engine.Objects, g => g.activeSelf && g.transform.parent == pm.transform);
        pm.ClearAll();
        Assert.DoesNotContain(Engine.Objects, g => g.activeSelf && g.transform.parent == pm.transform);
        // After CleanAndDestroy, a fresh Init and an InitPool of size 1, one frame lets the old
        // walls be destroyed, so only the new one is left.
        pm.CleanAndDestroy();
        pm.Init();
        pm.InitPool(LISTAPOOL.MURO, scr_Spawner.instance.Prefab_muro, 1);
        GameObject fresh = pm.Spawn(LISTAPOOL.MURO, Vector3.zero, Quaternion.identity);
        Host.Wait(Host.FrameTime);
        Assert.Single(Named("Muro(Clone)"));
        Assert.DoesNotContain(fresh, new[] { a, b, c });
        pm.Despawn(fresh);
        Assert.False(fresh.activeSelf);

        // Clones are named from the prototype, as in Own_clone_0, built inactive and handed out in
        // order at the given position. Once all are in use, a third request on a pool of 2 grows
        // it to Own_clone_2.
        PoolOwnManagerE own = new PoolOwnManagerE();
        GameObject proto = new GameObject("Own");
        proto.AddComponent<RulesPoolProbe>();
        own.InicializarPool(Engine.MakePrefab(proto), 2);
        GameObject o0 = Named("Own_clone_0")[0], o1 = Named("Own_clone_1")[0];
        Assert.False(o0.activeSelf || o1.activeSelf);
        Assert.Same(own, o0.GetComponent<RulesPoolProbe>().owner);
        Assert.Same(own, o1.GetComponent<RulesPoolProbe>().owner);
        Assert.Same(o0, own.Instantiate(new Vector3(3, 1, 0)));
        Assert.Equal(new Vector3(3, 1, 0), o0.transform.position);
        Assert.Same(o1, own.Instantiate(Vector3.zero));
        GameObject o2 = own.Instantiate(Vector3.zero);
        Assert.Equal("Own_clone_2", o2.name);
        Assert.Same(own, o2.GetComponent<RulesPoolProbe>().owner);
        own.Destroy(o0);
        Assert.False(o0.activeSelf);
        own.ClearPool();
        Assert.False(o1.activeSelf || o2.activeSelf);
    }

    [Fact]
    public void UnknownIdIsIgnoredVector2SpawnReusesOrGrowsOwnPoolInitsOnce()
    {
        Run();
        PoolManager pm = Singleton<PoolManager>.Instance;
        // A Vector2 position is placed with z 0, and a Despawn with ID -1, which no pooled wall
        // has, leaves the wall active.
        GameObject a = pm.Spawn(LISTAPOOL.MURO, new Vector2(1, 2), Quaternion.identity);
        pm.Despawn(LISTAPOOL.MURO, -1);
        Assert.True(a.activeSelf);
        Assert.Same(Named("Muro(Clone)")[0], a);
        Assert.Equal(new Vector3(1, 2, 0), a.transform.position);
        pm.Spawn(LISTAPOOL.MURO, Vector2.zero, Quaternion.identity);
        GameObject c = pm.Spawn(LISTAPOOL.MURO, new Vector2(4, 5), Quaternion.identity);
        Assert.Equal(3, Named("Muro(Clone)").Length);
        Assert.Equal(new Vector3(4, 5, 0), c.transform.position);

        // A second InicializarPool on the same pool is ignored: Two is never cloned, and growth
        // goes on with the One numbering.
        PoolOwnManagerE own = new PoolOwnManagerE();
        own.InicializarPool(Engine.MakePrefab(new GameObject("One")), 1);
        own.InicializarPool(Engine.MakePrefab(new GameObject("Two")), 3);
        Assert.Single(Named("One_clone_0"));
        Assert.Empty(Named("Two_clone_0"));
        Assert.Same(Named("One_clone_0")[0], own.Instantiate(Vector3.zero));
        Assert.Equal("One_clone_1", own.Instantiate(Vector3.zero).name);
    }
}

public class CharacterRulesTests : GameTest
{
    /// <summary>
    /// Places the obstacle in lane 1 at x -4 and height 0.3, close enough that 0.1 second brings it
    /// onto the dog.
    /// </summary>
    static GameObject Obstacle(LISTAPOOL kind)
    {
        GameObject go = Singleton<PoolManager>.Instance.Spawn(kind, new Vector3(-4f, .3f, 0), Quaternion.identity);
        go.GetComponent<scr_obj_Mover>().UpdateLayerRecursive(1);
        return go;
    }

    /// <summary>
    /// The dog is running, at a jump's start, 0.25 second into a jump, or sliding. For example, a
    /// jump obstacle hurts only at the jump's start, and a jump-slide obstacle is avoided only
    /// mid-jump or sliding.
    /// </summary>
    [Theory]
    [InlineData(LISTAPOOL.OBSTACULO_JUMP, "start", true)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMP, "mid", false)]
    [InlineData(LISTAPOOL.OBSTACULO_SLIDE, "run", true)]
    [InlineData(LISTAPOOL.OBSTACULO_SLIDE, "slide", false)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPSLIDE, "run", true)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPSLIDE, "start", true)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPSLIDE, "mid", false)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPSLIDE, "slide", false)]
    public void ObstacleHurtsUnlessItsMoveAvoidsIt(LISTAPOOL kind, string state, bool hurts)
    {
        scr_Character c = Run();
        if (state == "slide") Host.Tap("btn_slide");
        if (state == "start" || state == "mid") Host.Tap("btn_jump");
        if (state == "mid") Host.Wait(.25f);
        GameObject o = Obstacle(kind);
        Host.Wait(.1f);
        // The collider is recorded as last hit even when harmless. A hit takes hit points from 3
        // to 2, moves scr_mago's target from -8.6 to -7.6 and plays snd_DogHit.
        Assert.Same(o.GetComponent<Collider2D>(), Get<Collider2D>(c, "lastColliderHit"));
        Assert.Equal(hurts ? 2 : 3, Get<int>(c, "HitPoints"));
        Assert.Equal(hurts ? -7.6f : -8.6f, Get<float>(scr_mago.instance, "posX_destiny"));
        Assert.Equal(hurts, Output.ToString().Contains("sound: snd_DogHit"));
    }

    [Fact]
    public void WallEndsTheRunAtFullHealth()
    {
        // A wall costs no hit point but ends the run at once and sets scr_mago's target to -6.
        scr_Character c = Run();
        Obstacle(LISTAPOOL.MURO);
        Host.Wait(.1f);
        Assert.Equal(3, Get<int>(c, "HitPoints"));
        Assert.False(c.enabled);
        Assert.Equal(-6f, Get<float>(scr_mago.instance, "posX_destiny"));
        Assert.NotNull(Find("Text_Best"));
    }

    [Fact]
    public void ImmunityIgnoresObstaclesAndWalls()
    {
        // The immunity item lands on the dog in lane 1 and is taken within 0.05 second; after that
        // neither obstacle nor wall costs a point or ends the run.
        scr_Character c = Run();
        scr_inmunity.instance.Spawn(new Vector3(-4.7f, .3f, 0), 1);
        Host.Wait(.05f);
        Obstacle(LISTAPOOL.OBSTACULO_JUMP);
        Host.Wait(.1f);
        Obstacle(LISTAPOOL.MURO);
        Host.Wait(.1f);
        Assert.Equal(3, Get<int>(c, "HitPoints"));
        Assert.True(c.enabled);
        Assert.DoesNotContain("snd_DogHit", Output.ToString());
    }

    [Fact]
    public void SameColliderCountsOnceWithinTwoTenthsOthersCount()
    {
        // The same pooled obstacle respawned within a frame or two counts as the same collider and
        // costs nothing. After 0.25 second it counts again (2 to 1). A different obstacle counts
        // at once, taking the last point and ending the run.
        scr_Character c = Run();
        PoolManager pm = Singleton<PoolManager>.Instance;
        GameObject a = Obstacle(LISTAPOOL.OBSTACULO_JUMP);
        Host.Wait(Host.FrameTime);
        Assert.Equal(2, Get<int>(c, "HitPoints"));
        pm.Despawn(LISTAPOOL.OBSTACULO_JUMP, a);
        Host.Wait(Host.FrameTime);
        Assert.Same(a, Obstacle(LISTAPOOL.OBSTACULO_JUMP));
        Host.Wait(Host.FrameTime);
        Assert.Equal(2, Get<int>(c, "HitPoints"));
        pm.Despawn(LISTAPOOL.OBSTACULO_JUMP, a);
        Host.Wait(.25f);
        Obstacle(LISTAPOOL.OBSTACULO_JUMP);
        Host.Wait(Host.FrameTime);
        Assert.Equal(1, Get<int>(c, "HitPoints"));
        Assert.NotSame(a, Obstacle(LISTAPOOL.OBSTACULO_JUMP));
        Host.Wait(Host.FrameTime);
        Assert.Equal(0, Get<int>(c, "HitPoints"));
        Assert.False(c.enabled);
    }
}

public class SpawnerRulesTests : GameTest
{
    [Fact]
    public void ObstaclesAndWallsTakeTheirLaneHeightAndOffset()
    {
        // The y for each kind per lane, plus the extra x per lane; an object's lane is its physics
        // layer minus 11.
        var heights = new System.Collections.Generic.Dictionary<LISTAPOOL, float[]> {
            [LISTAPOOL.MURO] = new[] { 2.5f, .5f, -2f },
            [LISTAPOOL.OBSTACULO_JUMP] = new[] { 2.1f, 0f, -2.75f },
            [LISTAPOOL.OBSTACULO_SLIDE] = new[] { 2.5f, .7f, -1.5f },
            [LISTAPOOL.OBSTACULO_JUMPSLIDE] = new[] { 1.86f, -.04f, -2.55f } };
        float[] offset = { 1.3f, .9f, 0f };
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        var covered = new System.Collections.Generic.HashSet<(LISTAPOOL, int)>();
        scr_Character c = Run();
        // Frames run until all 12 pairs of 4 kinds and 3 lanes are seen, with a run restarted
        // whenever the dog loses, and 1500 seconds of game time as the limit.
        while (Time.time < 1500 && covered.Count < 12 && Engine.Errors.Count == 0)
        {
            if (!c.enabled) Host.Tap("Button_Run");
            // The distance one frame moves at the speed before the frame; a freshly spawned object
            // may already have moved by this much.
            float step = MatchManager.SpeedGame * Host.FrameTime;
            Engine.Frame(Host.FrameTime);
            var group = new System.Collections.Generic.List<scr_obj_Mover>();
            // Takes the movers that appeared this frame; seen forgets inactive objects, so a
            // reused pooled object counts again.
            foreach (scr_obj_Mover m in Object.FindObjectsOfType(typeof(scr_obj_Mover)))
                if (heights.ContainsKey(m.list) && seen.Add(m.gameObject)) group.Add(m);
            seen.RemoveWhere(g => !g.activeInHierarchy);
            if (group.Count == 0) continue;
            Assert.InRange(group.Count, 2, 3);
            Assert.Equal(2, group.FindAll(m => m.list == LISTAPOOL.MURO).Count);
            float start = -99;
            // The group's spawn x is its members' x minus their lane offsets and must be at least
            // 8 minus one step; for example, a lane 0 wall at 9.3 gives 8.0. Each member must sit
            // at that x plus its offset, unmoved or one step behind.
            foreach (scr_obj_Mover m in group) start = System.Math.Max(start, m.transform.position.x - offset[m.gameObject.layer - 11]);
            Assert.True(start + step > 8f - 1e-3f);
            var lanes = new System.Collections.Generic.HashSet<int>();
            foreach (scr_obj_Mover m in group)
            {
                int lane = m.gameObject.layer - 11;
                Assert.True(lanes.Add(lane));
                covered.Add((m.list, lane));
                Assert.Equal(heights[m.list][lane], m.transform.position.y, 4);
                float moved = start + offset[lane] - m.transform.position.x;
                Assert.True(System.Math.Abs(moved) < 1e-3f || System.Math.Abs(moved - step) < 1e-3f, m.list + " lane " + lane + " off by " + moved);
            }
        }
        Assert.NotEmpty(covered);
    }

    [Fact]
    public void SpeedUpShrinksAllRangesThenOnlyMaximumsThenNothing()
    {
        Run();
        scr_Spawner s = scr_Spawner.instance;
        // The MinT and MaxT of the treat, obstacle and item timers fill v[0] to v[5] in pairs, and
        // v[6] holds the speed.
        string[] timers = { "Time_croquetas", "Time_obstaculos", "Time_item" };
        float[] Read()
        {
            float[] v = new float[7];
            for (int i = 0; i < 3; i++)
            {
                object t = Get<object>(s, timers[i]);
                v[2 * i] = (float)t.GetType().GetField("MinT").GetValue(t);
                v[2 * i + 1] = (float)t.GetType().GetField("MaxT").GetValue(t);
            }
            v[6] = MatchManager.SpeedGame;
            return v;
        }
        int[] phases = new int[3];
        for (int step = 0; step < 40; step++)
        {
            float[] before = Read();
            s.SpeedUp();
            float[] after = Read();
            // While the obstacle MinT is over 1, all six values drop by 0.2 and speed gains 0.2.
            // Then, while its MaxT is over 1.4, only the maximums drop and speed still gains.
            // After that nothing changes.
            int phase = before[2] > 1f ? 0 : before[3] > 1.4f ? 1 : 2;
            phases[phase]++;
            for (int i = 0; i < 6; i++)
                Assert.Equal(before[i] - (phase == 0 || phase == 1 && i % 2 == 1 ? .2f : 0f), after[i], 3);
            Assert.Equal(before[6] + (phase < 2 ? .2f : 0f), after[6], 3);
        }
        // Exactly 18 first-phase steps ending at 0.9 means the obstacle MinT starts at 4.5, since
        // 4.5 - 18 × 0.2 = 0.9.
        Assert.Equal(18, phases[0]);
        Assert.True(phases[1] > 0 && phases[2] > 0);
        Assert.Equal(.9f, Read()[2], 3);
        Assert.True(Read()[3] <= 1.4f);
        // Speed 5 gives pitch 1 and speed 10 gives 1.05, while 7.5 gives 1.025; Mathf.Lerp clamps,
        // so faster speeds stay at 1.05.
        Assert.Equal(Mathf.Lerp(1, 1.05f, (MatchManager.SpeedGame - 5) / 5), AudioManager.GetMusicPitch(), 4);
    }
}

public class LoaderRulesTests : GameTest
{
    /// <summary>
    /// Back 23, hat 9 and medal 9 still pick an atlas entry, while 24, 10 and 10 pick none.
    /// Controller 1 gives "dog1" and 0 gives none, and Dog_IDController keeps the saved number
    /// either way.
    /// </summary>
    [Theory]
    [InlineData(23, 9, 9, 1, "back23", "hat9", "medal9", "dog1")]
    [InlineData(24, 10, 10, 0, null, null, null, null)]
    public void SavedLookBelowCutOffPicksAtlasEntryElseNone(int back, int hat, int medal, int ctrl, string backName, string hatName, string medalName, string ctrlName)
    {
        PlayerPrefs.SetInt("k_back_equip", back);
        PlayerPrefs.SetInt("k_hat_equip", hat);
        PlayerPrefs.SetInt("k_medal_equip", medal);
        PlayerPrefs.SetInt("k_animatorcontroller", ctrl);
        Menu();
        Assert.Equal(backName, MatchManager.Dog_Atlas_Back?.name);
        Assert.Equal(hatName, MatchManager.Dog_Atlas_Hat?.name);
        Assert.Equal(medalName, MatchManager.Dog_Atlas_Amulet?.name);
        Assert.Equal(ctrlName, Find("Dog").GetComponent<Animator>().runtimeAnimatorController?.name);
        Assert.Equal(ctrl, MatchManager.Dog_IDController);
    }
}

public class MoverRulesTests : GameTest
{
    /// <summary>
    /// Lane n puts every SpriteRenderer, root and children, on physics layer 11 + n and sorting
    /// layer n + 1; for example, lane 2 gives 13 and 3.
    /// </summary>
    [Theory]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPSLIDE, 0, 11, 1)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPSLIDE, 1, 12, 2)]
    [InlineData(LISTAPOOL.MURO, 2, 13, 3)]
    public void LaneSetsPhysicsAndSortingLayerFirstChildCopies(LISTAPOOL kind, int lane, int layer, int sorting)
    {
        Run();
        GameObject go = Singleton<PoolManager>.Instance.Spawn(kind, new Vector3(5, 0, 0), Quaternion.identity);
        go.GetComponent<scr_obj_Mover>().UpdateLayerRecursive(lane);
        foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>())
        {
            Assert.Equal(layer, sr.gameObject.layer);
            Assert.Equal(sorting, sr.sortingLayerID);
        }
    }

    /// <summary>
    /// The method maps a physics layer back to the lane it returns (layer minus 11). The root's
    /// sorting layer, preset to 7 to show whether it gets written, changes only for
    /// OBSTACULO_SLIDEDESTROY, while the first child always gets lane + 1.
    /// </summary>
    [Theory]
    [InlineData(LISTAPOOL.OBSTACULO_SLIDEDESTROY, 11, 0, 1)]
    [InlineData(LISTAPOOL.OBSTACULO_SLIDEDESTROY, 12, 1, 2)]
    [InlineData(LISTAPOOL.OBSTACULO_JUMPDESTROY, 13, 2, 7)]
    public void LayerGivesLaneRootSortingOnlyForBrokenSlide(LISTAPOOL kind, int layer, int lane, int rootSorting)
    {
        Run();
        GameObject go = Singleton<PoolManager>.Instance.Spawn(kind, new Vector3(5, 0, 0), Quaternion.identity);
        go.GetComponent<SpriteRenderer>().sortingLayerID = 7;
        Assert.Equal(lane, go.GetComponent<scr_obj_Mover>().UpdateLayerRecursiveInfinity(layer));
        Assert.Equal(layer, go.layer);
        Assert.Equal(rootSorting, go.GetComponent<SpriteRenderer>().sortingLayerID);
        Transform child = go.transform.GetChild(0);
        Assert.Equal(layer, child.gameObject.layer);
        Assert.Equal(lane + 1, child.GetComponent<SpriteRenderer>().sortingLayerID);
    }
}

public class HelperRulesTests : GameTest
{
    [Fact]
    public void MathLayersButtonsMatchAndSingleton()
    {
        // DirX and DirY give the sign of the second value minus the first, and 0 when the two are
        // equal.
        Assert.Equal(1, AMath.DirX(0f, 2f));
        Assert.Equal(-1, AMath.DirY(3f, 2f));
        Transform t = new GameObject("t").transform;
        // The base scale is multiplied by 0.7, 0.85 or 1 for lanes 0 to 2.
        float[] scales = { .7f, .85f, 1f };
        for (int lane = 0; lane < 3; lane++)
        {
            AMath.Scale2Carril(t, lane, new Vector3(2, 1, 1));
            Assert.Equal(new Vector3(2, 1, 1) * scales[lane], t.localScale);
        }
        // 768 is 256 + 512, bits 8 and 9, for the two dog layers; everythingBut(UI) clears bit 5
        // only.
        Assert.Equal(768, k.Layers.onlyIncluding(k.Layers.DOG1, k.Layers.DOG2));
        Assert.Equal(~32, k.Layers.everythingBut(k.Layers.UI));

        // A press shrinks the scale to 0.85 or grows it to 1.15 and the release restores it; the
        // color press turns grey and the release turns white.
        t.localScale = new Vector3(2, 2, 1);
        ButtonsEffects.Effect_Down_Des(t);
        Assert.Equal(new Vector3(2, 2, 1) * .85f, t.localScale);
        ButtonsEffects.Effect_Up_Des();
        Assert.Equal(new Vector3(2, 2, 1), t.localScale);
        ButtonsEffects.Effect_Down_Inc(t);
        Assert.Equal(new Vector3(2, 2, 1) * 1.15f, t.localScale);
        ButtonsEffects.Effect_Up_Inc();
        Assert.Equal(new Vector3(2, 2, 1), t.localScale);
        SpriteRenderer sr = t.gameObject.AddComponent<SpriteRenderer>();
        ButtonsEffects.Effect_Down_ChangeColor(sr);
        Assert.Equal(Color.grey, sr.color);
        ButtonsEffects.Effect_Up_ChangeColor();
        Assert.Equal(Color.white, sr.color);

        MatchManager.Laser_use = 7;
        Assert.Equal(5, MatchManager.Laser_use);
        // The floor speed reads 3 before Start. Start sets InGame, zeroes Croquetas and sets floor
        // speed 5; Stop zeroes the floor speed but leaves InGame true. Laser_use is capped at 5.
        Assert.Equal(3f, MatchManager.SpeedGamePiso);
        MatchManager.Croquetas = 4;
        MatchManager.Start();
        Assert.True(MatchManager.InGame);
        Assert.Equal(0, MatchManager.Croquetas);
        Assert.Equal(5f, MatchManager.SpeedGamePiso);
        MatchManager.Stop();
        Assert.True(MatchManager.InGame);
        Assert.Equal(0f, MatchManager.SpeedGamePiso);
        MatchManager.Pause();
        Assert.Equal(0f, Time.timeScale);
        MatchManager.DesPause();
        Assert.Equal(1f, Time.timeScale);

        PoolManager pm = Singleton<PoolManager>.Instance;
        Assert.Same(pm, Singleton<PoolManager>.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(PoolManager)));
        Assert.Equal("(singleton) PoolManager", pm.name);
    }

    [Fact]
    public void OtherBranchesOfTheHelpers()
    {
        Assert.Equal(0, AMath.DirX(1f, 1f));
        int sum = 0;
        // Each draw is 1 or -1, so a sum within ±18 means the 20 draws under seed 1 are not all
        // the same sign.
        for (int i = 0; i < 20; i++)
        {
            int d = AMath.Dir_random();
            Assert.Equal(1, d * d);
            sum += d;
        }
        Assert.InRange(sum, -18, 18);
        Transform t = new GameObject("t").transform, u = new GameObject("u").transform;
        AMath.Scale2Carril(t, 1, Vector3.zero);
        Assert.Contains("warning: Alguien llamo a zero", Output.ToString());
        t.localScale = Vector3.one;
        // Pressing a second button restores the first to its old scale, and the two releases leave
        // u at 1.
        ButtonsEffects.Effect_Down_Inc(t);
        ButtonsEffects.Effect_Down_Inc(u);
        Assert.Equal(Vector3.one, t.localScale);
        ButtonsEffects.Effect_Up_Inc();
        ButtonsEffects.Effect_Up_Inc();
        Assert.Equal(Vector3.one, u.localScale);
        SpriteRenderer sr = t.gameObject.AddComponent<SpriteRenderer>();
        ButtonsEffects.Effect_Down_ChangeColor(sr, Color.red);
        Assert.Equal(Color.red, sr.color);
        // Laser_use has no lower cap, so -1 is kept.
        MatchManager.Laser_use = -1;
        Assert.Equal(-1, MatchManager.Laser_use);
        // A PoolManager added by hand becomes the singleton instance, and an instance still exists
        // after scene 3 loads.
        PoolManager mine = new GameObject("mine").AddComponent<PoolManager>();
        Assert.Same(mine, Singleton<PoolManager>.Instance);
        Engine.Load(3);
        Assert.NotNull(Singleton<PoolManager>.Instance);
    }
}
