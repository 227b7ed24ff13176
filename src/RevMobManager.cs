/*
 * Wraps a RevMob ad session in one persistent object and exposes static calls for a fullscreen ad
 * and a banner. Awake reads the stored ad setting, starts RevMob on the first instance and
 * destroys later copies. The static Full_ and Banner_ calls act only after the session is marked
 * started, which SessionIsStarted does through the listener callbacks, or Awake does at once on
 * iPhone. Cached ad objects stay in static fields until released.
 */
using UnityEngine;
using System.Collections.Generic;

public class RevMobManager : MonoBehaviour, IRevMobListener
{

	/// <summary>
	/// Maps platform keys to app ids; the static constructor fills it and Awake passes it to
	/// RevMob.Start.
	/// </summary>
	static readonly Dictionary<string, string> appIds = new Dictionary<string, string>();
	private static RevMob revmob;
	static RevMobManager instance;
	static bool IsInGame = false;
	static bool SesionStarted = false;
	
	static RevMobFullscreen fullscreen;
	static RevMobBanner banner;



	static bool AddsEnable = false;


	static RevMobManager() {
		appIds.Add("Android", "YOUR_ANDROID_APP_ID");
		appIds.Add("IOS", "YOUR_IOS_APP_ID");
	}


	void Awake()	
	{
		// Stored as 1 or 0 under k_addenable, defaulting to enabled; when disabled, RevMob is not
		// started here.
		AddsEnable = PlayerPrefs.GetInt("k_addenable", 1) == 1;
		if(!AddsEnable)	
			return;

		// IsInGame is static, so it survives scene loads; a manager in a later scene is destroyed,
		// and the first one, kept by DontDestroyOnLoad, remains.
		if (!IsInGame) 
		{
			revmob = RevMob.Start (appIds, this.gameObject.name);
			IsInGame = true;
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				SesionStarted = true;
			
		} else 
		{
			Destroy (gameObject);
		}
		
		
	}

	void OnDestroy()
	{
		// Only the kept instance releases the shared ads; a copy that destroys itself leaves them.
		if(instance != this)
			return;
		if(fullscreen != null){
			fullscreen.Hide ();
			fullscreen.Release ();
		}
		
		if(banner != null){
			banner.Hide();
			banner.Release();
		}
		
	}

	public static bool IsAddsEnable() { return AddsEnable;}

	public static void SetAdds(bool _enable) 
	{ 
		AddsEnable = _enable; 
		// Only the flag and the stored preference change; a running session is not stopped, and
		// Awake reads the stored value.
		PlayerPrefs.SetInt("k_addenable", _enable ? 1 : 0);
	}

	public static void Full_Cache(){
		
		if(SesionStarted) {
		fullscreen = revmob.CreateFullscreen();
		}
	}
	
	public static void Full_Show() {
		if(SesionStarted )
		if(fullscreen != null)
			fullscreen.Show ();
	}
	
	public static void Full_Hide(){
		if(SesionStarted )
		if(fullscreen != null)
			fullscreen.Hide ();
	}
	
	public static void Full_Release(){
		
		if(SesionStarted && fullscreen != null) {
		fullscreen.Release();
		
		fullscreen = null;
		}
		
	}
	public static void Full_ForceShow(){
		if(SesionStarted)
		revmob.ShowFullscreen();
	}

	/// <summary>
	/// Creates a banner only when none exists, so changing position needs Banner_Release first.
	/// </summary>
	public static void Banner_Cache(RevMob.Position _pos = RevMob.Position.BOTTOM) {
		if (banner == null) {
					if(SesionStarted) 
					banner = revmob.CreateBanner(_pos);
			}
	}

	public static void Banner_Cache(Rect _size, RevMob.Position _pos = RevMob.Position.BOTTOM) {
		if (banner == null) {
			if(SesionStarted) 
			banner = revmob.CreateBanner(_pos, (int)_size.x, (int)_size.y, (int)_size.width, (int)_size.height);
			}
	}
	
	public static bool Banner_IsLoaded() { return banner != null;}
	
	public static void Banner_Show() {
		if(SesionStarted && banner != null) 
		banner.Show ();
	}
	
	public static void Banner_Hide(){
		if(SesionStarted && banner != null) 
		banner.Hide ();
	}
	
	public static void Banner_Release(){
		if(SesionStarted && banner != null) {
		banner.Release();
		// Clearing the field lets a later Banner_Cache create a new banner.
		banner = null;
		}
	}


	public void SessionIsStarted () {	SesionStarted = true;	}

	public void SessionNotStarted (string message) {	}

	public void AdDidReceive (string revMobAdType) {	}

	public void AdDidFail (string revMobAdType) {	print ("Add fallo " + revMobAdType);	}

	public void AdDisplayed (string revMobAdType) {	}

	public void UserClickedInTheAd (string revMobAdType) {	}

	public void UserClosedTheAd (string revMobAdType) {	}
	
	public void InstallDidReceive (string message) {	}
	
	public void InstallDidFail (string message) {	}
	
	public void EulaIsShown () {	}

	public void EulaAccepted () {	}

	public void EulaRejected () {	}
}
