// The scenes, built in code as the engine would load them: the real scripts with
// blank placeholder art (sprites of a size, textures, clips and controllers that carry only a name).
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Lane heights by index, top to bottom: 0 at 1.85, 1 at 0.3 and 2 at -2.9. Index 1 is the
    /// middle lane, where the dog, the wizard and the laser are placed.
    /// </summary>
    static readonly float[] LaneY = { 1.85f, 0.3f, -2.9f };

    /// <summary>Registers the four scenes and the collision settings: a character layer (8, 9, 10) meets only
    /// the object layer (11, 12, 13) of its own lane.</summary>
    public static void Register()
    {
        // These numbers are the scene indices, and the program loads 0 first.
        Engine.AddScene(0, FirstScene);
        Engine.AddScene(1, Loader);
        Engine.AddScene(2, MenuAndGame);
        Engine.AddScene(3, Store);
        // Of the nine pairs, only those exactly three apart keep colliding: 8 with 11, 9 with 12
        // and 10 with 13. For example, 9 against 13 differs by 4, so that pair is ignored. Pairs
        // involving any other layer are left as they were.
        for (int dog = 8; dog <= 10; dog++)
            for (int objeto = 11; objeto <= 13; objeto++)
                if (objeto - dog != 3) Physics2D.IgnoreLayerCollision(dog, objeto);
    }

    /// <summary>
    /// x and y become the world position before the parent is set. Every helper below starts from
    /// this object.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// The sprite takes the object's name, so look prints that name. Width and height are in world
    /// units.
    /// </summary>
    static GameObject Sprite(string name, float x, float y, float width, float height, Transform parent = null)
    {
        GameObject go = Make(name, x, y, parent);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
        return go;
    }

    /// <summary>
    /// Returns the same object so that calls can be nested, as in Trigger(Sprite(...)).
    /// </summary>
    static GameObject Trigger(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        return go;
    }

    /// <summary>A button: a sprite with a box on layer 5, which the touch raycasts look at.</summary>
    static GameObject Button(string name, float x, float y, Transform parent)
    {
        GameObject go = Sprite(name, x, y, 1.5f, 1.5f, parent);
        go.layer = k.Layers.UI;
        // The box matches the 1.5 sprite and is not a trigger. Without it the button would still
        // show in look, but a tap on it would hit nothing, because Raycast2D finds only colliders.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        return go;
    }

    static TextMesh Text(string name, float x, float y, Transform parent = null)
    {
        GameObject go = Make(name, x, y, parent);
        // Host.Look skips objects that have no enabled renderer, so without this MeshRenderer the
        // text would never be listed.
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<TextMesh>();
    }

    /// <summary>Gives each sound field of a script a clip named after the field.</summary>
    static T Sounds<T>(T script)
    {
        // GetFields returns the public fields, inherited ones included, looked up on T, the type
        // at the call site. Only fields declared exactly as AudioClip get a clip, and each clip is
        // named after its field. When the script plays one, a run prints "sound: " followed by
        // that field's name.
        foreach (FieldInfo f in typeof(T).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
        return script;
    }

    static void Camera()
    {
        GameObject go = Make("Main Camera", 0, 0);
        // The camera sits at z -10, in front of the plane z 0. x and y of 0 put the world origin
        // at the centre of the screen. With the default orthographic size of 5, the view spans y
        // from -5 to 5.
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<Camera>();
    }

    static void FirstScene()
    {
        Camera();
        scr_fisrtScene first = Sounds(Make("FirstScene", 0, 0).AddComponent<scr_fisrtScene>());
        first.go_logo = Sprite("logo", 0, 0, 6, 3);
        first.go_jalvetor = Sprite("logo2", 0, 0, 6, 3);
        // Only logo is active at load. logo2 sits at the same place but stays out of look until
        // something activates it.
        first.go_jalvetor.SetActive(false);
    }

    static void Loader()
    {
        scr_LoaderScene loader = Make("Loader", 0, 0).AddComponent<scr_LoaderScene>();
        loader.Atlas_back = new Texture2D[24];
        // Each texture is named by its index (back0 to back23, hat0 to hat9) so that look can tell
        // them apart.
        for (int i = 0; i < 24; i++) loader.Atlas_back[i] = new Texture2D(256, 256) { name = "back" + i };
        loader.Atlas_hats = new Texture2D[10];
        loader.Sprite_medals = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            loader.Atlas_hats[i] = new Texture2D(256, 256) { name = "hat" + i };
            loader.Sprite_medals[i] = new Sprite("medal" + i, .3f, .3f);
        }
        // The laser is 11.7 wide and centred at -3.9, so it spans x from -9.75 to 1.95 on the
        // middle lane.
        GameObject laser = Sprite("Laser", -3.9f, LaneY[1], 11.7f, .6f);
        laser.AddComponent<Animator>();
        // The source object is deactivated so that look and the touch raycasts pass over it, since
        // both skip inactive objects. The game reaches it through Prefab_Lasers.
        laser.SetActive(false);
        loader.Prefab_Lasers = new[] { Engine.MakePrefab(laser) };
        loader.AnimatorControllers = new RuntimeAnimatorController[5];
        // i from 0 to 4 gives dog1, dog2, cat, dog4 and dog5. Index 2 is the only cat, and the dog
        // numbers skip 3.
        for (int i = 0; i < 5; i++) loader.AnimatorControllers[i] = new RuntimeAnimatorController(i == 2 ? "cat" : "dog" + (i + 1));
    }

    static void Store()
    {
        // This scene has no camera, so Camera.main finds nothing while only this scene is loaded.
        Make("Store", 0, 0).AddComponent<scr_NextLevel>();
    }

    static GameObject Mover(GameObject go, LISTAPOOL list)
    {
        // The pool list is set on the mover before the object becomes a prefab.
        go.AddComponent<scr_obj_Mover>().list = list;
        return Engine.MakePrefab(go);
    }

    static GameObject Obstacle(string name, LISTAPOOL list, bool detector = false)
    {
        GameObject go = Trigger(Sprite(name, 0, 0, 1, 1), 1, 1);
        // Only the JumpSlide obstacle gets this detector child, 0.6 above its centre. The child
        // has a sprite and the script but no collider of its own.
        if (detector) Sprite("JumpSlideDetector", 0, .6f, 1, .3f, go.transform).AddComponent<scr_jumpslideDetector>();
        return Mover(go, list);
    }

    static GameObject Broken(string name, LISTAPOOL list)
    {
        // Broken obstacles carry no collider, so nothing collides with them. The "_piece" child
        // sits 0.3 right and 0.3 up from the body.
        GameObject go = Sprite(name, 0, 0, 1, .4f);
        Sprite(name + "_piece", .3f, .3f, .5f, .3f, go.transform);
        return Mover(go, list);
    }

    static GameObject Tile(string name, LISTAPOOL tipo, float height)
    {
        // Tiles are 12 wide and take their pool type through scr_piso, not through scr_obj_Mover.
        GameObject go = Sprite(name, 0, 0, 12, height);
        go.AddComponent<scr_piso>().MiTipo = tipo;
        return Engine.MakePrefab(go);
    }

    static void MenuAndGame()
    {
        Camera();
        Make("RevMobManager", 0, 0).AddComponent<RevMobManager>();

        Transform[] carriles = new Transform[3];
        // These are the lane transforms Carril0 to Carril2 at the LaneY heights. The same array is
        // given to both the character and the spawner.
        for (int i = 0; i < 3; i++) carriles[i] = Make("Carril" + i, 0, LaneY[i]).transform;

        // Menus
        GameObject all = Make("AllMenu", 0, 0);
        scr_Menu menu = Sounds(all.AddComponent<scr_Menu>());
        menu.go_menu_main = Make("Menu_Main", 0, 0, all.transform);
        // Each tuple gives one button's name and position under Menu_Main.
        foreach (var (name, x, y) in new[] { ("Button_Run", 0f, .5f), ("Button_Help", -3f, -2.5f), ("Button_Settings", 0f, -2.5f), ("Button_Store", 3f, -2.5f) })
            Button(name, x, y, menu.go_menu_main.transform);
        menu.go_back = Button("Button_Back", -8, 4.2f, all.transform);

        menu.spr_fx_on = new Sprite("fx_on", 1.5f, 1.5f);
        menu.spr_fx_off = new Sprite("fx_off", 1.5f, 1.5f);
        menu.spr_music_on = new Sprite("music_on", 1.5f, 1.5f);
        menu.spr_music_off = new Sprite("music_off", 1.5f, 1.5f);
        menu.go_menu_options = Make("Menu_Options", 0, 0, all.transform);
        menu.sr_fx = Button("Button_AudioOn", -2, 0, menu.go_menu_options.transform).GetComponent<SpriteRenderer>();
        // Both switch buttons start on the "on" sprites.
        menu.sr_fx.sprite = menu.spr_fx_on;
        menu.sr_music = Button("Button_MusicOn", 2, 0, menu.go_menu_options.transform).GetComponent<SpriteRenderer>();
        menu.sr_music.sprite = menu.spr_music_on;
        Button("Button_Share", 0, -2.5f, menu.go_menu_options.transform);
        menu.go_menu_options.SetActive(false);

        menu.go_menu_gameOver = Make("Menu_GameOver", 0, 0, all.transform);
        menu.texto_Best = Text("Text_Best", 0, 2.5f, menu.go_menu_gameOver.transform);
        menu.texto_score = Text("Text_Score", 0, 1.5f, menu.go_menu_gameOver.transform);
        // This is a second object named Button_Run. It stays inactive while the game-over menu is
        // hidden.
        Button("Button_Run", 0, -.5f, menu.go_menu_gameOver.transform);
        menu.sr_twitter = Button("Socials_logos_twitter", -2, -3, menu.go_menu_gameOver.transform).GetComponent<SpriteRenderer>();
        menu.sr_facebook = Button("Socials_logos_face", 2, -3, menu.go_menu_gameOver.transform).GetComponent<SpriteRenderer>();
        menu.go_menu_gameOver.SetActive(false);

        menu.go_botonesJuego = Make("Botones_Juego", 0, 0, all.transform);
        Button("Button_Pause", 8, 4.2f, menu.go_botonesJuego.transform);
        SpriteRenderer attack = Button("btn_attack", 7.8f, -1.8f, menu.go_botonesJuego.transform).GetComponent<SpriteRenderer>();
        // Grey 90, 90, 90 is not white, so look prints this colour after btn_attack.
        attack.color = new Color32(90, 90, 90, 255);
        SpriteRenderer jump = Button("btn_jump", 7.8f, -4, menu.go_botonesJuego.transform).GetComponent<SpriteRenderer>();
        SpriteRenderer slide = Button("btn_slide", 5.8f, -4, menu.go_botonesJuego.transform).GetComponent<SpriteRenderer>();
        // The in-game buttons start hidden along with their parent.
        menu.go_botonesJuego.SetActive(false);

        menu.go_help = Sprite("Help", 0, 0, 16, 9, all.transform);
        menu.go_help.SetActive(false);
        menu.go_HelpPop = Sprite("HelpPop", 0, 0, 10, 6, all.transform);
        menu.go_HelpPop.SetActive(false);
        // Button_BackWeb sits at the top centre, gets scr_xweb and starts hidden.
        menu.go_backweb = Button("Button_BackWeb", 0, 4.2f, all.transform);
        menu.go_backweb.AddComponent<scr_xweb>();
        menu.go_backweb.SetActive(false);

        // Counters
        TextMesh croquetas = Text("txt_croquetas", -7, 3, null);
        // The counter starts at "0". The character receives this same TextMesh.
        croquetas.text = "0";
        croquetas.gameObject.AddComponent<scr_crpquegui>();
        Text("txt_distance", -3, 4.2f).gameObject.AddComponent<scr_timer>();

        // The character
        GameObject dog = Sprite("Dog", -4.7f, LaneY[1], 1.6f, 1.6f);
        dog.layer = LayerGame.Layer_Dog2;
        // The box is 2 high, against a sprite 1.6 high.
        dog.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 2);
        // In Unity a trigger event needs a Rigidbody2D on one of the two colliders. The obstacles,
        // croquettes and pickups carry none, so this body is needed.
        dog.AddComponent<Rigidbody2D>().isKinematic = true;
        dog.AddComponent<Animator>();
        scr_DogRopa ropa = dog.AddComponent<scr_DogRopa>();
        // Both scripts start disabled. menu.personaje keeps the reference to the character.
        ropa.enabled = false;
        // Hat, Back and Amulet are placed in world coordinates around the dog at -4.7, 0.3, then
        // parented to it.
        ropa.rnd_hat = Make("Hat", -4.4f, 1.1f, dog.transform).AddComponent<MeshRenderer>();
        ropa.rnd_back = Make("Back", -5.1f, .6f, dog.transform).AddComponent<MeshRenderer>();
        ropa.rnd_amulet = Make("Amulet", -4.3f, 0, dog.transform).AddComponent<SpriteRenderer>();
        scr_Character character = Sounds(dog.AddComponent<scr_Character>());
        character.enabled = false;
        menu.personaje = character;
        character.Carriles = carriles;
        // The curve is 1 at time 0, falls to 0 at 0.5 and is 1 again at time 1.
        character.CurveJump = new AnimationCurve(new Keyframe(0, 1), new Keyframe(.5f, 0), new Keyframe(1, 1));
        character.txt_croquetas = croquetas;
        character.sr_but_attack = attack;
        character.sr_but_jump = jump;
        character.sr_but_slide = slide;
        GameObject teleport = Make("Teleport", 0, 0);
        // Teleport has a particle system but no renderer, so look never lists it.
        teleport.AddComponent<ParticleSystem>();
        character.Prefab_Teleport = Engine.MakePrefab(teleport);
        GameObject hit = Make("Hit", 0, 0);
        // This builds three children, Hit1 to Hit3, each with particles and a mesh renderer, so
        // look lists them while they play. The Hit parent itself has no renderer.
        for (int i = 1; i <= 3; i++)
        {
            GameObject part = Make("Hit" + i, 0, 0, hit.transform);
            part.AddComponent<ParticleSystem>();
            part.AddComponent<MeshRenderer>();
        }
        character.Prefab_hit = Engine.MakePrefab(hit);

        // The wizard and the shadow
        GameObject mago = Make("Mago", -8.6f, LaneY[1]);
        mago.AddComponent<Animator>();
        // The wizard's sprite is a child with its own material. The parent has no renderer, so
        // look shows MagoAtlas512_12, not Mago.
        Sprite("MagoAtlas512_12", -8.6f, LaneY[1], 2, 2, mago.transform).GetComponent<SpriteRenderer>().sharedMaterial = new Material("MagoGlitch");
        // The trigger sits on the parent and is 4 wide, twice the width of the sprite.
        Trigger(mago, 4, 1.6f);
        mago.AddComponent<scr_mago>();
        // The shadow is placed just below the dog's x and is handed the dog's transform.
        Sprite("Sombra", -4.71f, -.89f, 1.2f, .4f).AddComponent<scr_dogSombra>().dog_transform = dog.transform;

        // The spawner and its prefabs
        scr_Spawner spawner = Make("Spawner", 0, 0).AddComponent<scr_Spawner>();
        // The spawner starts disabled, like the character.
        spawner.enabled = false;
        spawner.Carriles = carriles;
        GameObject croqueta = Trigger(Sprite("Croqueta", 0, 0, .6f, .6f), .6f, .6f);
        scr_croquetas tipos = croqueta.AddComponent<scr_croquetas>();
        // The prefab's own sprite serves as sprite_q1. Two more sprites of the same size are the
        // alternatives.
        tipos.sprite_q1 = croqueta.GetComponent<SpriteRenderer>().sprite;
        tipos.sprite_croq5 = new Sprite("Croqueta_madera", .6f, .6f);
        tipos.sprite_croq10 = new Sprite("Croqueta_brilli", .6f, .6f);
        spawner.Prefab_Croquetas = Mover(croqueta, LISTAPOOL.CROQUETAS);
        // Obstacles and broken obstacles are listed in the same order: Slide, Jump, JumpSlide.
        spawner.Prefabs_Obstaculos = new[] {
            Obstacle("Obstaculo_Slide", LISTAPOOL.OBSTACULO_SLIDE),
            Obstacle("Obstaculo_Jump", LISTAPOOL.OBSTACULO_JUMP),
            Obstacle("Obstaculo_JumpSlide", LISTAPOOL.OBSTACULO_JUMPSLIDE, true) };
        spawner.Prefabs_ObstaculosDestruidos = new[] {
            Broken("Obstaculo_Slide_Roto", LISTAPOOL.OBSTACULO_SLIDEDESTROY),
            Broken("Obstaculo_Jump_Roto", LISTAPOOL.OBSTACULO_JUMPDESTROY),
            Broken("Obstaculo_JumpSlide_Roto", LISTAPOOL.OBSTACULO_JUMPSLIDEDESTROY) };
        // The wall is a trigger 1 wide and 2 high.
        spawner.Prefab_muro = Mover(Trigger(Sprite("Muro", 0, 0, 1, 2), 1, 2), LISTAPOOL.MURO);

        // The scenery
        scr_background background = Make("Background", 0, 0).AddComponent<scr_background>();
        background.Prefab_piso1 = Tile("Piso1", LISTAPOOL.PISO1, 10);
        background.Prefab_piso2 = Tile("Piso2", LISTAPOOL.PISO2, 10);
        // There are eight backgrounds: indices 0 to 3 are plain and 4 to 7 have props.
        background.Prefab_fondo = new GameObject[8];
        for (int i = 0; i < 4; i++)
        {
            // This relies on FONDO1 to FONDO4, and the four values from FONDO1PROP on, being
            // consecutive enum values. For i = 2, Fondo3 gets FONDO1 + 2 at index 2, and
            // Fondo3Prop gets FONDO1PROP + 2 at index 6.
            background.Prefab_fondo[i] = Tile("Fondo" + (i + 1), (LISTAPOOL)((int)LISTAPOOL.FONDO1 + i), 3);
            background.Prefab_fondo[i + 4] = Tile("Fondo" + (i + 1) + "Prop", (LISTAPOOL)((int)LISTAPOOL.FONDO1PROP + i), 3);
        }
        GameObject piedra = Sprite("Piedra", 0, 0, .5f, .4f);
        scr_piedras piedras = piedra.AddComponent<scr_piedras>();
        // There are two normal stone sprites and one down sprite.
        piedras.sprite_piedras = new[] { new Sprite("Piedra_a", .5f, .4f), new Sprite("Piedra_b", .4f, .3f) };
        piedras.sprite_piedras_down = new[] { new Sprite("Piedra_down", .5f, .4f) };
        background.Prefab_Piedras = Engine.MakePrefab(piedra);

        // The pickups, parked off screen until the spawner places them
        Trigger(Sprite("hitextra", -50, 50, .8f, .8f), .8f, .8f).AddComponent<scr_hitextra>();
        Trigger(Sprite("inmunity", -50, 50, .8f, .8f), .8f, .8f).AddComponent<scr_inmunity>();
        Trigger(Sprite("pila", -50, 50, .8f, .8f), .8f, .8f).AddComponent<scr_pila>();
    }
}
