/*
 * Acts as the game's central hub. On Start it looks up scene objects and sound effects,
 * instantiates the frog and lilypad, builds the gameplay subsystems and plugins, and publishes
 * them all through static properties that other code reads. A match runs through static calls:
 * ResetGame sets the counters and starts play, BugCaught, LostFrogLife and DiedInAlligator change
 * lives during play, and StartGameOver or BackToMenu end it through DisableAll. FixedUpdate does
 * one-time startup work on its first call, then advances LevelManager and TimeWarp only while
 * IsInGame is true. Create is the pool's creation callback, and GiveBonus tracks a daily play
 * streak in PlayerPrefs.
 */
using UnityEngine;
using System;
using FrozenFramework;
using FrozenFramework.ReusableObject;

public class GameManager : MonoBehaviour, ICreateReusableObject<ReusableObjectType> {
	
	#region Properties
	public static ControlType ControlType { get; set; }
	
	public static GameModeType GameModeType { get; set; }
	
	public static bool ShowedSoccerBall { get; set; }
	
	public static UIPanelManager PanelManager { get; private set; }
	public static GameObject Background { get; private set; }
	public static HUD_Unity HUD { get; private set; }
	public static GameObject HUDCamera { get; private set; }
	public static int BugsCaught { get; private set; }
	public static int FrogLives { get; private set; }
	public static int LivesGotThisMatch { get; private set; }
	
	/// <summary>
	/// Computed lazily, with zero as the not-yet-measured marker, so the first read of either
	/// dimension measures both.
	/// </summary>
	public static float ScreenHeight {
		get {
			if (_screenHeight == 0f) {
				ConfigWidthHeight();
			}
			
			return _screenHeight;
		}
	}
	public static float ScreenWidth {
		get {
			if (_screenWidth == 0f) {
				ConfigWidthHeight();
			}
			return _screenWidth;
		}
	}
	private static float _screenHeight;
	private static float _screenWidth;
		
