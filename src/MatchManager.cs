/// <summary>
/// Holds static match state shared by the game scripts: speed, pause flags, collected counts and
/// the dog's customization assets. Start begins a run at speed 5 and resets Croquetas. Stop zeroes
/// speed but leaves InGame set. Pause and DesPause act on Unity's global time scale instead of
/// speedgame.
/// </summary>
public static class MatchManager
{
    public static int Croquetas { get; set; }
    public static bool FirstRun { get; set; }
    public static bool IsPause { get; set; }
    public static int Money {  get; set; }
    public static bool Rev_BanIsCached { get; set; } = false;
    public static bool Rev_FullShowed { get; set; } = false ;
    public static bool IsStoreInit { get; set; }
    public static bool IsFirstRun { get; set; }

    private static int dog_back = 24;
    public static int  Dog_back { get => dog_back; set => dog_back = value; }
    public static int  Dog_medal { get; set; }
    public static int  Dog_hat { get; set; }
    public static UnityEngine.RuntimeAnimatorController Dog_Controller { get; set; }
    public static int Dog_IDController { get; set; }
    public static UnityEngine.Texture2D Dog_Atlas_Hat { get; set; }
    public static UnityEngine.Texture2D Dog_Atlas_Back { get; set; }
    public static UnityEngine.Sprite    Dog_Atlas_Amulet    { get; set; }
    public static UnityEngine.GameObject Dog_Prefab_laser { get; set; }

    static bool ingame = false;
    static float speedgame = 0.0f;
    public static bool InGame { get => ingame; set => ingame = value; }
    public static float SpeedGame { 
        get => speedgame;
        set => speedgame = value; 
    }
    /// <summary>
    /// Floor speed falls back to 3 outside a match. Example: before Start it is 3, after Start 5,
    /// after Stop (InGame still true) 0.
    /// </summary>
    public static float SpeedGamePiso {
        get 
        {
            if (InGame) return speedgame;
            return 3.0f;
        }
    }
    private static int laser_use = 0;
    /// <summary>
    /// Values above 5 are clamped, so setting 7 stores 5; smaller values, negatives included, are
    /// stored unchanged.
    /// </summary>
    public static int Laser_use { get => laser_use; set 
        {
            if (value > 5) laser_use = 5;
            else laser_use = value; 
        }
    }
    
    public static void Stop()
    {
        speedgame = 0.0f;
    }
    /// <summary>
    /// A time scale of 0 zeroes deltaTime, which freezes every deltaTime-driven movement whatever
    /// speedgame holds; IsPause is not touched here.
    /// </summary>
    public static void Pause ()
    {
        UnityEngine.Time.timeScale = 0.0f;
    }
    public static void DesPause()
    {
        UnityEngine.Time.timeScale = 1.0f;
    }
    public static void Start ()
    {
        InGame = true;
        speedgame = 5.0f;
        Croquetas = 0;
    }
}
