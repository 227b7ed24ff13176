/*
 * Plays whole menu and run flows through taps, waits and saved values, then checks what the game
 * shows, saves and prints. Each test starts from GameTest's fresh launch and reaches the menu or a
 * run through Menu() or Run(). It reads the printed "sound:", "ad:", scene and "quit" lines back
 * from Output, clearing Output first where only one step's lines matter. Wall() is the shared way
 * to end a run and reach the game-over screen.
 */
using UnityEngine;
using Xunit;

public class MenuJobsTests : GameTest
{
    /// <summary>
    /// Puts a pooled wall in lane 1 at the running height 0.3, just ahead of the dog, then waits a
    /// second so it ends the run; the game-over texts and buttons exist only after this wait.
    /// </summary>
    static GameObject Wall()
    {
        GameObject wall = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.MURO, new Vector3(-3, 0.3f, 0), Quaternion.identity);
        wall.GetComponent<scr_obj_Mover>().UpdateLayerRecursive(1);
        Host.Wait(1);
        return wall;
    }

    static string Text(string name) => Find(name).GetComponent<TextMesh>().text;

    [Fact]
    public void GameOverSavesRecordMoneyAndChargesThenRunsAgainOrGoesBack()
    {
        // Money 7 and two laser charges are saved first. Money is 12 after the run, so the run
        // adds 5, and the single btn_attack tap leaves one charge.
        PlayerPrefs.SetInt("k_money", 7);
        PlayerPrefs.SetInt("k_lasermunicion", 2);
        scr_Character dog = Run();
        Host.Tap("btn_attack");
        GameObject treat = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.CROQUETAS, new Vector3(-4.5f, 0.3f, 0), Quaternion.identity);
        treat.GetComponent<scr_obj_Mover>().UpdateLayerRecursive(1);
        treat.GetComponent<scr_croquetas>().ChangeSprite(5);
        Host.Wait(1.2f);
        Wall();
        float best = scr_timer.instance.GetDistance();
        Assert.True(best > 0);
        // No earlier record exists, so the best text carries the "NEW RECORD!!" line and the score
        // text stays empty.
        Assert.Equal("NEW RECORD!!\n" + best, Text("Text_Best"));
        Assert.Equal("", Text("Text_Score"));
        Assert.Equal(best, PlayerPrefs.GetFloat("k_bestRecord"));
        Assert.Equal(12, PlayerPrefs.GetInt("k_money"));
        Assert.Equal(1, PlayerPrefs.GetInt("k_lasermunicion"));
        Assert.Contains("ad: banner shown", Output.ToString());
        Host.Wait(7);
        Assert.Equal(0f, MatchManager.SpeedGame);

        Host.Tap("Button_Run");
        Assert.Null(Find("Text_Best"));
        Assert.True(dog.enabled);
        Assert.Equal(5f, MatchManager.SpeedGame);
        // This run lasts only the wall's second, which is shorter than the first run. The record
        // is not beaten, so the texts switch to "Best Record:" and "Score:" and the saved best
        // stays.
        Wall();
        Assert.Equal("Best Record: " + best, Text("Text_Best"));
        Assert.Equal("Score: " + scr_timer.instance.GetDistance(), Text("Text_Score"));
        Assert.Equal(best, PlayerPrefs.GetFloat("k_bestRecord"));

        Host.Tap("Button_Back");
        Assert.NotNull(Find("Button_Help"));
        Assert.Null(Find("Text_Best"));
        Assert.Null(Find("Button_Pause"));
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void PauseFreezesAndBackLeavesTheRun()
    {
        scr_Character dog = Run();
        Host.Swipe(true);
        Assert.NotEqual(0.3f, dog.transform.position.y);
        AudioSource loop = System.Array.Find(Find("AudioManager").GetComponentsInChildren<AudioSource>(), s => s.clip?.name == "snd_DogRun");
        Assert.True(loop.isPlaying);
        // With timeScale 0, the distance does not grow over the one-second wait, the snd_DogRun
        // loop stops and Button_Back shows.
        Host.Tap("Button_Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("Button_Back"));
        Assert.False(loop.isPlaying);
        float distance = scr_timer.instance.GetDistance();
        Host.Wait(1);
        Assert.Equal(distance, scr_timer.instance.GetDistance());

        Host.Tap("Button_Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("Button_Back"));
        Assert.True(loop.isPlaying);
        // A lane 0 obstacle takes one hit point and an immunity item makes the dog immortal, which
        // gives the reset after Back some state to undo.
        GameObject hit = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.OBSTACULO_JUMP, new Vector3(-4, 2.1f, 0), Quaternion.identity);
        hit.GetComponent<scr_obj_Mover>().UpdateLayerRecursive(0);
        Host.Wait(.1f);
        Assert.Equal(2, Get<int>(dog, "HitPoints"));
        scr_inmunity.instance.Spawn(new Vector3(-3, 1.85f, 0), 0);
        Host.Wait(.3f);
        Assert.True(Get<bool>(dog, "IsInmortal"));

        GameObject wall = Singleton<PoolManager>.Instance.Spawn(LISTAPOOL.MURO, new Vector3(8, 0.3f, 0), Quaternion.identity);
        scr_pila.instance.Spawn(new Vector3(6, 0.3f, 0), 1);
        Host.Tap("Button_Pause");
        // Back from pause undoes the run. Time runs again, the wall leaves and the scr_pila item
        // is parked at (-50, 50, 0). The dog is disabled, back at height 0.3, layer 9 and three
        // hit points, no longer immortal and visible.
        Host.Tap("Button_Back");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Find("Button_Run"));
        Assert.Null(Find("Button_Pause"));
        Assert.False(wall.activeSelf);
        Assert.Equal(new Vector3(-50, 50, 0), scr_pila.instance.transform.position);
        Assert.False(dog.enabled);
        Assert.False(MatchManager.InGame);
        Assert.Equal(0.3f, dog.transform.position.y);
        Assert.Equal(9, dog.gameObject.layer);
        Assert.Equal(3, Get<int>(dog, "HitPoints"));
        Assert.False(Get<bool>(dog, "IsInmortal"));
        Assert.True(dog.spriteRender.enabled);
        // 5.2 is the starting 5 plus one 0.2 speed-up within the fresh run's 3.3 seconds.
        Host.Tap("Button_Run");
        Host.Wait(3.3f);
        Assert.Equal(5.2f, MatchManager.SpeedGame, 3);
    }

    [Fact]
    public void OptionsSwitchSoundAndMusicAndSaveThem()
    {
        // Music is saved off before scene 0 loads; 2.1 seconds later the menu is up with the music
        // silent.
        PlayerPrefs.SetInt("k_music", 0);
        Engine.Load(0);
        Host.Wait(2.1f);
        AudioSource music = Find("AudioManager").GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        Host.Tap("Button_Settings");
        SpriteRenderer fx = Find("Button_AudioOn").GetComponent<SpriteRenderer>();
        SpriteRenderer mus = Find("Button_MusicOn").GetComponent<SpriteRenderer>();
        Assert.Equal("music_off", mus.sprite.name);

        Host.Tap("Button_MusicOn");
        Assert.Equal("music_on", mus.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("k_music"));
        Assert.True(music.isPlaying);
        // Sound effects go off before the music goes off again, so that second music tap prints no
        // "sound:" line. GetInt gets default 1, so a 0 there must be a stored value.
        Host.Tap("Button_AudioOn");
        Assert.Equal("fx_off", fx.sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("k_fx", 1));
        Output.GetStringBuilder().Clear();
        Host.Tap("Button_MusicOn");
        Assert.Equal("music_off", mus.sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("k_music", 1));
        Assert.False(music.isPlaying);
        Assert.DoesNotContain("sound:", Output.ToString());

        // Leaving settings and reloading through Menu() shows both switches rebuilt from the saved
        // values.
        Host.Tap("Button_Back");
        Assert.Null(Find("Button_AudioOn"));
        Assert.NotNull(Find("Button_Run"));
        Menu();
        Host.Tap("Button_Settings");
        Assert.Equal("fx_off", Find("Button_AudioOn").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("music_off", Find("Button_MusicOn").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void HelpShowsWithBackOverItAndBackReturns()
    {
        // Help hides Button_Run and puts Button_Back on the Help image's sorting layer with a
        // higher order, so the button draws on top.
        Menu();
        Host.Tap("Button_Help");
        Renderer help = Find("Help").GetComponent<Renderer>();
        SpriteRenderer back = Find("Button_Back").GetComponent<SpriteRenderer>();
        Assert.Null(Find("Button_Run"));
        Assert.Equal(help.sortingLayerID, back.sortingLayerID);
        Assert.True(back.sortingOrder > help.sortingOrder);

        Host.Tap("Button_Back");
        Assert.Null(Find("Help"));
        Assert.NotNull(Find("Button_Run"));
        Assert.Equal(0, back.sortingLayerID);
        Assert.Equal(0, back.sortingOrder);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void ShareWorksOncePerRoundAndWebViewBlocksOtherButtons()
    {
        scr_Character dog = Run();
        Wall();
        SpriteRenderer twitter = Find("Socials_logos_twitter").GetComponent<SpriteRenderer>();
        SpriteRenderer face = Find("Socials_logos_face").GetComponent<SpriteRenderer>();
        Output.GetStringBuilder().Clear();
        // A share tap grays its logo, hides the banner and opens Button_BackWeb. Half a second
        // later that button's color has red 1 and green between 0.1 and 0.9.
        Host.Tap("Socials_logos_twitter");
        Assert.Equal(Color.gray, twitter.color);
        Assert.Contains("ad: banner hidden", Output.ToString());
        SpriteRenderer web = Find("Button_BackWeb").GetComponent<SpriteRenderer>();
        Host.Wait(0.5f);
        Assert.Equal(1f, web.color.r);
        Assert.InRange(web.color.g, 0.1f, 0.9f);

        // While IsInweb is set, Button_Run and Button_Back do nothing; Button_BackWeb closes the
        // view and shows the banner again.
        WebViewObject.IsInweb = true;
        Host.Tap("Button_Run");
        Host.Tap("Button_Back");
        Assert.NotNull(Find("Text_Best"));
        Assert.False(dog.enabled);
        Output.GetStringBuilder().Clear();
        Host.Tap("Button_BackWeb");
        Assert.Null(Find("Button_BackWeb"));
        Assert.False(WebViewObject.IsInweb);
        Assert.Contains("ad: banner shown", Output.ToString());

        // Each logo shares once per round: twitter now does nothing while face still works, and
        // the next run turns both white again.
        Host.Tap("Socials_logos_twitter");
        Assert.Null(Find("Button_BackWeb"));
        Host.Tap("Socials_logos_face");
        Assert.Equal(Color.gray, face.color);
        Assert.NotNull(Find("Button_BackWeb"));
        Host.Tap("Button_BackWeb");
        Host.Tap("Button_Run");
        Assert.Equal(Color.white, twitter.color);
        Assert.Equal(Color.white, face.color);
    }

    [Fact]
    public void StoreShareAndBackLoadScenesReleaseAdsAndQuit()
    {
        Menu();
        Output.GetStringBuilder().Clear();
        // Store releases the fullscreen ad and loads scene 3 with every pooled object inactive;
        // after about three seconds scene 2 comes back without a tap.
        Host.Tap("Button_Store");
        Assert.Contains("ad: fullscreen released", Output.ToString());
        Assert.EndsWith("scene 3", Output.ToString().Trim());
        foreach (Transform pooled in Singleton<PoolManager>.Instance.GetParent())
            Assert.False(pooled.gameObject.activeSelf);
        Host.Wait(3.1f);
        Assert.EndsWith("scene 2", Output.ToString().Trim());
        Assert.NotNull(Find("Button_Run"));

        Host.Tap("Button_Run");
        Host.Tap("Button_Pause");
        Host.Tap("Button_Back");
        Host.Tap("Button_Settings");
        Output.GetStringBuilder().Clear();
        // Share from settings prints exactly the button sound, the banner hidden and released, and
        // a reload of scene 2; Back on the menu itself prints the same lines but then quits.
        Host.Tap("Button_Share");
        Assert.Equal("sound: snd_buttonOk\nad: banner hidden\nad: banner released\nscene 2", Output.ToString().Trim().Replace("\r", ""));
        Assert.NotNull(Find("Button_Run"));

        Host.Tap("Button_Run");
        Host.Tap("Button_Pause");
        Host.Tap("Button_Back");
        Output.GetStringBuilder().Clear();
        Host.Tap("Button_Back");
        Assert.Equal("sound: snd_buttonOk\nad: banner hidden\nad: banner released\nquit", Output.ToString().Trim().Replace("\r", ""));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AdsOffDoNothingAndTheAdManagerStartsOnceAndIsKept()
    {
        // With ads saved off, a run and its game over print no "ad:" line, and SetAdds(true) then
        // stores 1.
        PlayerPrefs.SetInt("k_addenable", 0);
        Run();
        Wall();
        Host.Tap("Button_Back");
        RevMobManager.SetAdds(true);
        Assert.Equal(1, PlayerPrefs.GetInt("k_addenable"));
        Assert.DoesNotContain("ad:", Output.ToString());

        Host.Tap("Button_Store");
        Host.Wait(3.1f);
        Assert.Contains("ad: session started", Output.ToString());
        Output.GetStringBuilder().Clear();
        Host.Tap("Button_Run");
        Assert.Contains("ad: banner created", Output.ToString());
        Host.Tap("Button_Pause");
        Host.Tap("Button_Back");
        // A second store trip starts no new session and keeps one RevMobManager object; reloading
        // scene 2 directly releases nothing.
        Host.Tap("Button_Store");
        Host.Wait(3.1f);
        Assert.DoesNotContain("session started", Output.ToString());
        Assert.Single(System.Array.FindAll(Engine.Objects, go => go.name == "RevMobManager"));
        Host.Tap("Button_Run");
        Output.GetStringBuilder().Clear();
        Engine.Load(2);
        Host.Wait(Host.FrameTime);
        Assert.DoesNotContain("released", Output.ToString());
    }

    [Fact]
    public void DogWearsTheSavedLookAndTheCatSounds()
    {
        // Saved hat 3, medal 2 and controller 3 give hat3, medal2 and the "cat" controller. No
        // back is saved, so no Back object exists, and cat sounds replace every snd_Dog sound.
        PlayerPrefs.SetInt("k_hat_equip", 3);
        PlayerPrefs.SetInt("k_medal_equip", 2);
        PlayerPrefs.SetInt("k_animatorcontroller", 3);
        Run();
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        Find("Hat").GetComponent<Renderer>().GetPropertyBlock(block);
        Assert.Equal("hat3", block.GetTexture("_MainTex").name);
        Assert.Null(Find("Back"));
        Assert.Equal("medal2", Find("Amulet").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("cat", Find("Dog").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Contains("sound: snd_CatStart", Output.ToString());
        Assert.DoesNotContain("snd_Dog", Output.ToString());
        Wall();
        Assert.Contains("sound: snd_CatLose", Output.ToString());
        Host.Tap("Button_Back");

        // On the menu the controller follows the new value 5, but none of Hat, Back or Amulet is
        // found, even though all three are saved.
        PlayerPrefs.SetInt("k_back_equip", 5);
        PlayerPrefs.SetInt("k_animatorcontroller", 5);
        Menu();
        Assert.Equal("dog5", Find("Dog").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Null(Find("Hat"));
        Assert.Null(Find("Back"));
        Assert.Null(Find("Amulet"));
    }
}
