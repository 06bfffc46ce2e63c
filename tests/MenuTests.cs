/*
 * Drives the title menu, popups, daily bonus, sound toggle, store and achievements through Play's
 * commands. It checks the screen, the printed log and the saved PlayerPrefs values. Each test
 * starts the game on a fresh prefs file, seeded with the values it needs, and some tests start it
 * a second time to show what a value saved in the first launch does at the next one. The asserted
 * daily bonus grows by 5 coins per stored consecutive day: 2 gives 60, 3 gives 65, 4 gives 70.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static string Key(PlayerPrefsKeys key) => key.ToString();

	/// <summary>
	/// -1 marks a key that was never saved, so it cannot be taken for a saved 0.
	/// </summary>
	static int Int(PlayerPrefsKeys key) => PlayerPrefs.GetInt(key.ToString(), -1);

	/// <summary>
	/// Midnight of that day, in ticks, as the string the game stores as the last played date.
	/// </summary>
	static string DaysAgo(int days) => DateTime.Today.AddDays(-days).Ticks.ToString();

	static bool CoinSoundPlays => GameObject.Find("FX_CoinsOk").GetComponent<AudioSource>().isPlaying;

	/// <summary>
	/// The app goes to the background on one day and comes back on the next.
	/// </summary>
	static void ResumeNextDay()
	{
		// Setting the date to yesterday before pause and resume makes the resume count as a new
		// day.
		PlayerPrefs.SetString(Key(PlayerPrefsKeys.LastPlayedDate), DaysAgo(1));
		Play.Do("pause", "resume", "wait 1");
	}

	[Fact]
	public void J1_FirstLaunchOffersNewGameAndYesOpensItsStorePageOnce()
	{
		Play.Start();
		Play.Do("wait 1");
		Assert.Contains("panel: TitlePanel", Play.Screen);
		Assert.Contains("music: menu", Play.Screen);
		Assert.Contains("label TitleLabel: New Game!", Play.Screen);
		Play.Do("tap YesButton", "wait 1");
		// The expected store id is built from the part of Constants.DIRUrl after its last dot.
		Assert.Contains("OpenURL: market://details?id=com.example" + Constants.DIRUrl.Substring(Constants.DIRUrl.LastIndexOf('.')), Play.Log);
		Assert.DoesNotContain("button YesButton", Play.Screen);
		int saved = Int(PlayerPrefsKeys.AcceptedRobotDIR);

		// A second launch, seeded with whatever value the first one saved, shows neither the
		// prompt nor its popup.
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, saved);
		Play.Do("wait 1");
		Assert.DoesNotContain("button YesButton", Play.Screen);
		Assert.DoesNotContain("swamp_Popup", Play.Log);
	}

	[Fact]
	public void NewGamePromptShowsOnTheThirdLaunchOnlyWhileAdsAreAllowed()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 2);
		Play.Do("wait 1", "tap NoButton", "wait 1");
		// A stored count of 2 makes this the third launch, and it shows the prompt; No still
		// stores 3 and opens no link.
		Assert.Contains("swamp_Popup", Play.Log);
		Assert.Equal(3, Int(PlayerPrefsKeys.AcceptedRobotDIR));
		Assert.DoesNotContain("OpenURL", Play.Log);

		// A first launch with ads turned off shows no prompt.
		Play.Start(PlayerPrefsKeys.HasNoAds, 1);
		Play.Do("wait 1");
		Assert.DoesNotContain("button YesButton", Play.Screen);
	}

	[Fact]
	public void J2_DailyBonusAtStartAndOnResume()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, PlayerPrefsKeys.Coins, 100,
			PlayerPrefsKeys.LastPlayedDate, DaysAgo(1), PlayerPrefsKeys.ConsecutiveDays, 2);
		Play.Do("wait 1");
		Assert.Contains("label ContentLabel: Welcome back! You won 60 coins.", Play.Screen);
		Assert.Equal(160, Play.Coins);
		Assert.False(CoinSoundPlays);
		Play.Do("tap OkButton");
		// The coin sound starts only when the bonus popup is dismissed.
		Assert.True(CoinSoundPlays);
		Play.Do("wait 1");

		ResumeNextDay();
		Assert.Contains("You won 65 coins.", Play.Screen);
		Assert.Equal(225, Play.Coins);
		// The resume pays for a stored 3 days, 65 coins, then stores 4.
		Assert.Equal(4, Int(PlayerPrefsKeys.ConsecutiveDays));
	}

	[Fact]
	public void GiveBonusPaysYesterdayResetsOlderAndPaysNothingTheSameDay()
	{
		Play.Start(Play.Quiet);
		PlayerPrefs.SetString(Key(PlayerPrefsKeys.LastPlayedDate), DaysAgo(1));
		PlayerPrefs.SetInt(Key(PlayerPrefsKeys.ConsecutiveDays), 3);
		// Yesterday pays and advances the streak, and today's date is stored, so a second call on
		// the same day pays nothing.
		Assert.True(GameManager.GiveBonus());
		Assert.Equal(65, Play.Coins);
		Assert.Equal(4, Int(PlayerPrefsKeys.ConsecutiveDays));
		Assert.Equal(DaysAgo(0), PlayerPrefs.GetString(Key(PlayerPrefsKeys.LastPlayedDate), ""));

		Assert.False(GameManager.GiveBonus());
		Assert.Equal(65, Play.Coins);
		Assert.Equal(4, Int(PlayerPrefsKeys.ConsecutiveDays));

		PlayerPrefs.SetString(Key(PlayerPrefsKeys.LastPlayedDate), DaysAgo(2));
		// A gap of two days pays nothing and resets the streak to 0.
		Assert.False(GameManager.GiveBonus());
		Assert.Equal(65, Play.Coins);
		Assert.Equal(0, Int(PlayerPrefsKeys.ConsecutiveDays));
	}

	[Fact]
	public void J3_TitleSoundToggleAndOpenFeintAndMoreGames()
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 1", "tap SoundButton");
		Assert.Contains("toggle SoundButton [SoundOff]", Play.Screen);
		Assert.Equal(1, Int(PlayerPrefsKeys.IsMute));
		Assert.Equal(0f, AudioListener.volume);
		Play.Do("tap SoundButton");
		Assert.Equal(0, Int(PlayerPrefsKeys.IsMute));
		Assert.Equal(1f, AudioListener.volume);

		Play.Do("tap AchievementsButton", "tap LeaderboardsButton", "tap DashboardButton", "tap MoreGamesButton");
		Assert.Contains("OpenFeint achievements: none unlocked", Play.Log);
		Assert.Contains("OpenFeint leaderboards: no scores", Play.Log);
		Assert.Contains("OpenFeint dashboard", Play.Log);
		Assert.Contains("OpenURL: market://search?q=pub:", Play.Log);

		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, PlayerPrefsKeys.IsMute, 1);
		Play.Do("wait 1");
		Assert.Contains("toggle SoundButton [SoundOff]", Play.Screen);
		// A mute flag saved in the prefs is applied at launch.
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void J4_BackOnTitleOffersTomorrowsBonusAndYesQuitsOnceClosed()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, PlayerPrefsKeys.ConsecutiveDays, 4);
		Play.Do("wait 1", "back", "wait 1");
		Assert.Contains("label ContentLabel: Come back tomorrow to win 70 coins!", Play.Screen);
		Play.Do("tap YesButton");
		// Quitting waits for the popup to close.
		Assert.False(Application.HasQuit);
		Play.Do("wait 1");
		Assert.True(Application.HasQuit);
	}

	[Fact]
	public void J18_AchievementPaysOnceUnlocksAndMailsItsNoticeLater()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, PlayerPrefsKeys.Coins, 1000);
		Play.Do("wait 1", "tap StoreButton", "wait 1");
		int price = GameManager.ItemsManager.Items[ItemType.OneMoreLive].Price.Value;
		Play.Do("tap BuyButton");
		// The purchase unlocks an achievement worth 5 coins, paid at once. Its notice and coin
		// sound come only after the delayed mail lands.
		Assert.Equal(1000 - price + 5, Play.Coins);
		Assert.DoesNotContain("Achievement unlocked", Play.Screen);
		Assert.False(CoinSoundPlays);
		Play.AwaitNotices();
		Assert.Contains("label Mail: Achievement unlocked! You won 5 coins.", Play.Screen);
		Assert.True(CoinSoundPlays);

		int coins = Play.Coins;
		price = GameManager.ItemsManager.Items[ItemType.OneMoreLive].Price.Value;
		Play.Do("tap BuyButton");
		// The second purchase pays no reward, so coins drop by exactly the price read before it.
		Assert.Equal(coins - price, Play.Coins);
		Play.Do("tap BackButton", "wait 1", "tap AchievementsButton");
		Assert.Contains("OpenFeint achievements: unlocked " + (int)AchievementType.ShoppingLover, Play.Log);
	}

	[Fact]
	public void J25_SawCreditsUnlocksDeveloperFan()
	{
		Play.Start(Play.Quiet);
		GameManager.AchievementManager.SawCredits();
		Assert.True(Play.Unlocked(AchievementType.DeveloperFan));
		Assert.Equal(10, Play.Coins);
		Play.AwaitNotices();
		Assert.Contains("label Mail: Achievement unlocked! You won 10 coins.", Play.Screen);
	}

	[Fact]
	public void AchievementsPayOnceAndBabyAndTutorialIgnoreGameplayOnes()
	{
		Play.Start(Play.Quiet);
		foreach (GameModeType mode in new[] { GameModeType.Baby, GameModeType.Tutorial })
		{
			GameManager.GameModeType = mode;
			GameManager.AchievementManager.NewCombo(3);
			Assert.False(Play.Unlocked(AchievementType.EasyJumper));
		}
		GameManager.AchievementManager.SawCredits();
		// Baby and Tutorial ignore the combo achievement, but the credits one still pays its 10
		// coins.
		Assert.Equal(10, Play.Coins);

		GameManager.GameModeType = GameModeType.Normal;
		GameManager.AchievementManager.NewCombo(3);
		GameManager.AchievementManager.NewCombo(3);
		GameManager.AchievementManager.SawCredits();
		Assert.True(Play.Unlocked(AchievementType.EasyJumper));
		// 5 for the combo achievement and nothing for the repeats: each achievement pays once.
		Assert.Equal(15, Play.Coins);
		Play.AwaitNotices();
	}

	[Fact]
	public void J19_OkPopupsQueueAndBackIsBlockedWhileOneShows()
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 1", "tap PlayButton", "wait 1");
		ResumeNextDay();
		ResumeNextDay();
		// The two bonuses queue, so only the first shows.
		Assert.Contains("You won 50 coins.", Play.Screen);
		Assert.DoesNotContain("You won 55 coins.", Play.Screen);
		Play.Do("back", "wait 1");
		// Back is ignored while a popup shows.
		Assert.Contains("panel: ModeSelectPanel", Play.Screen);

		Play.Do("tap OkButton", "wait 2");
		Assert.Contains("You won 55 coins.", Play.Screen);
		Play.Do("tap OkButton", "wait 1", "back", "wait 1");
		Assert.Contains("panel: TitlePanel", Play.Screen);

		Play.Do("back", "wait 1");
		// Back on the title opens the quit prompt, and No closes it without quitting.
		Assert.Contains("button NoButton", Play.Screen);
		Play.Do("tap NoButton", "wait 1");
		Assert.DoesNotContain("button NoButton", Play.Screen);
		Assert.False(Application.HasQuit);
	}

	[Fact]
	public void PopupDropsShowWhileBusyQueuesOkItemsOnePerCloseAndIgnoresEarlyClicks()
	{
		Play.Start(Play.Quiet);
		PopupScript popup = GameManager.PopupScript;
		int yes = 0, oks = 0;
		popup.Show("A", "first", () => yes++, null);
		// Shown while A is busy, so it is dropped and its callback never runs.
		popup.Show("B", "dropped", () => yes += 10, null);
		popup.EnqueueShow(new PopupItem("C", "queued one", () => oks++));
		popup.EnqueueShow(new PopupItem("D", "queued two", () => oks++));
		Play.Do("tap YesButton");
		Assert.Equal(0, yes);
		// Taps during opening are ignored.
		Assert.Equal(PopupScript.PopupState.Opening, popup.State);

		Play.Do("wait 1", "tap YesButton", "tap YesButton");
		// Only the first Yes after opening counts.
		Assert.Equal(1, yes);
		Play.Do("wait 2");
		Assert.Contains("label ContentLabel: queued one", Play.Screen);
		Assert.Equal(PopupScript.PopupState.Show, popup.State);
		Play.Do("tap OkButton", "wait 2");
		Assert.Contains("label ContentLabel: queued two", Play.Screen);
		Play.Do("tap OkButton", "wait 1");
		// Each queued item shows after the previous one closes, and each OK runs its own callback.
		Assert.Equal(2, oks);
		Assert.Equal(PopupScript.PopupState.Hide, popup.State);
	}
}
