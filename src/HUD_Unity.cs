/*
 * Runs the in-game heads-up display: Start finds the named child labels, sprites and buttons, then
 * each FixedUpdate polls GameManager for score, combo, lives and level and rewrites a label only
 * when its cached value has changed. Pausing is driven by the pause toggle button's state: the
 * Escape key and OnApplicationPause set that state first and then call PauseClick, which shows or
 * hides the pause menu, saves and restores Time.timeScale, silences audio and, when ads are
 * allowed, shows a rotating banner. Reset lays the widgets out from the screen size and clears the
 * caches so the next FixedUpdate redraws everything. Start must have run before Reset, PauseClick
 * or SetComboPostition, because they use the fields it assigns.
 */
using System;
using System.Collections.Generic;
using FrozenFramework;
using UnityEngine;
using Random = UnityEngine.Random;

public class HUD_Unity : MonoBehaviour
{
    private SpriteText _levelLabel;
    private SpriteText _scoreLabel;
    private SpriteText _comboLabel;
    private SpriteText _tutorialLabel;

    /// <summary>
    /// Number of FixedUpdate ticks the combo label keeps rising; SetComboPostition sets it to 12,
    /// and at 0 the label is parked off screen.
    /// </summary>
    private int _comboCount;

    /// <summary>
    /// Time scale saved when pausing and put back when unpausing.
    /// </summary>
    private float _tempTimeScale;

    private PackedSprite _pausePlank;
    private PackedSprite _pauseMenuPlank;
    private PackedSprite _pauseBlackBackground;
    private UIStateToggleBtn _pauseButton;
    private UIStateToggleBtn _soundButton;
    private UIButton _menuButton;

    /// <summary>
    /// Score currently shown, which climbs toward GameManager.Scores.Score a step per tick instead
    /// of jumping.
    /// </summary>
    private int _showScore;

    private IList<PackedSprite> _lives;
    /// <summary>
    /// Lives count last drawn; FixedUpdate compares it with GameManager.FrogLives to decide when to
    /// call RefreshLives.
    /// </summary>
    private int _frogLives;

    /// <summary>
    /// Static, so the banner rotation carries on across HUD instances and scene reloads.
    /// </summary>
    private static int _bannerIndex;

    /// <summary>
    /// The -1 values differ from any non-negative score, level or combo, so the first FixedUpdate
    /// after Start or Reset always writes the labels.
    /// </summary>
    private int _tempScore = -1;
    private int _tempLevel = -1;
    private int _tempCombo = -1;

    #region Banner
    private PackedSprite LeftBanner { get; set; }
    private PackedSprite LeftBadge { get; set; }
    
    private UIButton LeftBannerButton { get; set; }
    #endregion

    public UIStateToggleBtn PauseButton
    {
        get { return _pauseButton; }
    }

    /// <summary>
    /// Clamps x to 20 units inside either screen edge, then restarts the rising combo animation.
    /// Example: with ScreenWidth 480, x = -300 is below -220 and becomes -220, while x = 100 is
    /// kept.
    /// </summary>
    public void SetComboPostition(Vector3 position)
    {
        if (position.x < -GameManager.ScreenWidth / 2 + 20)
        {
            position = new Vector3(-GameManager.ScreenWidth / 2 + 20, position.y, position.z);
        }
        else if (position.x > GameManager.ScreenWidth / 2 - 20)
        {
            position = new Vector3(GameManager.ScreenWidth / 2 - 20, position.y, position.z);
        }

        // The position is taken relative to the camera and re-based on the HUD's own transform, so
        // the label lands at the same spot on screen wherever the camera is.
        _comboLabel.transform.position = position - Camera.mainCamera.transform.position +
                                         transform.position;

        _comboCount = 12;
    }