	/// <summary>
	/// Projects the bottom-left and top-right screen corners into world space through the main
	/// camera and takes their difference as the visible extent. The larger axis is always stored as
	/// width and the smaller as height, so the values describe a landscape view whatever the device
	/// reports: a world span of 6 by 10 still yields width 10 and height 6.
	/// </summary>
	private static void ConfigWidthHeight() {
		var p0 = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0             , 0              , 0f));
		var p1 = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		var v  = p1-p0;
		
		_screenWidth = Mathf.Max(v.x, v.y);
		_screenHeight = Mathf.Min(v.x, v.y);
	}
	
	public static SpriteManager SpriteManager { get; private set; }
	public static LevelManager LevelManager { get; private set; }
	public static Frog_Unity Frog { get; private set; }
	public static Lilypad_Unity Lilypad { get; private set; }
	public static TimeWarp TimeWarp { get; private set; }
	public static Tutorial Tutorial { get; private set; }
	public static Tongue FrogTongue { get; private set; }
	public static OpenFeintWrapper OpenFeintWrapper { get; private set; }
	public static AchievementManager AchievementManager { get; private set; }
	public static ItemsManager ItemsManager { get; private set; }
	/// <summary>
	/// Exposes the pool that Start creates, so it is null until Start has run.
	/// </summary>
	public static ReusableObjectsFactory<ReusableObjectType> ReusableObjectsFactory {
		get { return _reusableObjectsFactory; }
	}
	public static TipManager TipManager { get; private set; }


	public static DefaultFX FX_Jump { get; private set; }
	public static DefaultFX FX_WaterDrop { get; private set; }
	public static DefaultFX FX_DieEagle { get; private set; }
	public static DefaultFX FX_DieJaburu { get; private set; }
	public static DefaultFX FX_Dizzy { get; private set; }
	public static DefaultFX FX_Tongue { get; private set; }
	public static DefaultFX FX_TimeWarp { get; private set; }
	public static DefaultFX FX_Life { get; private set; }
	public static DefaultFX FX_Achievement { get; private set; }
	public static DefaultFX FX_BuyItem { get; private set; }
	public static DefaultFX FX_CoinsOk { get; private set; }
	public static DefaultFX FX_CoinsCounting { get; private set; }
	public static DefaultFX FX_Highscore { get; private set; }
	public static DefaultFX FX_Reactions { get; private set; }
	public static DefaultFX FX_AligatorBite { get; private set; }
	public static AudioSource FX_ButtonBack { get; private set; }
	public static DefaultFX FX_Goal { get; private set; }
	public static DefaultFX FX_Whistle { get; private set; }
	public static DefaultFX FX_BaiacuOn { get; private set; }
	public static DefaultFX FX_BaiacuOff { get; private set; }
	public static DefaultFX FX_Damage { get; private set; }
	public static SequenceFX FX_Combo { get; private set; }

	public static BackgroundMusic BackgroundMusic { get; private set; }
	public static SwampMusic SwampMusic { get; private set; }
	
	public static Scores Scores { get; private set; }
	public static PopupScript PopupScript { get; private set; }
	public static CoinsPopupScript CoinsPopupScript { get; private set; }
	public static UIManager UIManager { get; private set; }
	
	public static bool IsInGame { get; private set; }

	public static Twitter Twitter { get; private set; }
	public static Facebook Facebook { get; private set; }
	public static Mail Mail { get; private set; }
	
	public static StoreScript StoreScript { get; set; }
	public static bool CanDoIAP { get; private set; }
	
	public static bool QuitWhenClose { get; set; }
	public static int TimesPlayed { get; set; }

	public static bool TapJoyFeaturedAdLoaded { get; set; }
	public static bool TapJoyFeaturedAdError { get; set; }

	#endregion
	
	#region Prefabs
	/// <summary>
	/// Assigned in the Inspector; Start, Create and CreateLilypadSpot instantiate these.
	/// </summary>
	public GameObject _lilypadPrefab;
	public GameObject _frogPrefab;
	public GameObject _gamePlaySpriteManagerPrefab;
	public GameObject _backgroundPrefab;
	public GameObject _birdPrefab;
	public GameObject _fireflyPrefab;
	public GameObject _alligatorPrefab;
	public GameObject _eaglePrefab;
	public GameObject _hourglassPrefab;
	public GameObject _pufferfishPrefab;
	public GameObject _soccerBallPrefab;
	public GameObject _gaviaoFeatherPrefab;
	public GameObject _jaburuFeatherPrefab;
	public GameObject _waterParticlePrefab;
	public GameObject _starPowerPrefab;
	public GameObject _wavePrefab;
	public GameObject _waveLateralPrefab;
	public GameObject _lilypadSpotSpritePrefab;
	#endregion
	
	private static ReusableObjectsFactory<ReusableObjectType> _reusableObjectsFactory;
	/// <summary>
	/// These flags are static, so they keep their values for the whole process. The first-update
	/// work and the skipped first unpause therefore happen only once, even if another GameManager
	/// starts.
	/// </summary>
	private static bool _firstUpdate = true;
	private static bool _firstTimeUnpause = true;
	/// <summary>
	/// Set by PlayCoinsOkNextUpdate and consumed by FixedUpdate, so the coin sound plays on the
	/// next fixed step instead of at the moment of the request.
	/// </summary>
	private static bool _playCoinsOkNextUpdate = false;
		
	/// <summary>
	/// Countdown in seconds until the screen sleep timeout is set; zero or less means no countdown
	/// is running.
	/// </summary>
	private static float _enableScreenLockIn = 0f;
	
	/// <summary>
	/// Order matters here. ScreenWidth, which needs the main camera, places the frog and lilypad.
	/// SpriteManager must exist before those two are registered and before the factory can call
	/// Create. The HUD stays hidden until ResetGame shows it.
	/// </summary>
	private void Start() {
		Mail = GameObject.Find("Mail").GetComponent<Mail>();		
		PopupScript = GameObject.Find("Popup").transform.FindChild("Script").GetComponent<PopupScript>();		
		CoinsPopupScript = GameObject.Find("CoinsPopup").transform.FindChild("Script").GetComponent<CoinsPopupScript>();		
		UIManager = GameObject.Find("UIManager").GetComponent<UIManager>();
		
		FX_Jump = GameObject.Find ("FX_Jump").GetComponent<DefaultFX>();
		FX_WaterDrop = GameObject.Find ("FX_WaterDrop").GetComponent<DefaultFX>();
		FX_DieEagle = GameObject.Find ("FX_DieEagle").GetComponent<DefaultFX>();
		FX_DieJaburu = GameObject.Find ("FX_DieJaburu").GetComponent<DefaultFX>();
		FX_Dizzy = GameObject.Find ("FX_Dizzy").GetComponent<DefaultFX>();
		FX_Tongue = GameObject.Find ("FX_Tongue").GetComponent<DefaultFX>();
		FX_TimeWarp = GameObject.Find ("FX_TimeWarp").GetComponent<DefaultFX>();
		FX_Life = GameObject.Find ("FX_Life").GetComponent<DefaultFX>();
		FX_Achievement = GameObject.Find ("FX_Achievement").GetComponent<DefaultFX>();
		FX_BuyItem = GameObject.Find ("FX_BuyItem").GetComponent<DefaultFX>();
		FX_CoinsOk = GameObject.Find ("FX_CoinsOk").GetComponent<DefaultFX>();
		FX_CoinsCounting = GameObject.Find ("FX_CoinsCounting").GetComponent<DefaultFX>();
		FX_Highscore = GameObject.Find ("FX_Highscore").GetComponent<DefaultFX>();
		FX_Reactions = GameObject.Find ("FX_Reactions").GetComponent<DefaultFX>();
		FX_AligatorBite = GameObject.Find ("FX_AligatorBite").GetComponent<DefaultFX>();
		FX_Goal = GameObject.Find ("FX_Goal").GetComponent<DefaultFX>();
		FX_Whistle = GameObject.Find ("FX_Whistle").GetComponent<DefaultFX>();
		FX_BaiacuOn = GameObject.Find ("FX_BaiacuOn").GetComponent<DefaultFX>();
		FX_BaiacuOff = GameObject.Find ("FX_BaiacuOff").GetComponent<DefaultFX>();
		FX_Damage = GameObject.Find ("FX_Damage").GetComponent<DefaultFX>();
		FX_Combo = GameObject.Find ("FX_Combo").GetComponent<SequenceFX>();
		FX_ButtonBack = GameObject.Find ("FX_ButtonBack").GetComponent<AudioSource>();
		
		BackgroundMusic = GameObject.Find ("Music_Background").GetComponent<BackgroundMusic>();
		SwampMusic = GameObject.Find("Music_Swamp").GetComponent<SwampMusic>();
		
		PanelManager = GameObject.Find("PanelManager").GetComponent<UIPanelManager>();
		TipManager = new TipManager();
		
		Frog = ((GameObject)(Instantiate(_frogPrefab, new Vector3(ScreenWidth, 0, 0), Quaternion.identity))).GetComponent<Frog_Unity>();
		FrogTongue = GameObject.Find("tongue").GetComponent<Tongue>();
		Lilypad = ((GameObject)(Instantiate(_lilypadPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity))).GetComponent<Lilypad_Unity>();
		Background = GameObject.Find("Background");
		
		HUD = GameObject.Find("HUD").GetComponent<HUD_Unity>();
		HUDCamera = HUD.transform.FindChild("Camera").gameObject;
		HUD.gameObject.active = false;
		HUDCamera.active = false;
		
		SpriteManager = ((GameObject)Instantiate(_gamePlaySpriteManagerPrefab)).GetComponent<SpriteManager>();
		SpriteManager.AddSprite(Frog.gameObject);
		SpriteManager.AddSprite(Lilypad.gameObject);
		
		TimeWarp = new TimeWarp();
		Scores = new Scores();
		Tutorial = new Tutorial(this);
		AchievementManager = new AchievementManager();
		ItemsManager = new ItemsManager();
		// The factory gets this component as its creator, so every new pooled instance comes from
		// Create.
		_reusableObjectsFactory = new ReusableObjectsFactory<ReusableObjectType>(this);
		LevelManager = new LevelManager();
		IsInGame = false;
		
		Google.analytics = new GoogleAnalytics(Constants.GoogleAnalyticsTrackingCode, new GAEmptyLogger());
		ChartBoostAndroid.init(Constants.ChartBoostAppID, Constants.ChartBoostAppSignature );
		
		IABAndroid.init(Constants.AndroidPublickKey);
		// CanDoIAP stays false until the billing plugin raises this event, and after that it
		// follows the event's result.
		IABAndroidManager.billingSupportedEvent += (result) => {
			CanDoIAP = result;
		};
		
		OpenFeintWrapper = new OpenFeintWrapper(global::OpenFeintWrapper.ScreenOrientarionType.Landscape);
		Twitter = new Twitter();
		Facebook = new Facebook();
	}

	/// <summary>
	/// Counts its calls in PlayerPrefs and shows the promotional popup only while the stored count
	/// is under 3 and ads are allowed, so at most the first three calls prompt. Accepting writes 10
	/// to the counter, which keeps it above the limit and stops any further prompts. Declining
	/// leaves the count rising by one on each call.
	/// </summary>
	private void NewGameDIR() {
		Debug.Log("swamp_NewGameDIR");
		int launches = PlayerPrefs.GetInt(PlayerPrefsKeys.AcceptedRobotDIR.ToString(), 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.AcceptedRobotDIR.ToString(), launches+1);
		PlayerPrefs.Save();
		
		if(launches < 3 && Constants.CanShowAds) {			
			System.Action accepted = () => {
				Google.analytics.logEvent("Title", "Ads", "RobotDIR", "1", 1);
				PlayerPrefs.SetInt(PlayerPrefsKeys.AcceptedRobotDIR.ToString(), 10);
				PlayerPrefs.Save();
				Application.OpenURL("market://details?id=com.example.robotdir");
			};
			Debug.Log("swamp_Popup");
			PopupScript.Show(Strings.Get(StringsKeys.NewGameDIRTitle),Strings.Get(StringsKeys.NewGameDIRContent), accepted, null);
		}
	}

	private void FixedUpdate() {
		// Runs once. It hides the popup's root object, then calls OnApplicationPause(false) so
		// that method uses up its one-time skip here and later resumes run GiveBonus. After that
		// it runs the promo check and the daily bonus.
		if(_firstUpdate) {
			_firstUpdate = false;
			PopupScript.transform.parent.gameObject.SetActiveRecursively(false);
			OnApplicationPause(false);
			NewGameDIR();
			GiveBonus();
		}
		
		if(_playCoinsOkNextUpdate) {
			_playCoinsOkNextUpdate = false;
			FX_CoinsOk.PlayFX();
		}

		// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep.
		float dt = Time.deltaTime;

		// DisableAll sets this to 15 seconds, and each fixed step subtracts the step length. The
		// timeout is assigned only on the step where the countdown crosses zero, because after
		// that the value stays at or below zero and this block is skipped.
		if(_enableScreenLockIn > 0) {
			_enableScreenLockIn -= dt;
			
			if(_enableScreenLockIn <= 0f) {
				Screen.sleepTimeout = 15;
			}
		}

		// The level and time warp advance only between ResetGame and DisableAll.
		if(IsInGame) {
			LevelManager.Update(dt);
			TimeWarp.Update(dt);
		}
	}
	
	/// <summary>
	/// Pool callback that builds a new instance of the prefab for the requested type, places it one
	/// ScreenWidth left of the origin, registers it with SpriteManager and returns its pooled
	/// component. A type with no case here returns null. Each case relies on SpriteManager and
	/// ScreenWidth being ready, and Start creates SpriteManager before it creates the factory.
	/// </summary>
	public IReusableObject<ReusableObjectType> Create(ReusableObjectType type) {
		switch(type) {
		case ReusableObjectType.Alligator: {
			GameObject o = (GameObject) Instantiate(_alligatorPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Alligator_Unity>();
		}
		case ReusableObjectType.Bird: {
			GameObject o = (GameObject) Instantiate(_birdPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Bird_Unity>();
		}
		case ReusableObjectType.Eagle: {
			GameObject o = (GameObject) Instantiate(_eaglePrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Eagle_Unity>();
		}
		case ReusableObjectType.Bug: {
			GameObject o = (GameObject) Instantiate(_fireflyPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Bug_Unity>();
		}
		case ReusableObjectType.Hourglass: {
			GameObject o = (GameObject) Instantiate(_hourglassPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Hourglass_Unity>();
		}
		case ReusableObjectType.Pufferfish: {
			GameObject o = (GameObject) Instantiate(_pufferfishPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Pufferfish_Unity>();
		}
		case ReusableObjectType.SoccerBall: {
			GameObject o = (GameObject) Instantiate(_soccerBallPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<SoccerBall_Unity>();
		}
		case ReusableObjectType.GaviaoFeather: {
			GameObject o = (GameObject) Instantiate(_gaviaoFeatherPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<GaviaoFeather_Unity>();
		}
		case ReusableObjectType.JaburuFeather: {
			GameObject o = (GameObject) Instantiate(_jaburuFeatherPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<JaburuFeather_Unity>();
		}
		case ReusableObjectType.WaterParticle: {
			GameObject o = (GameObject) Instantiate(_waterParticlePrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<WaterParticle_Unity>();
		}
		case ReusableObjectType.StarPower: {
			GameObject o = (GameObject) Instantiate(_starPowerPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<StarPower_Unity>();
		}

		case ReusableObjectType.Wave: {
			GameObject o = (GameObject) Instantiate(_wavePrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<Wave_Unity>();
		}
		case ReusableObjectType.WaveLateral: {
			GameObject o = (GameObject) Instantiate(_waveLateralPrefab, new Vector3(-ScreenWidth, 0, 0), Quaternion.identity);
			SpriteManager.AddSprite(o);
			return o.GetComponent<WaveLateral_Unity>();
		}
		}
		return null;
	}
	
	/// <summary>
	/// Lives drop only outside Baby and Tutorial modes, and never below zero.
	/// </summary>
	public static void LostFrogLife() {
		if(GameModeType != GameModeType.Baby && GameModeType != GameModeType.Tutorial && FrogLives > 0) {
			FrogLives--;
		}
	}
	
	/// <summary>
	/// Sets lives to zero in every mode, unlike LostFrogLife.
	/// </summary>
	public static void DiedInAlligator() {
		FrogLives = 0;
	}
	
	/// <summary>
	/// The pre-increment counts this bug first, so with a FirefliesToNewLife of 10 the 10th, 20th
	/// and later multiples award a life. At MaxLives the reward goes to Scores instead. The
	/// invincibility check uses its own interval on the same count, so one bug can trigger both.
	/// </summary>
	public static void BugCaught() {
		Scores.GotBug();
		
		if(++BugsCaught % Constants.FirefliesToNewLife == 0) {
			if(FrogLives < Constants.MaxLives) {
				FX_Life.PlayFX();
				FrogLives++;
				LivesGotThisMatch++;
				AchievementManager.RefreshLivesGotThisMatch(LivesGotThisMatch);
			}
			else {
				Scores.ChangedNewLifeInScore();
			}
		}
		
		if(BugsCaught % Constants.FirefliesToInvencibility == 0) {
			Frog.StartInvencibility(true);
		}
		
		AchievementManager.BugCaught();
	}

	/// <summary>
	/// Prepares a new match. It clears the per-match counters, resets the subsystems, then
	/// activates the frog, lilypad and HUD and sets IsInGame so FixedUpdate starts driving the
	/// level. The tutorial is reset only in Tutorial mode, and Baby mode hides the pause button.
	/// </summary>
	public static void ResetGame() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TapjoyPlugin.GetFeaturedApp();
		}
		
		ShowedSoccerBall = false;
		BugsCaught = 0;
		// Starting lives are half of MaxLives rounded up; for example, a MaxLives of 5 gives 3.
		FrogLives = (int) Mathf.Ceil(Constants.MaxLives * .5f);
		LivesGotThisMatch = 0;
		
		if(GameModeType == GameModeType.Tutorial) {
			Tutorial.Reset();
		}
		
		Scores.Reset();
		LevelManager.Reset();
		HUD.Reset();
		TimeWarp.Reset();
		
		if(GameModeType == GameModeType.Baby) {
			HUD.PauseButton.gameObject.active = false;
		}
		else {
			HUD.PauseButton.gameObject.active = true;
		}

		Frog.Activate();
		Lilypad.Activate();
		
		HUD.gameObject.active = true;
		HUDCamera.active = true;
		IsInGame = true;
		
		BackgroundMusic.PlayGameplay();
		SwampMusic.PlayGameplay();
		// Returns time to normal speed in case an earlier state left it changed.
		Time.timeScale = 1f;
		// A negative sleepTimeout keeps the screen awake during play, and the countdown that
		// DisableAll starts is stopped so it does not lock the screen mid-run.
		Screen.sleepTimeout = -1;
		_enableScreenLockIn = 0f;
	}
	
	public static void StartGameOver() {
		// The DoneScoreCount preference is cleared and saved before the game over panel is brought
		// in.
		PlayerPrefs.SetInt(PlayerPrefsKeys.DoneScoreCount.ToString(), 0);
		PlayerPrefs.Save();
		
		PanelManager.BringIn("GameOverPanel", UIPanelManager.MENU_DIRECTION.Forwards);
		DisableAll();
		
		Google.analytics.logPageView("GameOver");
	}
	
	/// <summary>
	/// Lives are zeroed when leaving a match for the menu, before the shared teardown runs.
	/// </summary>
	public static void BackToMenu() {
		FrogLives = 0;
		PanelManager.BringIn("TitlePanel", UIPanelManager.MENU_DIRECTION.Backwards);
		DisableAll();
		BackgroundMusic.PlayMenu();
		
		Google.analytics.logPageView("Title");
	}
	
	/// <summary>
	/// Shared teardown for game over and the menu. It starts the 15-second countdown that
	/// FixedUpdate turns into a screen sleep timeout, resets TimeWarp, deactivates pooled objects
	/// through the factory, and clears IsInGame so the per-step updates stop. It also hides the
	/// frog, lilypad and HUD.
	/// </summary>
	public static void DisableAll() {
		_enableScreenLockIn = 15f;
		TimeWarp.Reset();
		FX_Dizzy.StopFX();
		
		ReusableObjectsFactory.DeactivateAll();

		IsInGame = false;

		Frog.Deactivate();
		Lilypad.Deactivate();
		HUDCamera.active = false;
		HUD.gameObject.active = false;
		
		Tutorial.DisableSpots();
	}

	/// <summary>
	/// Stores the last play date as the ticks of today's midnight, and a missing key defaults to
	/// today, so the first run grants nothing. If the stored day is exactly yesterday, coins grow
	/// by 50 plus 5 per streak day (a streak of 2 gives 60) and the streak rises by one. If the
	/// stored day is older, the streak resets to 0, and a second call on the same day only saves
	/// today again. Returns whether coins were granted.
	/// </summary>
	public static bool GiveBonus() {
		bool gaveBonus = false;
		var today = System.DateTime.Today;
		var lastPlayed = new System.DateTime(Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsKeys.LastPlayedDate.ToString(), today.Ticks.ToString())));
		var consecutiveDays = PlayerPrefs.GetInt(PlayerPrefsKeys.ConsecutiveDays.ToString(), 0);
		
		if(lastPlayed.AddDays(1) == today) {
			var coins = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);
			var toAdd = 50 + consecutiveDays * 5;
			PlayerPrefs.SetInt(PlayerPrefsKeys.Coins.ToString(), coins+toAdd);

			System.Action onClosed = () => {
				FX_CoinsOk.PlayFX();
			};
			// The popup is queued behind any other popups, and the coin sound plays only when it
			// is closed.
			PopupScript.EnqueueShow(new PopupItem(Strings.Get(StringsKeys.ConsecutiveBonusTitle), string.Format(Strings.Get(StringsKeys.ConsecutiveBonus), toAdd.ToString()), onClosed));
			
			consecutiveDays++;
			
			gaveBonus = true;
		}
		else if(lastPlayed.AddDays(1) < today) {
			consecutiveDays = 0;
		}
		
		PlayerPrefs.SetInt(PlayerPrefsKeys.ConsecutiveDays.ToString(), consecutiveDays);
		
		PlayerPrefs.SetString(PlayerPrefsKeys.LastPlayedDate.ToString(), today.Ticks.ToString());

		PlayerPrefs.Save();
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TapjoyPlugin.GetTapPoints();
		}
		
		return gaveBonus;
	}
	
	/// <summary>
	/// Defers the coin sound to the next fixed step through the flag that FixedUpdate checks.
	/// </summary>
	public static void PlayCoinsOkNextUpdate() {
		_playCoinsOkNextUpdate = true;
	}
	
	/// <summary>
	/// Back navigation is allowed only while both popups are hidden.
	/// </summary>
	public static bool CanBack {
		get {
			return  PopupScript.State == PopupScript.PopupState.Hide && CoinsPopupScript.State == CoinsPopupScript.PopupState.Hide;
		}
	}
	
	/// <summary>
	/// Creates a new lilypad spot sprite each call; it is neither pooled nor registered with
	/// SpriteManager.
	/// </summary>
	public PackedSprite CreateLilypadSpot() {
		return ((GameObject)Instantiate(_lilypadSpotSpritePrefab)).GetComponent<PackedSprite>();
	}

	/// <summary>
	/// Grants the daily bonus on each resume except the first, which the call in FixedUpdate's
	/// first step uses up.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if(!pause) {
			if(_firstTimeUnpause) {
				_firstTimeUnpause = false;
				return;
			}

			GiveBonus();
		}
	}
}
