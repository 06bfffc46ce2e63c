/*
 * Controls the title panel. It starts the menu music on the first Update, restores the saved mute
 * state to the sound toggle and AudioListener after each enable, and on Escape offers a quit popup
 * that states the daily-play coin reward. Its click handlers open OpenFeint screens, save
 * TitlePanel as the store's return panel, toggle sound and open an Android market search, logging
 * page views to analytics. Start destroys the two store-link buttons in the scene.
 */
using UnityEngine;
using System;

public class TitleScript : MonoBehaviour
{

    private UIPanelManager _panelManager;
    private UIStateToggleBtn _soundButton;
    private bool _firstUpdate = true;
    /// <summary>
    /// Defers the mute restore from OnEnable to Update, because Unity calls OnEnable before Start
    /// has found _soundButton.
    /// </summary>
    private bool _doEnableUpdate = false;

	void Start()
	{
        _panelManager = GameObject.Find("PanelManager").GetComponent<UIPanelManager>();
        _soundButton = _panelManager.transform.FindChild("TitlePanel").FindChild("SoundButton").GetComponent<UIStateToggleBtn>();
        Destroy(GameObject.Find("GoToAppStoreButton").gameObject);
        Destroy(GameObject.Find("GoToGooglePlayButton").gameObject);
	}

	void Update()
	{
        // Runs once for this component; later enables do not start the menu music from here.
        if (_firstUpdate)
        {
            GameManager.BackgroundMusic.PlayMenu();
            _firstUpdate = false;
        }
		
        if(_doEnableUpdate)
        {
            _doEnableUpdate = false;

            // IsMute holds 1 for muted and 0 otherwise; with no saved value the default 0 means
            // sound on.
            bool mute = PlayerPrefs.GetInt(PlayerPrefsKeys.IsMute.ToString(), 0) == 1;
            if(!mute)
            {
                _soundButton.SetToggleState("SoundOn");
            } 
            else 
            {
                _soundButton.SetToggleState("SoundOff");
            }
            AudioListener.volume = mute ? 0 : 1;
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts only while the title panel is current and GameManager.CanBack allows it.
            if(_panelManager.CurrentPanel.name == "TitlePanel")
            {
                if(GameManager.CanBack)
                {
                    // Quitting is split between two callbacks handed to the popup: callYes only
                    // sets QuitWhenClose, and callOnHide quits the application when that flag is
                    // set.
                    Action callYes = () =>
                    {
                        GameManager.QuitWhenClose = true;
                    };
                    Action callOnHide = () =>
                    {
                        if (GameManager.QuitWhenClose)
                        {
                            Application.Quit();
                        }
                    };

                    var days = PlayerPrefs.GetInt(PlayerPrefsKeys.ConsecutiveDays.ToString(), 0);
                    // The reward shown is 50 coins plus 5 per consecutive day; 3 days gives 65.
                    var coins = 50 + (days * 5);

                    var content = String.Format(Strings.Get(StringsKeys.PlayTomorrowContent), coins);
                    GameManager.PopupScript.Show(Strings.Get(StringsKeys.PlayTomorrowTitle), content, callYes, null, callOnHide);
                }
            }
        }
	}

    public void OnEnable()
    {
        _doEnableUpdate = true;
    }

    public void OpenDashboards()
    {
        GameManager.OpenFeintWrapper.LaunchDashboard();
    }

    public void OpenAchievements()
    {
        GameManager.OpenFeintWrapper.LaunchAchievements();

        Google.analytics.logPageView("Achievements");
    }

    public void OpenLeaderboards()
    {
        GameManager.OpenFeintWrapper.LaunchLeaderboards();

        Google.analytics.logPageView("Leaderboards");
    }

    public void GoToStore()
    {
        // StoreScript.Back reads this key to return to the title panel.
        PlayerPrefs.SetString(PlayerPrefsKeys.BackFromStore.ToString(), "TitlePanel");
        PlayerPrefs.Save();
        Google.analytics.logPageView("StoreFromTitle");
    }

    public void SoundClick()
    {
        bool mute = false;
        // Reads the toggle's state after the click: SoundOn saves 0 and unmutes, SoundOff saves 1
        // and mutes; any other state name saves nothing and sets the volume to 1.
        if(_soundButton.StateName == "SoundOn")
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.IsMute.ToString(), 0);
            PlayerPrefs.Save();
            mute = false;
        }
        else if(_soundButton.StateName == "SoundOff")
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.IsMute.ToString(), 1);
            PlayerPrefs.Save();
            mute = true;
        }
        AudioListener.volume = mute ? 0 : 1;
    }

    public void MoreClick()
    {
        // Opens an Android market search for the publisher's games, then logs the page view.
        Application.OpenURL("market://search?q=pub:\"Sample Games Publisher\"");

        Google.analytics.logPageView("MoreGames");
    }

    public void GoToAppStore()
    {
    }

    public void GoToGooglePlay()
    {
    }
}
