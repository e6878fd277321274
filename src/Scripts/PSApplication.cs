/*
 * Bootstraps the game and keeps the player's profile in PlayerPrefs. Awake initializes the
 * Facebook manager. Start tunes input and frame rate, reads the cloud build manifest, loads or
 * creates the profile, raises the session counter and launches InitializeGame, which loads
 * scenesToLoad one after another before hooking dialogs, pushing the default game state and
 * raising the game-loaded event. Profile values move between PlayerPrefs and the player's
 * "currency" inventory: LoadProfileFromPrefs copies them in, and SaveProfileToPrefs copies them
 * back once RequestSaveUserBlob has set the shared static flag that the 7-second
 * PeriodicallySaveUserBlob timer polls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Ixlaria;
using Facebook.MiniJSON;
namespace Ixlaria
{
public class PSApplication : MonoBehaviour {
	/// <summary>
	/// Both stay null unless ProcessUnityManifest finds a manifest with a "buildNumber" key.
	/// </summary>
	public static string buildNumber { set; get; }
	public static string bundleId { set; get; }
	
	
	/// <summary>
	/// Scene names loaded in array order by InitializeGame, each finishing before the next one
	/// starts.
	/// </summary>
	public string[] scenesToLoad;
	

	void Awake() {
		PSFacebookManager.Instance.Init();
	}
	// Use this for initialization
	void Start () {
		int defaultEventSystemThreshold = EventSystem.current.pixelDragThreshold;
		// Scales the drag threshold from a 160 dpi baseline and never lowers it: a default of 10
		// at 320 dpi becomes 20, while a Screen.dpi of 0 gives 0 and Max keeps 10.
		EventSystem.current.pixelDragThreshold = Mathf.Max(defaultEventSystemThreshold, (int)(defaultEventSystemThreshold * Screen.dpi / 160f));
		
		// vSync must be off for Unity to honor targetFrameRate.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		ProcessUnityManifest();
		// LoadProfileFromPrefs runs before StartSession because creating a new profile resets
		// "session" to 0; StartSession then raises it to 1, and its Save call also flushes the
		// freshly created keys.
		LoadProfileFromPrefs();
		StartSession();
		StartCoroutine("InitializeGame");
		// Polls the save flag at once and then every 7 seconds, so save requests are batched into
		// at most one write per interval.
		InvokeRepeating("PeriodicallySaveUserBlob", 0, 7);
	}

	IEnumerator InitializeGame(){
		
		foreach(string scene in scenesToLoad){
			// Awaiting each async load keeps the scenes in array order.
			yield return SceneManager.LoadSceneAsync(scene);
		}
		
		PSNotificationManager.InitNotifications();
		initAdNetworks();
		
		PurchaseDialog.HookEngineEvent();
		SettingsDialog.HookEngineEvent();
		PurchaseCompleteDialog.HookEngineEvent();

		PSGameStateManager gameStateManager = PSGlobals.GetManager<PSGameStateManager>();
		if(gameStateManager != null){
			gameStateManager.PushDefaultGameState();
		}	
		PSEngineNotifications.RaiseGameDidLoad();
		
		// Notification scheduling and support-award checks are held back by ScheduleNotifications'
		// own 3.5-second wait.
		StartCoroutine("ScheduleNotifications");
		
		PSUIManager.Instance.LoadPopupsPrefabs();
		yield return null;
	}

	void StartSession() {
		// GetInt yields 0 for a missing key, so the first launch of a profile counts as session 1.
		int session = PlayerPrefs.GetInt("session");
		session++;
		PlayerPrefs.SetInt("session", session);
		PlayerPrefs.Save();
	}

	public static int GetSessionCount() {
		if (PlayerPrefs.HasKey("session")) {
			return PlayerPrefs.GetInt("session");
		}
		
		// Before any session has been recorded, the count is reported as 1.
		return 1;
	}

	public static bool IsPayer(){
		return PurchaseStats.IsPayer();
	}

	/// <summary>
	/// The creation time is stored as UTC ticks in a string, and the difference is truncated to
	/// whole days, so 36 hours after creation gives 1. A missing key gives 0, and a stored string
	/// that isn't a number makes Convert.ToInt64 throw.
	/// </summary>
	public static int GetDaysSinceInstall(){
		if(!PlayerPrefs.HasKey("player_creation_time")){
			return 0;
		}
		string timeString = PlayerPrefs.GetString("player_creation_time");
		var currTicks = DateTime.UtcNow.Ticks; //current time
		var lastTicks = Convert.ToInt64(timeString);
		var diffTicks = currTicks - lastTicks;
		return new TimeSpan(diffTicks).Days;
	}

	
	public static long GetXp(){
		// A PlayerPrefsX long is detected through its "xp_lowBits" key rather than through "xp".
		if(!PlayerPrefs.HasKey("xp_lowBits")){
			return 0;
		}
		return PlayerPrefsX.GetLong("xp");
	}

	public void initAdNetworks(){
		AdManager.Instance.InitializeAdNetworks();
		// The startup interstitial is shown 1.5 seconds after the ad networks are initialized.
		StartCoroutine ("ShowStartupInterstital");
	}
	public void ProcessUnityManifest(){
		Debug.Log ("Get Build Manifest");
		TextAsset bundleInformation = Resources.Load("UnityCloudBuildManifest.json") as TextAsset;
		
		if ( bundleInformation != null ) 
		{
			Debug.Log ("Parse Build Manifest " + bundleInformation.ToString());
			
			Dictionary<string, object> dict = Json.Deserialize(bundleInformation.text) as Dictionary<string, object>;
			Debug.Log ("Manifest dictionary size " + (dict != null ? dict.Count : 0) );
			// A missing asset or JSON that isn't an object leaves buildNumber and bundleId
			// untouched.
			if( dict != null ) {
				foreach (KeyValuePair<string, object> kvp in dict) {
					string jsonString = kvp.Value != null ? kvp.Value.ToString() : string.Empty;
					Debug.Log(String.Format("Key: {0}, Value: {1}", kvp.Key, jsonString));
				}
				
				if(dict.ContainsKey("buildNumber")){
					buildNumber = dict["buildNumber"].ToString();
					bundleId = dict["bundleId"].ToString();
				} 
			}
			else {
				Debug.Log("manifest parse failed");
			}
		}
	}


	/// <summary>
	/// These handlers only log what they receive.
	/// </summary>
	public void OnNativeExceptionReceivedFromSDK(string message){
		Debug.Log("Fyber Error: " + message);
	}
	
	public void HandleConnectSuccess()
	{
		Debug.Log ("C#: Handle Connect Success");
	}
	
	public void HandleConnectFailure( )
	{
		Debug.Log ("C#: Handle Connect Failure");
	}
	
	IEnumerator ScheduleNotifications()
	{
		yield return new WaitForSeconds(3.5f);
		PSNotificationManager.ScheduleLocalNotifications();
		SupportManager.Instance.CheckSupportAwards();
		// Each later remote-settings update reruns the support-award check through
		// HandleRemoteUpdate.
		RemoteSettings.Updated += HandleRemoteUpdate;
	}
	
   IEnumerator ShowStartupInterstital()
   {
  		 yield return new WaitForSeconds(1.5f);
		 AdManager.Instance.ShowStartupInterstitial();
   }
	
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log ("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		
	}
	
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log ("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}
	
	
	void OnEnable()
	{

	}

	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Writes a fresh profile: a new GUID user id, level 1, zero xp, the starting currency, session
	/// 0, sound and music on, the video-poker defaults and the creation time as UTC ticks. It
	/// doesn't call PlayerPrefs.Save; the Save in StartSession flushes these keys.
	/// </summary>
	void CreateUserToPrefs(){
		Guid userid = Guid.NewGuid();
		PlayerPrefs.SetString("user_id", userid.ToString());
		PlayerPrefs.SetInt("level", 1);
		
		PlayerPrefsX.SetLong("xp", 0);
		
		PlayerPrefsX.SetLong("currency", DefaultAppSpecificConstants.AppStartingCurrency);
		
		PlayerPrefs.SetInt("session", 0);
		PlayerPrefsX.SetBool("game_music", true);
		PlayerPrefsX.SetBool("game_sound", true);

		PlayerPrefsX.SetLong("video_poker_bet", DefaultAppSpecificConstants.VideoPokerDefaultBet);
		PlayerPrefs.SetString("video_poker_card_back", DefaultAppSpecificConstants.VideoPokerDefaultBackImage);
		PlayerPrefsX.SetColor("video_poker_background_color", DefaultAppSpecificConstants.VideoPokerDefaultBackgroundColor);
		PlayerPrefs.SetInt("video_poker_deal_speed", DefaultAppSpecificConstants.VideoPokerDefaultDealSpeed);
		PlayerPrefsX.SetBool("video_poker_double_up_game_on", true);
		PlayerPrefs.SetInt("video_poker_hand_count", DefaultAppSpecificConstants.VideoPokerDefaultHandCount);
		PlayerPrefs.SetString("player_creation_time", DateTime.UtcNow.Ticks.ToString());
	}
	
	
	/// <summary>
	/// Ensures a profile exists and applies the stored background color to a "Main Camera" object
	/// if one is found. It then copies stored xp, level and currency into the player's "currency"
	/// inventory with SetValueSilently, migrating a legacy int "coin" key on the way. Finally it
	/// backfills missing keys and applies the sound settings.
	/// </summary>
	void LoadProfileFromPrefs(){
		
		if(!PlayerPrefs.HasKey("user_id")){
			CreateUserToPrefs ();
		}
		
		GameObject camera = GameObject.Find("Main Camera");
		if (camera != null) {
			Debug.Log ("adjusting color for main camera");
			Camera cameraComponent = camera.GetComponent<Camera>();
			cameraComponent.backgroundColor = PlayerPrefsX.GetColor("video_poker_background_color");
		}
		
		Debug.Log("user_id: " +  PlayerPrefs.GetString("user_id"));
		
		PSInventory gameItems = null;
		PSPlayer player = PSGlobals.GetManager<PSPlayer>();
		gameItems = player.GetInventory("currency");
		
		if(gameItems) {
			if(PlayerPrefs.HasKey("xp_lowBits")){
				gameItems.SetValueSilently("xp", PlayerPrefsX.GetLong("xp"));
			}
			if(PlayerPrefs.HasKey("level")){
				Debug.Log("level " + PlayerPrefs.GetInt("level"));
				// "level" is written as an int by CreateUserToPrefs but as a long by
				// SaveProfileToPrefs; passing the int value as the default covers the int-only
				// case.
				gameItems.SetValueSilently("level", PlayerPrefsX.GetLong("level", PlayerPrefs.GetInt("level")));
			}
			// The legacy int "coin" key is moved into the long "currency" key and deleted, and the
			// bet is reset. This runs before the currency check below, so migrated coins are
			// loaded in the same pass.
			if(PlayerPrefs.HasKey("coin")){
				Debug.Log("migrating coin " + PlayerPrefs.GetInt("coin"));
				int coins = PlayerPrefs.GetInt("coin");
				PlayerPrefsX.SetLong("currency", coins);
				PlayerPrefs.DeleteKey("coin");
				
				PlayerPrefsX.SetLong("video_poker_bet", DefaultAppSpecificConstants.VideoPokerDefaultBet);
			}
			
			
			if(PlayerPrefs.HasKey("currency_lowBits")){
				Debug.Log("currency " + PlayerPrefsX.GetLong("currency"));
				// The value is stored under "currency" in prefs but under "coin" in the inventory.
				gameItems.SetValueSilently("coin", PlayerPrefsX.GetLong("currency"));
			}
			
			
		}
		
		// Backfills keys that a profile created without them lacks.
		if(!PlayerPrefs.HasKey("video_poker_bet_lowBits")){
			PlayerPrefsX.SetLong("video_poker_bet", DefaultAppSpecificConstants.VideoPokerDefaultBet);
		}
		if(!PlayerPrefs.HasKey("player_creation_time")){
			PlayerPrefs.SetString("player_creation_time", DateTime.UtcNow.Ticks.ToString());
		}
		
		// Sound settings are applied only when stored; otherwise PSGameSoundControl keeps its own
		// state.
		if(PlayerPrefs.HasKey("game_music")){
			PSGameSoundControl.instance.setMusic(PlayerPrefsX.GetBool("game_music"));
		}
		
		
		if(PlayerPrefs.HasKey("game_sound")){
			PSGameSoundControl.instance.setSound(PlayerPrefsX.GetBool("game_sound"));
		}
	}
	
	/// <summary>
	/// Writes the inventory's level, xp and coin counts back as longs and flushes them, the inverse
	/// of the copy in LoadProfileFromPrefs.
	/// </summary>
	public static void SaveProfileToPrefs(){
		PSInventory gameItems = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
		PlayerPrefsX.SetLong("level", gameItems.GetCount("level"));
		PlayerPrefsX.SetLong("xp", gameItems.GetCount("xp"));
		PlayerPrefsX.SetLong("currency", gameItems.GetCount("coin"));

		PlayerPrefs.Save();
	}

	void OnApplicationPause( bool pauseStatus ) 
	{
		Debug.Log ("OnApplicationPause: " + pauseStatus);
		
		// Only on resume, when pauseStatus is false, is the Facebook manager initialized again.
		if( !pauseStatus ) {
			
			PSFacebookManager.Instance.Init();
			
		}
	}


	/// <summary>
	/// Only marks the profile dirty; PeriodicallySaveUserBlob does the write within about 7
	/// seconds, so many requests cost one save.
	/// </summary>
	public static void RequestSaveUserBlob()
	{
		userBlobSaveRequested = true;
	}


	/// <summary>
	/// Removes only the "UserBlob" key; profile keys such as xp, level and currency are left alone.
	/// </summary>
	public void DeleteUserBlob() 
	{
		PlayerPrefs.DeleteKey("UserBlob");
		Debug.Log("User Blob was reset.");
	}

	public void ResetUserBlob() {
		DeleteUserBlob();
	}

	void PeriodicallySaveUserBlob() 
	{
		if (userBlobSaveRequested) {
			SaveProfileToPrefs();
			
			userBlobSaveRequested = false;
		}
	}

	/// <summary>
	/// Returns fixed JSON under "user_support_awards", grouped first by id and then by key, with
	/// each entry holding a message and an amount.
	/// </summary>
	static public string getTestDataString() {
		#region http://jsonviewer.stack.hu/
		/*
			{
			    "user_support_awards": {
			        "a9915e9a-cc15-4e9d-8fc9-732679b78bd2": {
			            "72": {
			                "message": "i win!",
			                "amount": 1000
			            },
			            "42": {
			                "message": "i lose!",
			                "amount": 2000
			            }
			        },
			        "fb55b844-58ba-40cb-bedc-09afa9d599b6": {
			            "91": {
			                "message": "i win!",
			                "amount": 1000
			            },
			            "19": {
			                "message": "i lose!",
			                "amount": 2000
			            }
			        }
			    }
			}
			*/
		#endregion
		return "{ \"user_support_awards\" : {\"a9915e9a-cc15-4e9d-8fc9-732679b78bd2\" : { \"72\" : { \"message\" : \"i win!\", \"amount\" : 1000 }, \"42\" : { \"message\" : \"i lose!\", \"amount\" : 2000 } }, \"fb55b844-58ba-40cb-bedc-09afa9d599b6\" : { \"91\" : { \"message\" : \"i win!\", \"amount\" : 1000 }, \"19\" : { \"message\" : \"i lose!\", \"amount\" : 2000 } } } }";
	}

	void HandleRemoteUpdate()
	{
		Debug.Log("Remote Settings Udpate Received");
		SupportManager.Instance.CheckSupportAwards();
	}

	/// <summary>
	/// Static so that RequestSaveUserBlob can set it without a PSApplication reference;
	/// PeriodicallySaveUserBlob clears it after saving.
	/// </summary>
	static bool userBlobSaveRequested = false;
	
	

}
}
