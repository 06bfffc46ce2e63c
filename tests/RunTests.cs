/*
 * Runs whole game sessions through the Play driver and checks frog physics, scoring, lives,
 * levels, HUD, pause, sound and the time warp. Most tests seed PlayerPrefs and tap a mode button
 * through Begin or BeginBaby, step the game with Frame or longer waits, and then read state from
 * GameManager and the text dump in Play.Screen. FrogGoing clears the sky so that an enemy placed
 * by BirdAtFrog or Play.Rise is the only thing the frog can meet in the next frame. Some tests
 * call Scores, LevelManager or TimeWarp directly to test their arithmetic without waiting for
 * gameplay.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// One step of game time; loops below advance the game in these steps and check state after
	/// each.
	/// </summary>
	const string Frame = "wait 0.034";

	/// <summary>
	/// Seeds are appended to Play.Quiet and passed in key, value pairs, as every caller does; the
	/// mode name is the button Play.Run taps.
	/// </summary>
	static void Begin(string mode = "NormalModeButton", params object[] seeds)
	{
		Play.Start(Play.Quiet.Concat(seeds).ToArray());
		Play.Run(mode);
	}

	/// <summary>
	/// Adds ownership of Baby mode to the seeds, so the Baby button is unlocked, and starts a Baby
	/// run, where hits cost no lives.
	/// </summary>
	static void BeginBaby(params object[] seeds)
	{
		Begin("BabyModeButton", seeds.Concat(new object[] { Constants.VirtualItemId(ItemType.BabyMode), 1 }).ToArray());
	}

	static Vector3 FrogAt => GameManager.Frog.transform.position;

	static int Live(ReusableObjectType type) => GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(type);

	/// <summary>Runs frames, keeping the sky clear, until the frog in the given state is high, going the given way, its tongue idle.</summary>
	static void FrogGoing(bool up, FrogStateType state = FrogStateType.Normal)
	{
		int frames = 0;
		do
		{
			GameManager.ReusableObjectsFactory.DeactivateAll();
			Play.Do(Frame);
		}
		while (++frames < 300 && (FrogAt.y < 60 || GameManager.Frog._ySpeed > 0 != up || GameManager.Frog.State != state || GameManager.FrogTongue.IsUsingTongue));
	}

	/// <summary>
	/// A positive dy puts the bird above the frog, where a rising frog hits it from below. A
	/// negative dy puts it below, where a falling frog lands on it.
	/// </summary>
	static Bird_Unity BirdAtFrog(float dy)
	{
		var bird = Play.Rise<Bird_Unity>(ReusableObjectType.Bird);
		bird.transform.position = FrogAt + new Vector3(0, dy, 0);
		return bird;
	}

	/// <summary>
	/// The first play of a control type switches the run to Tutorial mode and sets only that
	/// control's played flag.
	/// </summary>
	[Theory]
	[InlineData("TouchModeButton", PlayerPrefsKeys.TutorialTouchPlayed, PlayerPrefsKeys.TutorialTiltPlayed)]
	[InlineData("TiltModeButton", PlayerPrefsKeys.TutorialTiltPlayed, PlayerPrefsKeys.TutorialTouchPlayed)]
	public void FirstPlayOfAControlTypeRunsTheTutorial(string control, PlayerPrefsKeys played, PlayerPrefsKeys other)
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 0.5", "tap PlayButton", "tap " + control, "tap StartButton", "wait 0.5");
		Assert.Equal(GameModeType.Tutorial, GameManager.GameModeType);
		Assert.Equal(1, PlayerPrefs.GetInt(played.ToString(), 0));
		Assert.Equal(0, PlayerPrefs.GetInt(other.ToString(), 0));
		Assert.Contains("label ScoreLabel: Tutorial", Play.Screen);
	}

	[Fact]
	public void HardRunStartsAtLevel10WithMoreBirds()
	{
		// Hard mode must be owned before its button starts a run.
		Begin("HardModeButton", Constants.VirtualItemId(ItemType.HardMode), 1);
		Play.Do("wait 0.2");
		Assert.Equal(GameModeType.Hard, GameManager.GameModeType);
		Assert.Contains("label LevelLabel: Level: 10", Play.Screen);
		// After 0.2 s at least two birds are live.
		Assert.True(Live(ReusableObjectType.Bird) >= 2);
	}

	[Fact]
	public void BabyRunLosesNoLivesHasNoPauseButtonAndNoAlligators()
	{
		BeginBaby();
		string screen = Play.Screen;
		Assert.DoesNotContain("PauseButton", screen);
		// Baby runs show no pause button and no life sprites.
		Assert.DoesNotContain("Life01", screen);
		FrogGoing(true);
		// A hit from below sets LostLife, but the life count stays at 1.
		BirdAtFrog(15);
		Play.Do(Frame);
		Assert.Equal(FrogStateType.LostLife, GameManager.Frog.State);
		Assert.Equal(1, GameManager.FrogLives);
		// At one level per 10 s, 125 s from level 1 gives some slack over level 12; no alligator
		// may be in the scene once that time has passed.
		Play.Do("wait 125");
		Assert.True(GameManager.LevelManager.CurrentLevel >= 12);
		Assert.DoesNotContain(Engine.SceneObjects, o => o.GetComponent<Alligator_Unity>() != null);
	}

	[Theory]
	[InlineData("TouchModeButton", "touch 240 40", "move 340 40", "release")]
	[InlineData("TiltModeButton", "tilt 0 -0.5", "wait 0.5", "tilt 0 0")]
	public void PlayerSteersTheLilyPad(string control, params string[] commands)
	{
		Play.Start(Play.Quiet);
		Play.Run(control: control);
		Play.Do(commands);
		// Dragging 100 pixels, or tilting for 0.5 s, must move the pad more than 90 to the right
		// while it stays low.
		Assert.True(GameManager.Lilypad.transform.position.x > 90);
		Assert.True(GameManager.Lilypad.transform.position.y < 20);
	}

	[Fact]
	public void FrogBouncesAndALevelComesEvery10Seconds()
	{
		BeginBaby();
		float low = 1000, high = 0;
		// 90 frames of 0.034 s cover about 3 s, enough for at least one full bounce between below
		// 40 and above 90.
		for (int i = 0; i < 90; i++)
		{
			Play.Do(Frame);
			low = Mathf.Min(low, FrogAt.y);
			high = Mathf.Max(high, FrogAt.y);
		}
		Assert.True(low < 40 && high > 90);
		// -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on during a run.
		Assert.Equal(-1, Screen.sleepTimeout);
		// Stops just short of the 10 s mark with the tongue idle, then clears the sky so that no
		// kill changes the score while the level changes.
		while (GameManager.LevelManager.GameTime < 9f || GameManager.FrogTongue.IsUsingTongue)
		{
			Play.Do(Frame);
		}
		GameManager.ReusableObjectsFactory.DeactivateAll();
		int score = GameManager.Scores.Score;
		Play.Do("wait 1.4");
		Assert.Equal(2, GameManager.LevelManager.CurrentLevel);
		// Reaching level 2 pays exactly 25.
		Assert.Equal(score + 25, GameManager.Scores.Score);
	}

	[Fact]
	public void LandingKillsBirdsAndHawks()
	{
		BeginBaby();
		FrogGoing(false);
		// Landing on a bird pays combo + 1; with combo 2, for example, the score rises by 3 and
		// the combo becomes 3.
		int score = GameManager.Scores.Score, combo = GameManager.Scores.Combo;
		Bird_Unity bird = BirdAtFrog(-15);
		Play.Do(Frame);
		Assert.Equal(EnemyStateType.Dead, bird.State);
		Assert.True(Live(ReusableObjectType.JaburuFeather) >= 2);
		Assert.Equal(combo + 1, GameManager.Scores.Combo);
		Assert.Equal(score + combo + 1, GameManager.Scores.Score);
		FrogGoing(false);
		score = GameManager.Scores.Score;
		// The hawk is put under the frog, and after one frame the frog is moved to 5 above
		// wherever the hawk went, so the next frame is a landing on it.
		var hawk = Play.Rise<Eagle_Unity>(ReusableObjectType.Eagle);
		hawk.transform.position = new Vector3(FrogAt.x, 0, 0);
		Play.Do(Frame);
		GameManager.Frog.AddY(hawk.transform.position.y + 5 - FrogAt.y);
		Play.Do(Frame);
		Assert.NotEqual(EnemyStateType.Live, hawk.State);
		// A killed hawk drops exactly five feathers and pays at least 10.
		Assert.Equal(5, Live(ReusableObjectType.GaviaoFeather));
		Assert.True(GameManager.Scores.Score >= score + 10);
		while (hawk.State != EnemyStateType.Splash)
		{
			Play.Do(Frame);
		}
		score = GameManager.Scores.Score;
		// Touching a splashed hawk costs nothing and scores nothing, and the hawk is gone 4 s
		// later.
		hawk.transform.position = FrogAt;
		Play.Do(Frame);
		Assert.Equal((score, FrogStateType.Normal), (GameManager.Scores.Score, GameManager.Frog.State));
		Play.Do("wait 4");
		Assert.False(hawk.IsActive);
	}

	[Fact]
	public void HitsFromBelowCostLivesUntilTheFrogFallsAndTheGameIsOver()
	{
		// OneMoreLive 2 starts the run with two lives; each hit from below removes one.
		Begin("NormalModeButton", Constants.VirtualItemId(ItemType.OneMoreLive), 2);
		Assert.Equal(2, GameManager.FrogLives);
		FrogGoing(true);
		BirdAtFrog(15);
		Play.Do(Frame);
		Assert.Equal(1, GameManager.FrogLives);
		Assert.Equal(FrogStateType.LostLife, GameManager.Frog.State);
		FrogGoing(true);
		BirdAtFrog(15);
		Play.Do(Frame);
		Assert.Equal(0, GameManager.FrogLives);
		// The last life puts the frog in GameOver, and the panel follows within 4 s.
		Assert.Equal(FrogStateType.GameOver, GameManager.Frog.State);
		Play.Do("wait 4");
		Assert.Contains("panel: GameOverPanel", Play.Screen);
		Assert.False(GameManager.IsInGame);
	}

	[Fact]
	public void TongueCatchesAndEatsABugInReach()
	{
		BeginBaby();
		Bug_Unity bug = null;
		// Spawns bugs until one appears at height 100 or lower, so the tongue can reach it;
		// rejected bugs are deactivated.
		for (int i = 0; i < 200 && (bug == null || bug.transform.position.y > 100); i++)
		{
			bug?.Deactivate();
			bug = Play.Rise<Bug_Unity>(ReusableObjectType.Bug);
		}
		// The drag starts at x 240 and is kept at 240 plus the bug's x until the bug is eaten or
		// 600 moves have passed.
		Play.Do("touch 240 40");
		for (int i = 0; i < 600 && !bug.WasEat; i++)
		{
			Play.Do("move " + (240 + bug.transform.position.x) + " 40");
		}
		Assert.True(bug.WasEat);
		Assert.True(GameManager.BugsCaught >= 1);
		Assert.True(GameManager.Scores.Score >= 20);
	}

	[Fact]
	public void HourglassSlowsTimeAndPays()
	{
		Begin();
		Play.Do("wait 0.3");
		int score = GameManager.Scores.Score, coins = Play.Coins;
		// Collecting an hourglass starts Freezing and pays 3 points and 5 coins.
		Play.Rise<Hourglass_Unity>(ReusableObjectType.Hourglass).transform.position = FrogAt;
		Play.Do(Frame);
		Assert.Equal(TimeWarpStateType.Freezing, GameManager.TimeWarp.State);
		Assert.Equal(score + 3, GameManager.Scores.Score);
		Assert.Equal(coins + 5, Play.Coins);
		Play.Do("wait 1.1");
		Assert.Equal(TimeWarpStateType.Frozen, GameManager.TimeWarp.State);
		var hourglasses = new HourglassSpawn(GameManager.LevelManager);
		// No new hourglass can spawn while time is frozen.
		Assert.Equal(0, hourglasses.CalculateSpawnProbability());
		var bird = Play.Rise<Bird_Unity>(ReusableObjectType.Bird);
		float x = bird.transform.position.x;
		Play.Do(Frame);
		// Under the freeze a new bird moves only 0.1 to 0.5 in one frame.
		Assert.InRange(Mathf.Abs(bird.transform.position.x - x), 0.1f, 0.5f);
		Play.Do("wait 2");
		Assert.Equal(TimeWarpStateType.Normal, GameManager.TimeWarp.State);
		// After the warp ends and the sky is cleared, hourglasses can spawn again.
		GameManager.ReusableObjectsFactory.DeactivateAll();
		Assert.True(hourglasses.CalculateSpawnProbability() > 0);
		// The coin notice appears after real time, not game time, hence the sleep.
		Thread.Sleep(2200);
		Assert.True(Play.Shows("You won 5 coins"));
	}

	[Fact]
	public void HudShowsTheRunAndPausesWithItsMenu()
	{
		Begin();
		Play.Do("wait 0.2");
		string screen = Play.Screen;
		Assert.Contains("label ScoreLabel: Score: 0", screen);
		Assert.Contains("label LevelLabel: Level: 1", screen);
		Assert.Contains("sprite Life01 [On]", screen);
		Transform combo = GameObject.Find("ComboLabel").transform;
		FrogGoing(false);
		// Waits for the landing, when the falling speed stops being negative, so the combo label
		// appears with 0.
		while (GameManager.Frog._ySpeed < 0)
		{
			Play.Do(Frame);
		}
		Assert.Contains("label ComboLabel: 0", Play.Screen);
		float y = combo.position.y;
		Play.Do(Frame);
		// The label first rises and within 0.4 s sits at -ScreenWidth, off the left edge.
		Assert.True(combo.position.y > y);
		Play.Do("wait 0.4");
		Assert.Equal(-GameManager.ScreenWidth, combo.position.x);

		// Pausing freezes game time, silences audio, swaps the HUD for the pause menu and shows
		// the banner.
		Play.Do("tap PauseButton");
		float gameTime = GameManager.LevelManager.GameTime;
		Play.Do("wait 1");
		Assert.Equal(gameTime, GameManager.LevelManager.GameTime);
		Assert.Equal(0, AudioListener.volume);
		screen = Play.Screen;
		Assert.Contains("button LeftBannerButton", screen);
		Assert.DoesNotContain("label ScoreLabel", screen);
		// The banner opens a URL and the sound button stores the mute flag.
		Play.Do("tap LeftBannerButton", "tap SoundButton");
		Assert.Contains("OpenURL: ", Play.Log);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.IsMute.ToString(), 0));
		// Unpausing resumes game time, but volume stays 0 because mute is still set.
		Play.Do("tap PauseButton", "wait 0.5");
		Assert.True(GameManager.LevelManager.GameTime > gameTime);
		Assert.Equal(0, AudioListener.volume);
		// The back key pauses again, setting timeScale to 0.
		Play.Do("back");
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap MenuButton", "wait 1");
		screen = Play.Screen;
		Assert.Contains("panel: TitlePanel", screen);
		Assert.Contains("music: menu", screen);
		Assert.False(GameManager.IsInGame);
		// A new run restores the HUD labels and no banner remains.
		Play.Run();
		screen = Play.Screen;
		Assert.Contains("label ScoreLabel", screen);
		Assert.Contains("label LevelLabel", screen);
		Assert.DoesNotContain("LeftBanner", screen);
	}

	[Fact]
	public void AppPausePausesANormalRunWithoutBannerWhenAdsAreOff()
	{
		// With HasNoAds set, an app pause still pauses the run but shows no banner.
		Begin("NormalModeButton", PlayerPrefsKeys.HasNoAds, 1);
		Play.Do("wait 0.5", "pause", "resume");
		string screen = Play.Screen;
		Assert.Contains("toggle PauseButton [Paused]", screen);
		Assert.DoesNotContain("LeftBannerButton", screen);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void AppPauseEndsABabyRunAndKeepsItsHighScore()
	{
		BeginBaby(PlayerPrefsKeys.HighScoreBabyTouch, 1);
		// In a Baby run the back key only shows the quit hint and the run continues.
		Play.Do("wait 10.5", "back");
		Assert.True(Play.Shows("Press HOME to quit."));
		Assert.True(GameManager.IsInGame);
		int score = GameManager.Scores.Score;
		// An app pause then ends the run and stores its score both locally and on leaderboard
		// 1126357.
		Play.Do("pause", "wait 1");
		Assert.Contains("panel: TitlePanel", Play.Screen);
		Assert.Equal(score, PlayerPrefs.GetInt(PlayerPrefsKeys.HighScoreBabyTouch.ToString(), 0));
		Assert.Equal(score, GameManager.OpenFeintWrapper.GetHighScoresFromLeaderBoardId(1126357));
	}

	[Fact]
	public void SoundFollowsMenusRunsAndTheTimeWarp()
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 0.5");
		Assert.Contains("music: menu", Play.Screen);
		Play.Run();
		Assert.Contains("music: gameplay", Play.Screen);
		Assert.Contains("music: swamp", Play.Screen);
		AudioSource jump = GameObject.Find("FX_Jump").GetComponent<AudioSource>();
		string last = null;
		// Over 30 plays the jump sound never picks the same clip twice in a row.
		for (int i = 0; i < 30; i++)
		{
			GameManager.FX_Jump.PlayFX();
			Assert.NotEqual(last, jump.clip.name);
			last = jump.clip.name;
		}
		AudioSource combo = GameObject.Find("FX_Combo").GetComponent<AudioSource>();
		GameManager.Scores.ResetCombo();
		// The combo sound steps through combo1 to combo3 and returns to combo1 after ResetCombo.
		foreach (string clip in new[] { "combo1", "combo2", "combo3" })
		{
			GameManager.FX_Combo.PlayFX();
			Assert.Equal(clip, combo.clip.name);
		}
		GameManager.Scores.ResetCombo();
		GameManager.FX_Combo.PlayFX();
		Assert.Equal("combo1", combo.clip.name);
		Assert.Equal(1, jump.pitch);
		GameManager.TimeWarp.Freeze();
		GameManager.TimeWarp.Update(1.1f);
		GameManager.FX_Jump.PlayFX();
		// Once the warp is frozen, about 1.1 s after Freeze, the jump pitch drops to 0.8.
		Assert.Equal(0.8f, jump.pitch, 3);
	}

	[Fact]
	public void PointerFollowsTheFrogAboveTheScreen()
	{
		BeginBaby();
		Play.Do("touch 240 40", "move 340 40");
		FrogGoing(true);
		// Lifting the frog by 400 puts it above the screen, so the pointer is shown; after the
		// 100-pixel drag it sits at x 100.
		GameManager.Frog.AddY(400);
		Play.Do(Frame);
		Transform pointer = GameManager.HUD.transform.FindChild("FrogPointer");
		Assert.Equal(100, pointer.localPosition.x, 1);
		float scale = pointer.localScale.x;
		// While the pointer climbs toward ScreenHeight its scale never grows, and it ends between
		// 0.4 and 0.5.
		for (int i = 0; i < 120 && pointer.localPosition.y < GameManager.ScreenHeight; i++)
		{
			Assert.True(pointer.localScale.x <= scale);
			scale = pointer.localScale.x;
			Play.Do(Frame);
		}
		Assert.InRange(scale, 0.4f, 0.5f);
		Assert.DoesNotContain("frog pointer", Play.Screen);
	}

	[Fact]
	public void KillsScoreByComboAndInvincibleStreak()
	{
		BeginBaby();
		FrogGoing(true);
		Scores scores = GameManager.Scores;
		scores.KilledBird();
		scores.KilledEagle();
		scores.GotBug();
		// At combos 0, 1 and 2 a bird, an eagle and a bug pay 1, 12 and 26, giving 39, and the
		// combo becomes 3.
		Assert.Equal((1 + 12 + 26, 3), (scores.Score, scores.Combo));
		scores.ResetCombo();
		// Kills while invincible are also counted in InvencibleKill.
		GameManager.Frog.StartInvencibility(true);
		scores.KilledBird();
		scores.KilledBird();
		Assert.Equal((39 + 1 + 12, 2), (scores.Score, scores.InvencibleKill));
		for (int i = 0; i < 300 && GameManager.Frog.State == FrogStateType.Invencible; i++)
		{
			Play.Do(Frame);
		}
		scores.ResetCombo();
		int score = scores.Score, streak = scores.InvencibleKill;
		scores.KilledBird();
		scores.KilledBird();
		// After invincibility ends, the first kill also pays streak × 10 and clears the streak;
		// with a streak of 2 the two birds add 1 + 20 + 2 = 23.
		Assert.Equal(score + 1 + streak * 10 + 2, scores.Score);
		Assert.Equal(0, scores.InvencibleKill);
	}

	[Fact]
	public void LevelFollowsGameTimeFromTheModesStartLevel()
	{
		Begin("HardModeButton", Constants.VirtualItemId(ItemType.HardMode), 1);
		LevelManager levels = GameManager.LevelManager;
		int score = GameManager.Scores.Score;
		// Hard starts at level 10. At 9.9 s the level and score are unchanged; at 10.1 s it is
		// level 11 and 250 is paid.
		levels.Update(9.9f);
		Assert.Equal((10, score), (levels.CurrentLevel, GameManager.Scores.Score));
		levels.Update(0.2f);
		Assert.Equal((11, score + 250), (levels.CurrentLevel, GameManager.Scores.Score));
		GameManager.GameModeType = GameModeType.Normal;
		levels.Reset();
		// Normal starts at level 1 and reaches level 3 after 20 s; in Tutorial the level never
		// changes.
		levels.Update(20f);
		Assert.Equal(3, levels.CurrentLevel);
		GameManager.GameModeType = GameModeType.Tutorial;
		levels.Reset();
		levels.Update(100f);
		Assert.Equal(1, levels.CurrentLevel);
	}

	[Fact]
	public void BugsGiveLivesUpToTheCapThenScoreAndInvincibility()
	{
		BeginBaby(Constants.VirtualItemId(ItemType.OneMoreLive), 1);
		Assert.Equal(1, GameManager.FrogLives);
		FrogGoing(true);
		// The lives start at 1; the tenth bug raises them to 2, and invincibility comes only with
		// bug number FirefliesToInvencibility.
		for (int i = 1; i < Constants.FirefliesToInvencibility; i++)
		{
			GameManager.BugCaught();
			Assert.Equal(i < 10 ? 1 : 2, GameManager.FrogLives);
			Assert.NotEqual(FrogStateType.Invencible, GameManager.Frog.State);
		}
		GameManager.BugCaught();
		Assert.Equal(FrogStateType.Invencible, GameManager.Frog.State);
		GameManager.BugCaught();
		GameManager.Scores.ResetCombo();
		int score = GameManager.Scores.Score;
		GameManager.BugCaught();
		// At the cap, a bug adds no life and pays 20 + 50.
		Assert.Equal((2, score + 20 + 50), (GameManager.FrogLives, GameManager.Scores.Score));
		FrogGoing(true, FrogStateType.Invencible);
		Bird_Unity bird = BirdAtFrog(15);
		Play.Do(Frame);
		// An invincible frog hit from below kills the bird, throws star sprites and stays
		// invincible.
		Assert.True(Live(ReusableObjectType.StarPower) > 0);
		Assert.Equal(EnemyStateType.Dead, bird.State);
		Assert.Equal(FrogStateType.Invencible, GameManager.Frog.State);
	}

	[Fact]
	public void LivesAreLostOnlyInNormalAndHardAndNeverBelowZero()
	{
		Begin("NormalModeButton", Constants.VirtualItemId(ItemType.OneMoreLive), 2);
		GameManager.LostFrogLife();
		Assert.Equal(1, GameManager.FrogLives);
		// Baby and Tutorial modes ignore lost lives.
		foreach (GameModeType mode in new[] { GameModeType.Baby, GameModeType.Tutorial })
		{
			GameManager.GameModeType = mode;
			GameManager.LostFrogLife();
			Assert.Equal(1, GameManager.FrogLives);
		}
		GameManager.GameModeType = GameModeType.Hard;
		GameManager.LostFrogLife();
		// In Hard, two losses from 1 stop at 0.
		GameManager.LostFrogLife();
		Assert.Equal(0, GameManager.FrogLives);
	}

	[Fact]
	public void TimeWarpRampsDownHoldsAndRampsUp()
	{
		Play.Start(Play.Quiet);
		TimeWarp warp = GameManager.TimeWarp;
		// The factor ramps from 1 to 0.1 over about 1 s, so at 0.5 s it is 0.55, and at 1.1 s it
		// is still Freezing at 0.1.
		warp.Freeze();
		warp.Update(0.5f);
		Assert.Equal((TimeWarpStateType.Freezing, 0.55f), (warp.State, (float)System.Math.Round(warp.Factor, 2)));
		warp.Update(0.6f);
		Assert.Equal((TimeWarpStateType.Freezing, 0.1f), (warp.State, warp.Factor));
		warp.Update(0.1f);
		Assert.Equal(TimeWarpStateType.Frozen, warp.State);
		// A second Freeze while Frozen is allowed, and the hold ends between 0.9 and 1.1 s later.
		warp.Freeze();
		warp.Update(0.9f);
		Assert.Equal((TimeWarpStateType.Frozen, 0.1f), (warp.State, warp.Factor));
		warp.Update(0.2f);
		Assert.Equal(TimeWarpStateType.UnFreezing, warp.State);
		// Unfreezing mirrors the ramp: 0.55 halfway, then Normal at 1.
		warp.Update(0.5f);
		Assert.Equal(0.55f, warp.Factor, 2);
		warp.Update(0.6f);
		warp.Update(0.1f);
		Assert.Equal((TimeWarpStateType.Normal, 1f), (warp.State, warp.Factor));
		warp.Freeze();
		warp.Reset();
		warp.Freeze();
		warp.Update(1.1f);
		warp.Update(0.1f);
		warp.Update(0.6f);
		Assert.Equal(TimeWarpStateType.UnFreezing, warp.State);
		warp.Update(0.5f);
		// Freeze during UnFreezing continues down from the current factor instead of jumping to
		// 0.1.
		warp.Freeze();
		warp.Update(0.1f);
		Assert.Equal(0.46f, warp.Factor, 2);
	}
}
