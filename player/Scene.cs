/*
 * Builds in code the whole scene that the scripts find by name: the main camera and background,
 * sounds and music, plug-in objects, the UI camera, the popup and the UIManager's camera settings,
 * the coin popup, the mail label, the menu panels, the HUD, and the GameManager with its prefabs.
 * Small helpers (Obj, Sprite, Label, Control and its variants) create objects and set up their
 * components. Obj copies the parent's layer, so a parent's layer must be set before its children
 * are made. Build's order carries other dependencies: the popup exists before the UIManager reads
 * its camera, the menu button exists before the GameManager is assigned to it, and the prefabs
 * come last. Root and IsGameplay sort objects by the name of their top ancestor for Host.Screen.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds in code the scene that the scripts look up by name: cameras, menus, HUD, popups, sounds,
/// plug-in receivers, the game manager and its prefabs. Art is a blank placeholder: sizes only.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The layer of the popup, which only the popup's camera looks at.
	/// </summary>
	const int PopupLayer = 8;

	/// <summary>
	/// Top-level names whose trees count as UI. Any other root, including the frog, the enemies,
	/// the background, UIManager and Mail, counts as gameplay.
	/// </summary>
	static readonly string[] UiRoots = { "PanelManager", "HUD", "Popup", "CoinsPopup" };

	/// <summary>
	/// Climbs parent links to the top, so an object with no parent is its own root.
	/// </summary>
	public static Transform Root(GameObject o)
	{
		Transform t = o.transform;
		while (t.parent != null)
		{
			t = t.parent;
		}
		return t;
	}

	public static bool IsGameplay(GameObject o)
	{
		return !UiRoots.Contains(Root(o).name);
	}

	public static void Build()
	{
		// With orthographic size 160 (half the view height) and the camera at y 160, the view
		// spans y 0 to 320. The MainCamera tag is what makes Camera.mainCamera return it.
		GameObject mainCamera = Obj("Main Camera", null, 0, 160);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0, 160, -10);
		Camera camera = mainCamera.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 160;
		Sprite(Obj("Background"), 480, 320);

		// These two sources are passed to buttons as their click sounds.
		AudioSource back = Sound("FX_ButtonBack", 0.3f);
		AudioSource forward = Sound("FX_ButtonForward", 0.3f);
		foreach (string fx in new[] { "FX_Jump", "FX_WaterDrop", "FX_DieEagle", "FX_DieJaburu", "FX_Dizzy", "FX_Tongue",
			"FX_TimeWarp", "FX_Life", "FX_Achievement", "FX_BuyItem", "FX_CoinsOk", "FX_CoinsCounting", "FX_Highscore",
			"FX_Reactions", "FX_AligatorBite", "FX_Goal", "FX_Whistle", "FX_BaiacuOn", "FX_BaiacuOff", "FX_Damage" })
		{
			// Clip names come from the text after "FX_", in lower case. For example, "FX_Jump"
			// gets "jump1", "jump2" and "jump3", each 0.5 s long.
			Sound(fx, 0.5f).gameObject.AddComponent<DefaultFX>()._fxs = Clips(fx.Substring(3).ToLowerInvariant(), 3, 0.5f);
		}
		// The combo sound gets eight clips, "combo1" to "combo8", played by SequenceFX.
		Sound("FX_Combo", 0.4f).gameObject.AddComponent<SequenceFX>()._fxs = Clips("combo", 8, 0.4f);
		BackgroundMusic music = Music("Music_Background").AddComponent<BackgroundMusic>();
		music._gamePlayAudioClip = new AudioClip("gameplay", 120);
		music._menuAudioClip = new AudioClip("menu", 120);
		// Swamp music is given only a gameplay clip, while the background music gets both gameplay
		// and menu clips.
		Music("Music_Swamp").AddComponent<SwampMusic>()._gamePlayAudioClip = new AudioClip("swamp", 60);

		Obj("CallJavaCode").AddComponent<CallJavaCode>();
		Obj("OpenFeintController").AddComponent<OpenFeintController>();
		Obj("IABAndroidManager").AddComponent<IABAndroidManager>();
		Obj("FacebookManager").AddComponent<FacebookManager>();

		Camera uiCamera = Obj("UICamera").AddComponent<Camera>();
		// The popup must be built before the UIManager, because the first camera setting reads
		// PopupCamera from it.
		GameObject popup = Popup(back);
		UIManager uiManager = Obj("UIManager").AddComponent<UIManager>();
		// The popup camera's mask 1 << 8 = 256 covers only the popup layer, and the UI camera's
		// ~256 covers every other layer. Host.Tap tests controls against these masks.
		uiManager.uiCameras = new[]
		{
			new EZCameraSettings { camera = popup.transform.FindChild("PopupCamera").GetComponent<Camera>(), mask = 1 << PopupLayer, rayDepth = 100 },
			new EZCameraSettings { camera = uiCamera, mask = ~(1 << PopupLayer), rayDepth = 100 }
		};
		CoinsPopup(back);
		// The mail label sits at the root with empty text. Mail hides it at Start and shows it
		// while messages wait.
		Label("Mail", null, "").gameObject.AddComponent<Mail>();

		GameObject panels = Obj("PanelManager");
		panels.AddComponent<UIPanelManager>();
		TitlePanel(panels, forward);
		ModeSelectPanel(panels, back, forward);
		StorePanel(panels, back);
		GameObject gameOver = Panel("GameOverPanel", panels);
		Label("GameOverLabel", gameOver, "Game Over");
		// MenuButton is created without a script; the GameManager is assigned to it once it exists
		// below.
		UIButton menu = Button("MenuButton", gameOver, null, "BackToMenu", back);

		Hud(back, forward);

		GameManager manager = Obj("GameManager").AddComponent<GameManager>();
		menu.scriptWithMethodToInvoke = manager;
		// Prefabs go last because they are stored in fields of the manager created just above.
		Prefabs(manager);
	}

	static void TitlePanel(GameObject panels, AudioSource forward)
	{
		GameObject title = Panel("TitlePanel", panels);
		TitleScript script = Obj("Script", title).AddComponent<TitleScript>();
		// PlayButton only brings in ModeSelectPanel. StoreButton brings in StorePanel and also
		// invokes GoToStore.
		ChangePanel("PlayButton", title, "ModeSelectPanel", null, null, forward);
		ChangePanel("StoreButton", title, "StorePanel", script, "GoToStore", forward);
		// The first state name, "SoundOn", is the toggle's first state.
		Toggle("SoundButton", title, script, "SoundClick", forward, "SoundOn", "SoundOff");
		Button("AchievementsButton", title, script, "OpenAchievements", forward);
		Button("LeaderboardsButton", title, script, "OpenLeaderboards", forward);
		Button("DashboardButton", title, script, "OpenDashboards", forward);
		Button("MoreGamesButton", title, script, "MoreClick", forward);
		Button("GoToAppStoreButton", title, script, "GoToAppStore", forward);
		Button("GoToGooglePlayButton", title, script, "GoToGooglePlay", forward);
	}

	static void ModeSelectPanel(GameObject panels, AudioSource back, AudioSource forward)
	{
		GameObject select = Panel("ModeSelectPanel", panels);
		ModeSelectScript script = Obj("Script", select).AddComponent<ModeSelectScript>();
		GameObject gameMode = Obj("GameMode", select);
		// Each radio group shares a parent, GameMode or ControlMode. Normal and Touch start on,
		// matching the modes the enums give before any choice. NormalModeButton has no method.
		Radio("BabyModeButton", gameMode, script, "SelectBabyMode", forward, false);
		Radio("NormalModeButton", gameMode, script, null, forward, true);
		Radio("HardModeButton", gameMode, script, "SelectHardMode", forward, false);
		Sprite(Obj("BabyLock", gameMode), 20, 20);
		Sprite(Obj("HardLock", gameMode), 20, 20);
		GameObject controlMode = Obj("ControlMode", select);
		Radio("TiltModeButton", controlMode, script, "SelectTiltMode", forward, false);
		Radio("TouchModeButton", controlMode, script, "SelectTouchMode", forward, true);
		// With no panel, StartButton dismisses the current panel and then invokes Play.
		ChangePanel("StartButton", select, null, script, "Play", forward);
		ChangePanel("BackButton", select, "TitlePanel", null, null, back);
	}

	static void StorePanel(GameObject panels, AudioSource back)
	{
		GameObject store = Panel("StorePanel", panels);
		StoreScript script = Obj("Script", store).AddComponent<StoreScript>();
		// Info sits at x 120 and parents the item details shown for the selected store item.
		GameObject info = Sprite(Obj("Info", store, 120, 0), 200, 240).gameObject;
		Label("ItemNameLabel", info, "");
		Label("ItemDescLabel", info, "");
		Label("PriceLabel", info, "");
		// One looping animation per item picture, swapped for the selected item.
		Sprite(Obj("ItemImage", info), 64, 64, "baby", "hard", "hourglassprob", "hourglasstime", "starprob", "startime", "tongue", "life");
		Obj("ProgressBar", info).AddComponent<UIProgressBar>();
		Sprite(Obj("Coin", info), 16, 16);
		Button("BuyButton", info, script, "Buy", null);
		Label("CoinsLabel", store, "");
		Obj("SpriteManager", store).AddComponent<SpriteManager>();
		GameObject slider = Obj("Slider", store);
		slider.AddComponent<UISlider>().height = 300;
		slider.AddComponent<Slider>();
		GameObject mover = Obj("Mover", slider);
		foreach (string item in new[] { "OneMoreLive", "MoreTong", "MoreInvincibleProbability", "MoreInvincibleTime",
			"MoreHourglassProbability", "MoreHourglassTime", "BabyMode", "HardMode" })
		{
			// Each item gets a button whose method is "Select" plus the item name, with no script
			// set, and a price label. For example, "OneMoreLiveButton" calls "SelectOneMoreLive".
			// The item names are the ItemType names.
			Button(item + "Button", mover, null, "Select" + item, null);
			Label(item + "Price", mover, "");
		}
		Obj("ScrollList", store).AddComponent<UIScrollList>();
		Button("BackButton", store, script, "Back", back);
		Button("GetCoinsButton", store, script, "GetCoinsClick", null);
		Button("ClearAllButton", store, script, "ClearAll", null);
		// Rotate spins the light effect with an angle of 10.
		GameObject light = Sprite(Obj("LightEffect", store), 80, 80, "idle").gameObject;
		light.AddComponent<Rotate>()._angle = 10;
	}

	static void Hud(AudioSource back, AudioSource forward)
	{
		GameObject hud = Obj("HUD");
		HUD_Unity script = hud.AddComponent<HUD_Unity>();
		Obj("Camera", hud).AddComponent<Camera>();
		// HUD labels sit at fixed local offsets from the HUD root.
		Label("LevelLabel", hud, "", -236, 140);
		Label("ScoreLabel", hud, "", -236, 150);
		Label("ComboLabel", hud, "", -480, 0);
		Label("TutorialLabel", hud, "", -236, 120);
		// The pause toggle narrows to width 24 from Control's default of 48.
		Toggle("PauseButton", hud, script, "PauseClick", forward, "UnPaused", "Paused").width = 24;
		Sprite(Obj("PausePlank", hud), 200, 60);
		Sprite(Obj("PauseBlackBackground", hud), 480, 320);
		GameObject menuPlank = Sprite(Obj("PauseMenuPlank", hud), 200, 120).gameObject;
		Button("MenuButton", menuPlank, script, "BackToMenuClick", back);
		Toggle("SoundButton", menuPlank, script, "SoundClick", forward, "SoundOn", "SoundOff");
		// Seven life icons, Life01 to Life07, all at (0, 150), each with "On" and "Off" looks.
		for (int i = 1; i <= 7; i++)
		{
			Sprite(Obj("Life0" + i, hud, 0, 150), 16, 16, "On", "Off");
		}
		GameObject banner = Sprite(Obj("LeftBanner", hud), 160, 240, "newgame", "othergame", "studio").gameObject;
		Sprite(Obj("LeftBadge", banner), 60, 20, "google_en", "google_br");
		Button("LeftBannerButton", banner, script, "BannerClick", forward);
		// Host.Screen finds this pointer by the name "FrogPointer".
		Sprite(Obj("FrogPointer", hud), 16, 16).gameObject.AddComponent<FrogPointer>();
	}

	static GameObject Popup(AudioSource back)
	{
		GameObject popup = Obj("Popup");
		// The layer is set before any child is made, so every child Obj creates, the PopupCamera
		// and the buttons included, inherits layer 8.
		popup.layer = PopupLayer;
		PopupScript script = Obj("Script", popup).AddComponent<PopupScript>();
		Label("TitleLabel", popup, "");
		Label("ContentLabel", popup, "");
		Button("YesButton", popup, script, "YesClick", null);
		Button("NoButton", popup, script, "NoClick", back);
		Button("OkButton", popup, script, "OkClick", null);
		Obj("PopupCamera", popup).AddComponent<Camera>();
		Sprite(Obj("BlackBackground", popup), 480, 320);
		return popup;
	}

	/// <summary>
	/// The coin popup keeps the default layer, so the UI camera's mask covers its buttons.
	/// </summary>
	static void CoinsPopup(AudioSource back)
	{
		GameObject popup = Obj("CoinsPopup");
		CoinsPopupScript script = Obj("Script", popup).AddComponent<CoinsPopupScript>();
		Label("TitleLabel", popup, "Get more coins");
		// Three packs, each a label and a button: Pack01Button calls BuyPack01, and so on.
		for (int i = 1; i <= 3; i++)
		{
			Label("Pack0" + i + "Label", popup, "");
			Button("Pack0" + i + "Button", popup, script, "BuyPack0" + i, null);
		}
		Button("CloseButton", popup, script, "Close", back);
	}

	/// <summary>
	/// The game manager's prefab fields: templates kept out of the scene, which it instantiates.
	/// </summary>
	static void Prefabs(GameManager manager)
	{
		GameObject frog = Obj("Frog");
		frog.tag = "Frog";
		// "jumping:0.2" plays once over 0.2 s; names without a time, such as "up", loop.
		Sprite(frog, 40, 40, "jumping:0.2", "up", "down", "downFast", "die", "confuse", "splash:0.6");
		Box(frog, 30, 30);
		frog.AddComponent<Rigidbody>();
		frog.AddComponent<Frog_Unity>();
		GameObject tongue = Obj("tongue", frog, 0, 8);
		Tongue tongueScript = tongue.AddComponent<Tongue>();
		tongueScript._tongueBone = Obj("Bone004", tongue).transform;
		Sprite(Obj("Box001", tongue), 4, 4);
		GameObject detector = Obj("TongueAreaDetector", frog);
		// A trigger sphere on its own child, handed the tongue script.
		detector.AddComponent<SphereCollider>().isTrigger = true;
		detector.AddComponent<TongueAreaDetector>()._tongue = tongueScript;
		// Each prefab is built as an ordinary object and passed through Engine.MakePrefab; the
		// returned object is what the manager keeps.
		manager._frogPrefab = Engine.MakePrefab(frog);

		GameObject lilypad = Obj("Lilypad");
		lilypad.tag = "Lilypad";
		Sprite(lilypad, 80, 20, "down:0.2");
		Box(lilypad, 80, 20);
		lilypad.AddComponent<Lilypad_Unity>();
		GameObject small = Obj("SmallCollider", lilypad);
		small.tag = "LilypadSmallCollider";
		Box(small, 40, 10);
		manager._lilypadPrefab = Engine.MakePrefab(lilypad);

		// The SpriteManager is added to the object that MakePrefab returns.
		manager._gamePlaySpriteManagerPrefab = Engine.MakePrefab(Obj("GamePlaySpriteManager"));
		manager._gamePlaySpriteManagerPrefab.AddComponent<SpriteManager>();
		manager._backgroundPrefab = Engine.MakePrefab(Sprite(Obj("BackgroundPrefab"), 480, 320).gameObject);

		manager._birdPrefab = Enemy<Bird_Unity>("Bird", "Bird", 40, 30, "idle", "die", "splash:0.4");
		manager._fireflyPrefab = Enemy<Bug_Unity>("Firefly", "Bug", 12, 12, "dragonfly", "firefly");
		manager._eaglePrefab = Enemy<Eagle_Unity>("Eagle", "Eagle", 44, 34, "fly0", "fly1", "fly2", "die", "splash:0.4");
		manager._hourglassPrefab = Enemy<Hourglass_Unity>("Hourglass", "Hourglass", 20, 24, "idle");
		manager._pufferfishPrefab = Enemy<Pufferfish_Unity>("Pufferfish", "Pufferfish", 30, 30, "swim", "inflate:0.3", "fly", "dead");
		manager._soccerBallPrefab = Enemy<SoccerBall_Unity>("SoccerBall", "SoccerBall", 20, 20, "idle");

		GameObject alligator = Obj("Alligator");
		alligator.tag = "Alligator";
		Sprite(alligator, 120, 30, "idle", "pick", "bite:0.6", "die:0.6");
		Box(alligator, 110, 24);
		alligator.AddComponent<Alligator_Unity>();
		GameObject body = Obj("Body", alligator, -10, 0);
		body.tag = "AlligatorBody";
		Box(body, 70, 16);
		GameObject head = Obj("Head", alligator, 45, 4);
		Box(head, 30, 20);
		head.AddComponent<AlligatorHead_Unity>();
		manager._alligatorPrefab = Engine.MakePrefab(alligator);

		manager._gaviaoFeatherPrefab = Effect<GaviaoFeather_Unity>("GaviaoFeather", 10, 4, "idle");
		manager._jaburuFeatherPrefab = Effect<JaburuFeather_Unity>("JaburuFeather", 10, 4, "idle");
		manager._waterParticlePrefab = Effect<WaterParticle_Unity>("WaterParticle", 8, 8, "idle", "wave:0.3");
		manager._starPowerPrefab = Effect<StarPower_Unity>("StarPower", 10, 10, "idle");
		manager._wavePrefab = Effect<Wave_Unity>("Wave", 40, 10, "wave");
		manager._waveLateralPrefab = Effect<WaveLateral_Unity>("WaveLateral", 30, 10, "wave:0.5");

		GameObject spot = Obj("LilypadSpot");
		Sprite(spot, 30, 10, "idle");
		Box(spot, 20, 8);
		spot.AddComponent<LilypadSpot>();
		manager._lilypadSpotSpritePrefab = Engine.MakePrefab(spot);
	}

	/// <summary>
	/// The collider is smaller than the sprite: Bird's 40 × 30 gives a 36 × 24 box.
	/// </summary>
	static GameObject Enemy<T>(string name, string tag, float width, float height, params string[] anims) where T : Component
	{
		GameObject o = Obj(name);
		o.tag = tag;
		Sprite(o, width, height, anims);
		Box(o, width * 0.9f, height * 0.8f);
		o.AddComponent<T>();
		return Engine.MakePrefab(o);
	}

	/// <summary>
	/// Effects get a sprite and their script but no tag and no collider.
	/// </summary>
	static GameObject Effect<T>(string name, float width, float height, params string[] anims) where T : Component
	{
		GameObject o = Obj(name);
		Sprite(o, width, height, anims);
		o.AddComponent<T>();
		return Engine.MakePrefab(o);
	}

	/// <summary>
	/// A child takes its parent's layer. The position is local, which for a root object is also its
	/// world position.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var o = new GameObject(name);
		if (parent != null)
		{
			o.transform.parent = parent.transform;
			o.layer = parent.layer;
		}
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static GameObject Panel(string name, GameObject panels)
	{
		GameObject panel = Obj(name, panels);
		panel.AddComponent<UIPanel>();
		return panel;
	}

	/// <summary>
	/// Animations are given as "name" (looping) or "name:seconds" (plays once, then completes).
	/// </summary>
	static T Sprite<T>(GameObject o, float width, float height, params string[] anims) where T : SpriteBase
	{
		// An existing sprite component is reused, so calling Sprite on an object that already has
		// one replaces its size and animations.
		T sprite = o.GetComponent<T>() ?? o.AddComponent<T>();
		sprite.width = width;
		sprite.height = height;
		// Each animation's index is its position in the list. "splash:0.6" gives splash, 0.6 s,
		// not looping; "idle" gives 1 s, looping. A bad number makes float.Parse throw.
		sprite.animations = anims.Select((a, i) =>
		{
			string[] parts = a.Split(':');
			return new UVAnimation(parts[0], i, parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f, parts.Length == 1);
		}).ToArray();
		return sprite;
	}

	static PackedSprite Sprite(GameObject o, float width, float height, params string[] anims)
	{
		return Sprite<PackedSprite>(o, width, height, anims);
	}

	/// <summary>
	/// Colliders are 10 deep on z and always triggers.
	/// </summary>
	static void Box(GameObject o, float width, float height)
	{
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 10);
		box.isTrigger = true;
	}

	static SpriteText Label(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		SpriteText label = Obj(name, parent, x, y).AddComponent<SpriteText>();
		label.Text = text;
		return label;
	}

	static T Control<T>(string name, GameObject parent, MonoBehaviour script, string method, AudioSource sound) where T : UIButton
	{
		// Every control starts at 48 × 24 with no animations.
		T button = Sprite<T>(Obj(name, parent), 48, 24);
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		button.soundOnClick = sound;
		return button;
	}

	static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method, AudioSource sound)
	{
		return Control<UIButton>(name, parent, script, method, sound);
	}

	static UIStateToggleBtn Toggle(string name, GameObject parent, MonoBehaviour script, string method, AudioSource sound, params string[] states)
	{
		UIStateToggleBtn toggle = Control<UIStateToggleBtn>(name, parent, script, method, sound);
		toggle.stateNames = states;
		return toggle;
	}

	static void Radio(string name, GameObject parent, MonoBehaviour script, string method, AudioSource sound, bool on)
	{
		UIRadioBtn radio = Control<UIRadioBtn>(name, parent, script, method, sound);
		// Only the on state is set explicitly; an off radio keeps its default value.
		if (on)
		{
			radio.Value = true;
		}
	}

	/// <summary>
	/// A panel-change button: with a panel it brings that panel in, without one it dismisses the
	/// current panel; then it invokes its method, if any.
	/// </summary>
	static void ChangePanel(string name, GameObject parent, string panel, MonoBehaviour script, string method, AudioSource sound)
	{
		UIBtnChangePanel button = Control<UIBtnChangePanel>(name, parent, script, method, sound);
		button.panel = panel;
		// A null panel makes the button a Dismiss; any name makes it a BringIn.
		button.changeType = panel == null ? UIBtnChangePanel.ChangeType.Dismiss : UIBtnChangePanel.ChangeType.BringIn;
	}

	static AudioSource Sound(string name, float length)
	{
		AudioSource source = Obj(name).AddComponent<AudioSource>();
		source.clip = new AudioClip(name, length);
		return source;
	}

	static GameObject Music(string name)
	{
		GameObject o = Obj(name);
		// Music sources loop and start with no clip; the music scripts assign their clips.
		o.AddComponent<AudioSource>().loop = true;
		return o;
	}

	static AudioClip[] Clips(string name, int count, float length)
	{
		// Numbers the clips from 1: Clips("combo", 8, …) gives "combo1" to "combo8".
		return Enumerable.Range(1, count).Select(i => new AudioClip(name + i, length)).ToArray();
	}
}