    private void Start()
    {
        // Each lookup needs a child with exactly this name; if the child is missing, GetComponent
        // is called on null and Start throws.
        _levelLabel = transform.FindChild("LevelLabel").GetComponent<SpriteText>();
        _scoreLabel = transform.FindChild("ScoreLabel").GetComponent<SpriteText>();
        _comboLabel = transform.FindChild("ComboLabel").GetComponent<SpriteText>();
        _pauseButton = transform.FindChild("PauseButton").GetComponent<UIStateToggleBtn>();
        _pausePlank = transform.FindChild("PausePlank").GetComponent<PackedSprite>();

        _tutorialLabel = transform.FindChild("TutorialLabel").GetComponent<SpriteText>();

        _pausePlank = transform.FindChild("PausePlank").GetComponent<PackedSprite>();
        _pauseMenuPlank = transform.FindChild("PauseMenuPlank").GetComponent<PackedSprite>();
        _pauseBlackBackground = transform.FindChild("PauseBlackBackground").GetComponent<PackedSprite>();

        _menuButton = _pauseMenuPlank.transform.FindChild("MenuButton").GetComponent<UIButton>();
        _soundButton = _pauseMenuPlank.transform.FindChild("SoundButton").GetComponent<UIStateToggleBtn>();

        // The pause UI starts hidden; PauseClick is the only code here that shows it.
        _pauseMenuPlank.gameObject.SetActiveRecursively(false);
        _pausePlank.gameObject.active = false;
        _pauseBlackBackground.gameObject.active = false;

        _lives = new List<PackedSprite>();
        // Finds the seven slots Life01 to Life07. Reset and RefreshLives index up to
        // Constants.MaxLivesToHave, which must not be more than 7.
        for (int i = 1; i <= 7; i++)
        {
            _lives.Add(transform.FindChild("Life0" + i).GetComponent<PackedSprite>());
        }

        #region Banner
        LeftBanner = transform.FindChild("LeftBanner").GetComponent<PackedSprite>();
        LeftBadge = LeftBanner.transform.FindChild("LeftBadge").GetComponent<PackedSprite>();
        LeftBannerButton = LeftBanner.transform.FindChild("LeftBannerButton").GetComponent<UIButton>();

        // Centres the banner at half its width from the left edge, so its left side touches the
        // screen edge.
        LeftBanner.transform.localPosition = new Vector3(-GameManager.ScreenWidth / 2 + LeftBanner.width / 2, 0, 0);
        LeftBanner.Hide(true);
        LeftBadge.Hide(true);
        LeftBannerButton.gameObject.active = false;
        #endregion
    }

