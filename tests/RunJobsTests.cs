/*
 * Drives the game through the inherited test harness and checks the results. Each test loads a
 * scene or starts a run, moves simulated time forward with Host.Wait or single frames, and sends
 * taps, swipes or raw touches. It then asserts on scene objects, static MatchManager state, the
 * animator's "Estado" integer and the text log in Output, where sounds, ads and scene loads appear
 * as lines. Put, Active and Count are shared helpers that place pooled objects in a lane, find
 * live objects by name and count exact log lines.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunJobsTests : GameTest
{
    /// <summary>
    /// Lane y positions from top (index 0) to bottom (index 2); a run starts in the middle lane at
    /// .3. Treats looks up a lane with exact float equality, so a treat's y must match one of these
    /// values exactly.
    /// </summary>
    static readonly float[] LaneY = { 1.85f, .3f, -2.9f };

    /// <summary>
    /// Spawns from the pool at (x, y), then gives the object and its children the lane's layer and
    /// applies the lane's scale. In these tests lane 0 is the top lane and lane 1 the middle.
    /// </summary>
    static GameObject Put(LISTAPOOL list, float x, float y, int lane)
    {
        GameObject go = Singleton<PoolManager>.Instance.Spawn(list, new Vector3(x, y, 0), Quaternion.identity);
        go.GetComponent<scr_obj_Mover>().UpdateLayerRecursive(lane);
        AMath.Scale2Carril(go.transform, lane, Vector3.one);
        return go;
    }

    /// <summary>
    /// Only objects active in the hierarchy count, so pooled objects that have been despawned are
    /// skipped; an empty prefix returns every active object.
    /// </summary>
    static GameObject[] Active(string prefix) => Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)).ToArray();
    static int Estado() => scr_Character.Instance.animator.GetInteger("Estado");
    /// <summary>
    /// Counts whole log lines that match exactly, so a line with any extra text is not counted; the
    /// count covers the whole log since the test began.
    /// </summary>
    int Count(string line) => Output.ToString().Split('\n').Count(l => l == line);

    [Fact]
    public void Launch()
    {
        // Preferences are written before Engine.Load so the startup code reads them; the asserts
        // below check how each one is applied.
        foreach (var (key, value) in new[] { ("k_back_equip", 5), ("k_hat_equip", 10), ("k_medal_equip", 3), ("k_lasermunicion", 2), ("k_money", 40), ("k_animatorcontroller", 3) })
            PlayerPrefs.SetInt(key, value);
        Engine.Load(0);
        Host.Wait(Host.FrameTime);
        Assert.Equal(1, Count("sound: bacl_menu"));
        Assert.True(MatchManager.IsFirstRun);
        // With the first frame plus 1.95 s, "scene 1" has not loaded yet; it appears within the
        // next .1 s, so the splash lasts between about 1.95 and 2.05 s.
        Host.Wait(1.95f);
        Assert.Equal(0, Count("scene 1"));
        Host.Wait(.1f);
        Assert.Contains("scene 1\nscene 2\n", Output.ToString());
        Assert.Equal("cat", scr_Character.Instance.animator.runtimeAnimatorController.name);
        Assert.Contains("back5", Host.Look("Back").Single());
        Assert.Null(Find("Hat"));
        Assert.Equal("medal3", Find("Amulet").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, MatchManager.Laser_use);
        Assert.Equal(Color.white, scr_Character.Instance.sr_but_attack.color);
        Assert.Equal(40, MatchManager.Money);
        Assert.Equal("Laser", MatchManager.Dog_Prefab_laser.name);
        Menu();
        Assert.Equal(1, Count("ad: fullscreen created"));
        Assert.Equal(1, Count("ad: fullscreen shown"));
    }

    [Fact]
    public void StartRun()
    {
        Engine.Load(0);
        Host.Wait(2.1f);
        // On the first run the help popup blocks play and the character stays disabled; any tap
        // closes it and starts the run.
        Host.Tap("Button_Run");
        Assert.NotNull(Find("HelpPop"));
        Assert.Null(Find("Button_Run"));
        Assert.False(scr_Character.Instance.enabled);
        Host.Tap(new Vector2(960, 900));
        Assert.Null(Find("HelpPop"));
        Assert.NotNull(Find("btn_jump"));
        Assert.True(scr_Character.Instance.enabled && scr_Spawner.instance.enabled && MatchManager.InGame);
        Assert.Single(Active("Croqueta"));
        // After pausing, going back and running again, the popup is skipped and the banner ad is
        // not created a second time.
        Host.Tap("Button_Pause");
        Host.Tap("Button_Back");
        Host.Tap("Button_Run");
        Assert.Null(Find("HelpPop"));
        Assert.NotNull(Find("btn_jump"));
        Assert.Equal(1, Count("ad: banner created"));
    }

    [Fact]
    public void LaneChange()
    {
        scr_Character dog = Run();
        Transform t = dog.transform, mago = Find("Mago").transform, sombra = Find("Sombra").transform;
        // Swiping down from the middle lane moves to the bottom lane, which has scale 1, layer 10
        // and sorting layer 3; the shadow sits .8 below the character.
        Host.Swipe(false);
        Assert.Equal((-2.9f, 1f, 10, 3), (t.position.y, t.localScale.x, dog.gameObject.layer, dog.spriteRender.sortingLayerID));
        Assert.Equal((-2.9f, -3.7f), (mago.position.y, sombra.position.y));
        // Swiping down again from the bottom lane leaves the character in place and plays the puff
        // sound once.
        Host.Swipe(false);
        Assert.Equal(-2.9f, t.position.y);
        Assert.Equal(1, Count("sound: snd_puff"));
        Host.Swipe(true);
        Host.Swipe(true);
        // Two upward swipes reach the top lane, which has scale .7, layer 8 and sorting layer 1.
        Assert.Equal((1.85f, .7f, 8, 1), (t.position.y, t.localScale.x, dog.gameObject.layer, dog.spriteRender.sortingLayerID));
        Assert.Equal((1.85f, .7f, 1.17f), (mago.position.y, mago.localScale.x, sombra.position.y));
        // An 80-pixel vertical drag made of raw touches does not count as a swipe, so the lane
        // stays the same.
        Engine.Touch(new Vector2(960, 540), TouchPhase.Began);
        Engine.Frame(Host.FrameTime);
        Engine.Touch(new Vector2(960, 460), TouchPhase.Ended);
        Engine.Frame(Host.FrameTime);
        Assert.Equal(1.85f, t.position.y);
        Host.Tap("btn_jump");
        Host.Wait(.3f);
        float height = t.position.y - 1.85f;
        // A lane change in mid-air keeps the height above the lane: the new y minus .3 stays
        // within .1 of the height measured before the swipe.
        Host.Swipe(false);
        Assert.True(height > .5f);
        Assert.InRange(t.position.y - .3f, height - .1f, height + .1f);
        Host.Wait(1.5f);
        Assert.Equal(.3f, t.position.y);
        // While the game is paused, swipes are ignored.
        Host.Tap("Button_Pause");
        Host.Swipe(true);
        Assert.Equal(.3f, t.position.y);
    }

    [Fact]
    public void Jump()
    {
        scr_Character dog = Run();
        Transform sombra = Find("Sombra").transform;
        // The first child of the jump-slide obstacle is a detector sprite; its sorting order is -9
        // while the character is airborne and 0 after it lands.
        SpriteRenderer detector = Put(LISTAPOOL.OBSTACULO_JUMPSLIDE, 30, 1.86f, 0).transform.GetChild(0).GetComponent<SpriteRenderer>();
        // A jump sets Estado to 3 and greys the button. At default speed it lasts between 1.4 and
        // 1.55 s, and the shadow shrinks below .5 near the peak.
        Host.Tap("btn_jump");
        Assert.Equal(3, Estado());
        Assert.Equal(new Color32(90, 90, 90, 255), dog.sr_but_jump.color);
        Host.Wait(.7f);
        Assert.True(dog.transform.position.y > 1.3f);
        Assert.True(sombra.localScale.x < .5f);
        Assert.Equal(-9, detector.sortingOrder);
        Host.Wait(.7f);
        Assert.Equal(3, Estado());
        Assert.True(sombra.localScale.x > .7f);
        Host.Wait(.15f);
        Assert.Equal((0, .3f, .85f, 0), (Estado(), dog.transform.position.y, sombra.localScale.x, detector.sortingOrder));
        Assert.Equal(Color.white, dog.sr_but_jump.color);
        // At SpeedGame 10 the jump is shorter, ending between .7 and .8 s.
        MatchManager.SpeedGame = 10;
        Host.Tap("btn_jump");
        Host.Wait(.7f);
        Assert.Equal(3, Estado());
        Host.Wait(.1f);
        Assert.Equal((0, .3f), (Estado(), dog.transform.position.y));
    }

    [Fact]
    public void Slide()
    {
        scr_Character dog = Run();
        // A slide sets Estado to 2 for between .9 and 1.05 s at default speed, or between .45 and
        // .55 s at SpeedGame 10.
        Host.Tap("btn_slide");
        Assert.Equal(2, Estado());
        Assert.Equal(new Color32(90, 90, 90, 255), dog.sr_but_slide.color);
        Host.Wait(.9f);
        Assert.Equal(2, Estado());
        Host.Wait(.15f);
        Assert.Equal(0, Estado());
        Assert.Equal(Color.white, dog.sr_but_slide.color);
        MatchManager.SpeedGame = 10;
        Host.Tap("btn_slide");
        Host.Wait(.45f);
        Assert.Equal(2, Estado());
        Host.Wait(.1f);
        Assert.Equal(0, Estado());
    }

    [Fact]
    public void Laser()
    {
        // With one laser shot, firing sets Estado to 1 and empties the ammo at once. The beam
        // appears between .1 and .2 s and clears both lane-1 obstacles.
        PlayerPrefs.SetInt("k_lasermunicion", 1);
        scr_Character dog = Run();
        Assert.Equal(Color.white, dog.sr_but_attack.color);
        GameObject wall = Put(LISTAPOOL.MURO, 2, .5f, 1), jump = Put(LISTAPOOL.OBSTACULO_JUMP, 4, 0, 1);
        Host.Tap("btn_attack");
        Assert.Equal((1, 0), (Estado(), MatchManager.Laser_use));
        Assert.Equal(new Color32(90, 90, 90, 255), dog.sr_but_attack.color);
        Host.Wait(.1f);
        Assert.Null(Find("Laser"));
        Host.Wait(.1f);
        Assert.NotNull(Find("Laser"));
        Assert.False(wall.activeSelf || jump.activeSelf);
        // The jump obstacle is replaced by a broken copy on layer 12 with scale .85, placed
        // between the two destroyed objects.
        GameObject broken = Find("Obstaculo_Jump_Roto(Clone)");
        Assert.Equal((12, .85f), (broken.layer, broken.transform.localScale.x));
        Assert.InRange(broken.transform.position.x, 2.5f, 4);
        Host.Wait(.9f);
        Assert.Null(Find("Laser"));
        Assert.Equal(0, Estado());
        // With no ammo left, tapping attack does nothing, so the laser sound is logged only once.
        Host.Tap("btn_attack");
        Assert.Equal(0, Estado());
        Assert.Equal(1, Count("sound: snd_Laser"));
    }

    [Fact]
    public void Treats()
    {
        scr_Character dog = Run();
        // Writes the private Distance field through reflection so the spawner moves on to treat
        // rows that end in special pieces.
        typeof(scr_timer).GetField("Distance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scr_timer.instance, 350f);
        Host.Wait(1);
        GameObject[] row;
        // Waits frame by frame until a row enters past x = 7; the row is ordered from left to
        // right.
        while ((row = Active("Croqueta").Where(c => c.transform.position.x > 7).OrderBy(c => c.transform.position.x).ToArray()).Length == 0)
            Host.Wait(Host.FrameTime);
        int n = row.Length;
        Assert.InRange(n, 3, 8);
        string[] sprites = row.Select(c => c.GetComponent<SpriteRenderer>().sprite.name).ToArray();
        Assert.Equal(Enumerable.Repeat("Croqueta", n - 3).Concat(new[] { "Croqueta_madera", "Croqueta_madera", "Croqueta_brilli" }), sprites);
        int lane = System.Array.IndexOf(LaneY, row[0].transform.position.y);
        // Moves the character one lane toward the row. This works because the run starts in lane
        // 1: lane 0 means swipe up, otherwise swipe down.
        if (lane != 1) Host.Swipe(lane == 0);
        int before = MatchManager.Croquetas, sounds = Count("sound: snd_Croqueta");
        float pop = 0;
        while (row.Any(c => c.activeSelf))
        {
            Host.Wait(Host.FrameTime);
            // Records the counter's scale on the first frame the count rises, to check the pop
            // animation.
            if (pop == 0 && MatchManager.Croquetas > before) pop = dog.txt_croquetas.transform.localScale.x;
        }
        // Each plain treat adds 1 and the three special ones add 20 together. For example, with n
        // = 6 the total rises by 3 + 20 = 23, while each treat still plays one sound.
        Assert.Equal(before + n - 3 + 20, MatchManager.Croquetas);
        Assert.Equal(MatchManager.Croquetas.ToString(), dog.txt_croquetas.text);
        Assert.Equal(sounds + n, Count("sound: snd_Croqueta"));
        Assert.InRange(pop, .69f, .9f);
    }

    [Fact]
    public void Pickups()
    {
        scr_Character dog = Run();
        Transform mago = Find("Mago").transform;
        // The obstacle is placed behind the character, at x -2 in lane 1, and causes one hit; the
        // hit-extra pickup then leaves the figure at -8.6.
        Put(LISTAPOOL.OBSTACULO_JUMP, -2, 0, 1);
        scr_hitextra.instance.Spawn(new Vector3(0, .3f), 1);
        Host.Wait(1.5f);
        Assert.Equal(1, Count("sound: snd_DogHit"));
        Assert.Equal(-8.6f, mago.position.x);
        // A second hit-extra pickup with no hit to offset still plays the power-up sound but
        // leaves the figure at -8.6.
        scr_hitextra.instance.Spawn(new Vector3(-3, .3f), 1);
        Host.Wait(.5f);
        Assert.Equal(-8.6f, mago.position.x);
        Assert.Equal(2, Count("sound: snd_PowerUp"));
        scr_pila.instance.Spawn(new Vector3(-3, .3f), 1);
        Host.Wait(.3f);
        Assert.Equal((Color.white, 1), (dog.sr_but_attack.color, MatchManager.Laser_use));
        // Immunity doubles the music pitch and makes the sprite blink, and the wall and slide
        // obstacles do not end the run. The pitch is still 2 after 7.8 s and back near 1 after 8.3
        // s.
        scr_inmunity.instance.Spawn(new Vector3(-3, .3f), 1);
        Put(LISTAPOOL.MURO, -1, .5f, 1);
        Put(LISTAPOOL.OBSTACULO_SLIDE, 1, .7f, 1);
        Host.Wait(.3f);
        Assert.Equal(2f, AudioManager.GetMusicPitch());
        bool shown = dog.spriteRender.enabled;
        Host.Wait(.2f);
        Assert.NotEqual(shown, dog.spriteRender.enabled);
        Host.Wait(1.5f);
        Assert.Equal((0, -8.6f), (Estado(), mago.position.x));
        Host.Wait(5.8f);
        Assert.Equal(2f, AudioManager.GetMusicPitch());
        Host.Wait(.5f);
        Assert.InRange(AudioManager.GetMusicPitch(), 1f, 1.01f);
        Assert.True(dog.spriteRender.enabled);
    }

    [Fact]
    public void Obstacles()
    {
        Run();
        Transform mago = Find("Mago").transform;
        // A hit plays the hit sound and starts three "Hit" entries; each hit then moves the figure
        // forward, to -7.6 and then -6.6.
        Put(LISTAPOOL.OBSTACULO_JUMP, -2, 0, 1);
        Host.Wait(.5f);
        Assert.Equal(1, Count("sound: snd_DogHit"));
        Assert.Equal(3, Host.Look("Hit").Count(l => l.EndsWith("(playing)")));
        Host.Wait(2);
        Assert.Equal(-7.6f, mago.position.x);
        Material glitch = Find("MagoAtlas512_12").GetComponent<Renderer>().sharedMaterial;
        Assert.Equal(0f, glitch.GetFloat("_DispGlitchOn"));
        Put(LISTAPOOL.OBSTACULO_JUMP, -2, 0, 1);
        Host.Wait(2.5f);
        // The glitch flag on the shared material turns on only after the second hit.
        Assert.Equal((-6.6f, 1f), (mago.position.x, glitch.GetFloat("_DispGlitchOn")));
        // A wall hit ends the run: Estado is 4, the best-score text shows, and the figure moves on
        // to -6.
        Put(LISTAPOOL.MURO, -2, .5f, 1);
        Host.Wait(.5f);
        Assert.Equal(4, Estado());
        Assert.NotNull(Find("Text_Best"));
        Host.Wait(1.5f);
        Assert.Equal(-6f, mago.position.x);
    }

    [Fact]
    public void SpawningAndSpeed()
    {
        scr_Character dog = Run();
        float start = Time.time, treats = 0, walls = 0, speed9 = 0;
        // Speed stays at 5 until about 3 s, then rises; the music pitch rises with it.
        Host.Wait(2.9f);
        Assert.Equal((5f, 1f), (MatchManager.SpeedGame, AudioManager.GetMusicPitch()));
        Host.Wait(.2f);
        Assert.Equal(5.2f, MatchManager.SpeedGame, 3);
        Assert.Equal(1.002f, AudioManager.GetMusicPitch(), 4);
        GameObject item = null;
        bool inGroup = false;
        // Polls every frame for up to 61 s, recording when the first treat and the first obstacle
        // group enter from the right and the speed at 9.05 s. The loop stops at the first pickup
        // that passes x = 7.
        while (item == null && Time.time - start < 61)
        {
            Host.Wait(Host.FrameTime);
            float t = Time.time - start;
            if (treats == 0 && Active("Croqueta").Any(c => c.transform.position.x > 7)) treats = t;
            GameObject[] group = Active("Muro").Concat(Active("Obstaculo")).Where(o => o.transform.position.x > 7.5f).ToArray();
            // Only the first frame in which a new group appears is checked: each group has exactly
            // two walls and a distinct layer for every member.
            if (group.Length > 0 && !inGroup)
            {
                if (walls == 0) walls = t;
                Assert.Equal(2, group.Count(o => o.name.StartsWith("Muro")));
                Assert.Equal(group.Length, group.Select(o => o.layer).Distinct().Count());
            }
            inGroup = group.Length > 0;
            if (speed9 == 0 && t > 9.05f) speed9 = MatchManager.SpeedGame;
            item = new[] { "hitextra", "inmunity", "pila" }.Select(Find).FirstOrDefault(p => p.transform.position.x > 7);
            // Respawns the immunity pickup under the character whenever it wears off, read through
            // the private IsInmortal field, so obstacle hits cannot end the long loop.
            if (t > 5 && !Get<bool>(dog, "IsInmortal")) scr_inmunity.instance.Spawn(new Vector3(-4.7f, .3f), 1);
        }
        Assert.InRange(treats, 3, 5.05f);
        Assert.InRange(walls, 5, 7.05f);
        Assert.Equal(5.4f, speed9, 3);
        Assert.InRange(Time.time - start, 40, 60.1f);
    }

    [Fact]
    public void DistanceAndScenery()
    {
        Menu();
        // Collects every active scenery tile; tiles with z = 5 are the floor and those with z = 6
        // the background.
        Transform[] tiles = Active("").Where(o => o.GetComponent<scr_piso>() != null).Select(o => o.transform).ToArray();
        Transform floor = tiles.First(p => p.position.z == 5), back = tiles.First(p => p.position.z == 6);
        float f = floor.position.x, b = back.position.x;
        Host.Wait(1);
        // In the menu the floor scrolls 3 units per second and the background 1 unit per second.
        Assert.Equal(f - 3, floor.position.x, 2);
        Assert.Equal(b - 1, back.position.x, 2);
        while (Active("Piedra").Count(r => r.transform.position.x > 8.9f) < 2) Host.Wait(Host.FrameTime);
        float[] pair = Active("Piedra").Select(r => r.transform.position.x).Where(x => x > 8.9f).OrderBy(x => x).ToArray();
        Assert.Equal(2, pair.Length);
        Assert.InRange(pair[1] - pair[0], .59f, 1.21f);
        Host.Wait(15);
        Assert.All(Active("Piedra"), r => Assert.True(r.transform.position.x > -12.1f));
        // Each layer keeps three tiles, starting at no less than -15, spaced 12 apart for the
        // floor and 11.95 for the background.
        foreach (var (z, gap) in new[] { (5f, 12f), (6f, 11.95f) })
        {
            float[] xs = Active("").Where(o => o.GetComponent<scr_piso>() != null && o.transform.position.z == z).Select(o => o.transform.position.x).OrderBy(x => x).ToArray();
            Assert.Equal(3, xs.Length);
            Assert.True(xs[0] >= -15);
            Assert.Equal(gap, xs[1] - xs[0], 2);
            Assert.Equal(gap, xs[2] - xs[1], 2);
        }
        Host.Tap("Button_Run");
        // Picks the rightmost active tile in each layer again, because tiles in the earlier list
        // may have been recycled.
        floor = tiles.Where(p => p.gameObject.activeSelf && p.position.z == 5).OrderBy(p => p.position.x).Last();
        back = tiles.Where(p => p.gameObject.activeSelf && p.position.z == 6).OrderBy(p => p.position.x).Last();
        f = floor.position.x;
        b = back.position.x;
        float d = scr_timer.instance.GetDistance();
        Host.Wait(1);
        // During a run the floor moves at SpeedGame (5) and the background at a third of that.
        // Distance grows by 5/3 per second, and the on-screen text reads "2" after one second.
        Assert.Equal(f - 5, floor.position.x, 2);
        Assert.Equal(b - 5 / 3f, back.position.x, 2);
        Assert.Equal(d + 5 / 3f, scr_timer.instance.GetDistance(), 2);
        Assert.Equal("2", Find("txt_distance").GetComponent<TextMesh>().text);
    }
}
