/*
 * Drives the mode selection panel. It finds the game-mode and control-mode radio buttons and two
 * lock sprites by name under its parent. Each time the panel is enabled it shows or hides the
 * locks from item points, and when Play is called it turns the selected buttons into GameManager
 * settings. Picking a locked baby or hard mode puts the selection back on normal and opens a popup
 * whose confirm action records a return panel in PlayerPrefs before handing off to the store.
 */
using UnityEngine;

public class ModeSelectScript : MonoBehaviour
{
	private UIRadioBtn _babyModeButton;
	private UIRadioBtn _normalModeButton;
	private UIRadioBtn _hardModeButton;
	private UIRadioBtn _tiltModeButton;
	private UIRadioBtn _touchModeButton;
	private UIPanelManager _panelManager;
	private PackedSprite _babyLock;
	private PackedSprite _hardLock;

	void Awake()
	{
		// Every lookup is by child name, so a renamed or missing child makes FindChild return null
		// and the following GetComponent call throw.
		Transform gameModeT = transform.parent.FindChild("GameMode");
		_babyModeButton = gameModeT.FindChild("BabyModeButton").GetComponent<UIRadioBtn>();
		_normalModeButton = gameModeT.FindChild("NormalModeButton").GetComponent<UIRadioBtn>();
		_hardModeButton = gameModeT.FindChild("HardModeButton").GetComponent<UIRadioBtn>();
		_babyLock = gameModeT.FindChild("BabyLock").GetComponent<PackedSprite>();
		_hardLock = gameModeT.FindChild("HardLock").GetComponent<PackedSprite>();
		Transform controlModeT = transform.parent.FindChild("ControlMode");
		_tiltModeButton = controlModeT.FindChild("TiltModeButton").GetComponent<UIRadioBtn>();
		_touchModeButton = controlModeT.FindChild("TouchModeButton").GetComponent<UIRadioBtn>();
		// GameObject.Find searches the whole scene and only finds active objects, so PanelManager
		// must be active when Awake runs.
		_panelManager = GameObject.Find("PanelManager").GetComponent<UIPanelManager>();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GameManager.CanBack)
		{
			_panelManager.BringIn("TitlePanel", UIPanelManager.MENU_DIRECTION.Backwards);
			GameManager.FX_ButtonBack.Play();
		}
	}

	void OnEnable()
	{
		// When ItemsManager is not yet created, the locks keep their previous state and no tip is
		// mailed.
		if (GameManager.ItemsManager == null)
		{
			return;
		}
		// A lock is shown only when the item's points are exactly zero; any other value hides it.
		if (GameManager.ItemsManager.Items[ItemType.BabyMode].Points == 0)
		{
			_babyLock.enabled = true;
		}
		else
		{
			_babyLock.enabled = false;
		}
		if (GameManager.ItemsManager.Items[ItemType.HardMode].Points == 0)
		{
			_hardLock.enabled = true;
		}
		else
		{
			_hardLock.enabled = false;
		}
		// Every enable of the panel sends the next tip, so reopening the panel moves the tip
		// sequence forward.
		GameManager.Mail.SendMail(GameManager.TipManager.NextTip());
	}
	
	public void Play()
	{
		// Mode and control names are appended in that order, so hard mode with tilt logs
		// "GameOnHardTilt".
		string googleLogPath = "GameOn";

		// If no mode button is on, GameModeType keeps its previous value and the path has no mode
		// part; the control buttons behave the same way.
		if (_babyModeButton.Value)
		{
			GameManager.GameModeType = GameModeType.Baby;
			googleLogPath += "Baby";
		}
		else if (_normalModeButton.Value)
		{
			GameManager.GameModeType = GameModeType.Normal;
			googleLogPath += "Normal";
		}
		else if (_hardModeButton.Value)
		{
			GameManager.GameModeType = GameModeType.Hard;
			googleLogPath += "Hard";
		}
		
		if (_tiltModeButton.Value)
		{
			GameManager.ControlType = ControlType.Tilt;
			googleLogPath += "Tilt";
		}
		else if (_touchModeButton.Value)
		{
			GameManager.ControlType = ControlType.Touch;
			googleLogPath += "Touch";
		}

		// The first play with each control type replaces the chosen mode with Tutorial and the
		// whole log path. The flag is saved at once, so the tutorial runs once per control type
		// per stored preferences.
		switch (GameManager.ControlType)
		{
			case ControlType.Tilt:
				bool tutorialTiltPlayed = PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialTiltPlayed.ToString(), 0) == 1;
				if (!tutorialTiltPlayed)
				{
					GameManager.GameModeType = GameModeType.Tutorial;
					googleLogPath = "GameOnTutorialTilt";
					PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialTiltPlayed.ToString(), 1);
					PlayerPrefs.Save();
				}
				break;
			case ControlType.Touch:
				bool tutorialTouchPlayed = PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialTouchPlayed.ToString(), 0) == 1;
				if (!tutorialTouchPlayed)
				{
					GameManager.GameModeType = GameModeType.Tutorial;
					googleLogPath = "GameOnTutorialTouch";
					PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialTouchPlayed.ToString(), 1);
					PlayerPrefs.Save();
				}
				break;
		}
		
		// ResetGame is called only after the mode, control type and tutorial flags above have been
		// written.
		Google.analytics.logPageView(googleLogPath);
		GameManager.ResetGame();
	}

	public void SelectBabyMode()
	{
		// Only a locked mode is handled here; when it is unlocked, the radio selection stands as
		// the player made it.
		if (GameManager.ItemsManager.Items[ItemType.BabyMode].Points == 0)
		{
			_babyModeButton.Value = false;
			_normalModeButton.Value = true;
			string title = string.Format(Strings.Get(StringsKeys.GameModeLockedTitle), Strings.Get(StringsKeys.BabyModeName));
			// GoToBabyMode runs from the popup's yes button; the null no action means declining
			// only closes the popup.
			GameManager.PopupScript.Show(title, Strings.Get(StringsKeys.GameModeLockedContent), GoToBabyMode, null);
		}
	}

	private void GoToBabyMode()
	{
		// Records "ModeSelectPanel" under BackFromStore and flushes it before control passes to
		// the store.
		PlayerPrefs.SetString(PlayerPrefsKeys.BackFromStore.ToString(), "ModeSelectPanel");
		PlayerPrefs.Save();
		GameManager.StoreScript.GoToBabyMode();
	}
	
	public void SelectHardMode()
	{
		// Same flow as SelectBabyMode, applied to hard mode.
		if (GameManager.ItemsManager.Items[ItemType.HardMode].Points == 0)
		{
			_hardModeButton.Value = false;
			_normalModeButton.Value = true;
			string title = string.Format(Strings.Get(StringsKeys.GameModeLockedTitle), Strings.Get(StringsKeys.HardModeName));
			GameManager.PopupScript.Show(title, Strings.Get(StringsKeys.GameModeLockedContent), GoToHardMode, null);
		}
	}

	private void GoToHardMode()
	{
		PlayerPrefs.SetString(PlayerPrefsKeys.BackFromStore.ToString(), "ModeSelectPanel");
		PlayerPrefs.Save();
		GameManager.StoreScript.GoToHardMode();
	}

	public void SelectTouchMode()
	{

	}

	public void SelectTiltMode()
	{
		
	}
}