    private void Update()
    {
        // Outside Baby mode, Escape flips the toggle before calling PauseClick, because PauseClick
        // decides what to do from the state it finds. Baby mode has no pause and shows a message
        // instead.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameManager.GameModeType != GameModeType.Baby)
            {
                if (_pauseButton.StateName == "UnPaused")
                {
                    _pauseButton.SetToggleState("Paused");
                    PauseClick();
                }
                else
                {
                    _pauseButton.SetToggleState("UnPaused");
                    PauseClick();
                }
            }
            else
            {
                GameManager.Mail.SendMail("Press HOME to quit.");
            }
        }
    }

    private void FixedUpdate()
    {
        // The combo float runs only while time is running, so it freezes during pause, where the
        // time scale is 0.
        if (Time.timeScale > 0)
        {
            if (_comboCount > 0)
            {
                _comboCount--;
                // Rises 20 units per second of scaled time during its 12 ticks.
                _comboLabel.transform.Translate(Vector3.up*Time.deltaTime*20);
            }
            else if (_comboCount == 0)
            {
                // Moving the label to x = -ScreenWidth puts it a full screen width left of centre,
                // well outside the view.
                _comboLabel.transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
            }
        }

        if (_showScore < GameManager.Scores.Score)
        {
            // Each step covers a tenth of the remaining gap, and at least 1. Example: from 0
            // toward 1000 it goes +100, then +90, and so on, then +1 per tick near the end. The
            // step never exceeds the gap, so it never overshoots. A lower score is not shown until
            // Reset.
            _showScore += Math.Max(1, (GameManager.Scores.Score - _showScore) / 10);
        }
        if (GameManager.GameModeType == GameModeType.Tutorial)
        {
            // Tutorial mode rewrites this every tick and skips the score cache.
            _scoreLabel.Text = "Tutorial";
        }
        else if (_tempScore != _showScore)
        {
            _tempScore = _showScore;
            _scoreLabel.Text = "Score: " + _tempScore;
        }

        if (_frogLives != GameManager.FrogLives)
        {
            RefreshLives();
        }

        if (GameManager.GameModeType == GameModeType.Tutorial)
        {
            // With English, the tutorial text goes in the level label. With any other language or
            // none set, it goes in the separate tutorial label. Either way it is rewritten every
            // tick.
            if (Strings.MyLanguage != null && Strings.MyLanguage.Value == SystemLanguage.English)
            {
                _levelLabel.Text = GameManager.Tutorial.Desc;
                _tutorialLabel.Text = string.Empty;
            }
            else
            {
                _levelLabel.Text = string.Empty;
                _tutorialLabel.Text = GameManager.Tutorial.Desc;
            }            
        }
        else if (_tempLevel != GameManager.LevelManager.CurrentLevel)
        {
            _tempLevel = GameManager.LevelManager.CurrentLevel;
            _levelLabel.Text = "Level: " + _tempLevel;
        }

        if (_tempCombo != GameManager.Scores.Combo)
        {
            _tempCombo = GameManager.Scores.Combo;
            // From 10 upward an exclamation mark is added, so 12 shows as "12!" and 9 as "9".
            _comboLabel.Text = _tempCombo + (_tempCombo >= 10 ? "!" : string.Empty);
        }
    }

    public void Reset()
    {
        // Puts the pause button at the top-right corner relative to the HUD centre; the labels
        // below sit 4 units inside the left edge.
        _pauseButton.transform.position = new Vector3(transform.position.x + GameManager.ScreenWidth / 2,
                                                    transform.position.y + GameManager.ScreenHeight / 2,
                                                    _pauseButton.transform.position.z);
        _scoreLabel.transform.position = new Vector3(transform.position.x - GameManager.ScreenWidth / 2 + 4,
                                                     _scoreLabel.transform.position.y,
                                                     _scoreLabel.transform.position.z);
        _levelLabel.transform.position = new Vector3(transform.position.x - GameManager.ScreenWidth / 2 + 4,
                                                     _levelLabel.transform.position.y,
                                                     _levelLabel.transform.position.z);
        _tutorialLabel.transform.position = new Vector3(transform.position.x - GameManager.ScreenWidth / 2 + 4,
                                                     _tutorialLabel.transform.position.y,
                                                     _tutorialLabel.transform.position.z);

        // Lives are laid out right to left. The first slot goes left of the pause button by 0.8 of
        // its width plus 14. Each next slot goes left of the previous one by 1.1 times that slot's
        // width.
        _lives[0].transform.position = new Vector3(_pauseButton.transform.position.x - _pauseButton.width * 0.8f - 14,
                                                     _lives[0].transform.position.y,
                                                     _lives[0].transform.position.z);


        for (int i = 1; i < Constants.MaxLivesToHave; i++)
        {
            _lives[i].transform.position = new Vector3(
                _lives[i - 1].transform.position.x - _lives[i - 1].width * 1.1f,
                _lives[i].transform.position.y, _lives[i].transform.position.z);
        }
        RefreshLives();

        _tutorialLabel.Text = string.Empty;

        // Clearing the shown score and the caches makes the counter restart from 0 and forces
        // every label to be rewritten on the next tick.
        _showScore = 0;
        _tempScore = -1;
        _tempLevel = -1;
        _tempCombo = -1;
    }

    /// <summary>
    /// Baby mode hides every slot. Otherwise slots below FrogLives play "On", slots from there up
    /// to MaxLives play "Off" as empty lives, and the rest are hidden. Example: 2 lives, MaxLives
    /// 3, MaxLivesToHave 7 gives slots 0 and 1 on, slot 2 off, and 3 to 6 hidden.
    /// </summary>
    private void RefreshLives()
    {
        _frogLives = GameManager.FrogLives;

        for (int i = 0; i < Constants.MaxLivesToHave; i++)
        {
            if (GameManager.GameModeType == GameModeType.Baby)
            {
                _lives[i].gameObject.active = false;
            }
            else if (i < GameManager.FrogLives)
            {
                _lives[i].gameObject.active = true;
                _lives[i].PlayAnim("On");
            }
            else if (i < Constants.MaxLives)
            {
                _lives[i].gameObject.active = true;
                _lives[i].PlayAnim("Off");
            }
            else
            {
                _lives[i].gameObject.active = false;
            }
        }
    }

    public void PauseClick()
    {
        // A stored value of 1 means muted; a missing key counts as not muted.
        var mute =
            PlayerPrefs.GetInt(PlayerPrefsKeys.IsMute.ToString(), 0) ==
            1;
        // Acts on the toggle's current state, so callers must set that state first.
        if (_pauseButton.StateName == "Paused")
        {
            // Lets the screen sleep after 15 seconds while paused; -1 on unpause keeps it awake
            // again.
            Screen.sleepTimeout = 15;
            _pauseMenuPlank.gameObject.SetActiveRecursively(true);
            _pausePlank.gameObject.active = true;
            _pauseBlackBackground.gameObject.active = true;
            // The time scale is saved before it is zeroed so that unpausing can restore it.
            _tempTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;
            // All audio is silenced while paused whatever the mute setting; the sound toggle only
            // shows the saved preference.
            AudioListener.volume = 0;

            if (!mute)
            {
                _soundButton.SetToggleState("SoundOn");
            }
            else
            {
                _soundButton.SetToggleState("SoundOff");
            }

            #region Banner
            if (Constants.CanShowAds)
            {
                LeftBanner.Hide(false);
                LeftBadge.Hide(false);
                LeftBannerButton.gameObject.active = true;
                _scoreLabel.Hide(true);
                _levelLabel.Hide(true);

                // Plays the current banner animation and advances the index modulo the animation
                // count. Example: with 3 animations, successive pauses play 0, 1, 2, 0.
                LeftBanner.PlayAnim(_bannerIndex);
                _bannerIndex = (_bannerIndex + 1)%LeftBanner.animations.Length;
                // Portuguese gets its own badge animation; every other language uses the default
                // one.
                switch (Strings.MyLanguage.Value)
                {
                    case SystemLanguage.Portuguese:
                        LeftBadge.PlayAnim("google_br");
                        break;
                    default:
                        LeftBadge.PlayAnim("google_en");
                        break;
                }
            }
            else
            {
                LeftBadge.gameObject.active = false;
                LeftBanner.gameObject.active = false;
                LeftBannerButton.gameObject.active = false;
            }
            #endregion
            
        }
        else if (_pauseButton.StateName == "UnPaused")
        {
            // -1 is the platform's never-sleep value, which restores the in-game setting.
            Screen.sleepTimeout = -1;
            _pauseMenuPlank.gameObject.SetActiveRecursively(false);
            _pausePlank.gameObject.active = false;
            _pauseBlackBackground.gameObject.active = false;
            Time.timeScale = _tempTimeScale;
            // Sound comes back only if the player has not muted it, including a change made from
            // the pause menu.
            AudioListener.volume = mute ? 0 : 1;

            // The banner is hidden here whether or not ads were enabled, and the score and level
            // labels come back.
            LeftBanner.Hide(true);
            LeftBadge.Hide(true);
            LeftBannerButton.gameObject.active = false;
            _scoreLabel.Hide(false);
            _levelLabel.Hide(false);
        }
    }

    public void BackToMenuClick()
    {
        // Unpauses through PauseClick, then forces time scale to 1 instead of the saved value.
        _pauseButton.SetToggleState("UnPaused");
        PauseClick();

        Time.timeScale = 1.0f;
        GameManager.BackToMenu();
    }

    public void SoundClick()
    {
        // Runs after the toggle has changed state and stores the new choice (0 for sound on). It
        // does not touch the volume, which stays at 0 while paused; PauseClick applies the choice
        // on unpause.
        if (_soundButton.StateName == "SoundOn")
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.IsMute.ToString(), 0);
            PlayerPrefs.Save();

        }
        else if (_soundButton.StateName == "SoundOff")
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.IsMute.ToString(), 1);
            PlayerPrefs.Save();
        }
    }

    public void OnApplicationPause(bool pause)
    {
        // In Baby mode, leaving the app ends the run. The score is submitted to the leaderboard
        // for the current control type, the stored high score for that type is raised if beaten,
        // and a game-over analytics event is logged. Then the game returns to the menu.
        if (GameManager.GameModeType == GameModeType.Baby)
        {
            var highScoreKey = string.Empty;
            var leaderboardId = 0;
            switch (GameManager.ControlType)
            {
                case ControlType.Tilt:
                    leaderboardId = 1126347;
                    highScoreKey = PlayerPrefsKeys.HighScoreBabyTilt.ToString();
                    break;
                case ControlType.Touch:
                    leaderboardId = 1126357;
                    highScoreKey = PlayerPrefsKeys.HighScoreBabyTouch.ToString();
                    break;
            }
            // A control type outside the two cases leaves the id at 0, and no score is submitted.
            if (leaderboardId != 0)
            {
                GameManager.OpenFeintWrapper.SubmitScore(leaderboardId, GameManager.Scores.Score);
            }
            int oldHighScore = PlayerPrefs.GetInt(highScoreKey, 0);
            if (GameManager.Scores.Score > oldHighScore)
            {
                PlayerPrefs.SetInt(highScoreKey, GameManager.Scores.Score);
            }
            PlayerPrefs.Save();
            // The score is reported in hundreds by integer division, so 1234 is logged as 12.
            Google.analytics.logEvent("GameOver", "Score", GameManager.GameModeType.ToString() + GameManager.ControlType, (GameManager.Scores.Score/100).ToString(), GameManager.Scores.Score/100);

            GameManager.BackToMenu();
        }
        else
        {
            // The null check covers a call that arrives before Start has assigned the button. Only
            // a running game is paused; a game already paused is left alone.
            if (_pauseButton != null)
            {
                if (_pauseButton.StateName == "UnPaused")
                {
                    _pauseButton.SetToggleState("Paused");
                    PauseClick();
                }
            }
        }
    }

    private void BannerClick()
    {
        // Clicks count only while the banner is active. The current animation's name is logged,
        // and its index chooses the link to open.
        if (LeftBanner.gameObject.active)
        {
            Google.analytics.logEvent("Pause", "Ads", "LeftBanner", LeftBanner.GetCurAnim().name, 1);
            BannerClick(LeftBanner.GetCurAnim().index);
        }
    }

    private void BannerClick(int index)
    {
        // Each known animation index opens its own link; any other index falls back to a default
        // page.
        switch (index)
        {
            case 0:
                Application.OpenURL("market://details?id=com.example.robotdir");
                break;
            case 1:
                Application.OpenURL("market://details?id=com.example.soccerfreekicks");
                break;
            default:
                Application.OpenURL("http://www.studio.example");
                break;
        }
    }
}
