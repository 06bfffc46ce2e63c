/*
 * Drives the title, store, mode select and popups through Play and checks coins, item points and
 * labels, as well as the log lines of the Tapjoy, Facebook, OpenFeint and in-app billing
 * integrations. OpenStore seeds the PlayerPrefs flag AcceptedRobotDIR and a coin count before it
 * taps the store. Several tests simulate platform replies by sending messages to named objects
 * with Engine.SendMessageLater. Achievement coin prizes show up only in later mail, which
 * AssertPrizeMail waits for in real time.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Colors of a price label when the player can afford the item and when it costs too much.
	/// </summary>
	static readonly Color Affordable = new Color(137f / 255, 220f / 255, 123f / 255);
	static readonly Color TooDear = new Color(239f / 255, 112f / 255, 112f / 255);

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static string Text(string label)
	{
		return Find<SpriteText>(label).Text;
	}

	static string Panel => GameManager.PanelManager.CurrentPanel.name;

	static int Points(ItemType type)
	{
		return PlayerPrefs.GetInt(Constants.VirtualItemId(type), 0);
	}

	/// <summary>
	/// The seeds go to Play.Start in key, value pairs after the AcceptedRobotDIR flag and the coin
	/// count.
	/// </summary>
	static void OpenStore(int coins, params object[] seeds)
	{
		Play.Start(new object[] { PlayerPrefsKeys.AcceptedRobotDIR, 10, PlayerPrefsKeys.Coins, coins }.Concat(seeds).ToArray());
		Play.Do("wait 0.5", "tap StoreButton");
	}

	/// <summary>The achievement's coin notice is sent 2 real seconds later.</summary>
	static void AssertPrizeMail(int prize)
	{
		Thread.Sleep(2200);
		Assert.True(Play.Shows("label Mail: " + string.Format(Strings.Get(StringsKeys.AchievementPrize), prize)));
	}

	[Fact]
	public void StoreShowsEachItemAndSellsItForCoins()
	{
		OpenStore(100);
		UIScrollList list = Find<UIScrollList>("ScrollList");
		// The list opens scrolled near the end and has scrolled back to the start after 4 s.
		Assert.InRange(list.ScrollPosition, 0.95f, 1f);
		Play.Do("wait 4");
		Assert.Equal(0f, list.ScrollPosition);
		// Every item's button shows that item's name, description and price, with an empty
		// progress bar.
		foreach (Item item in GameManager.ItemsManager.Items.Values)
		{
			Play.Do("tap " + item.ItemType + "Button");
			Assert.Equal(item.Name, Text("ItemNameLabel"));
			Assert.Equal(item.Description, Text("ItemDescLabel"));
			Assert.Equal(item.Price.ToString(), Text("PriceLabel"));
			Assert.Equal(0f, Find<UIProgressBar>("ProgressBar").Value);
		}

		Play.Do("tap MoreTongButton", "tap BuyButton");
		Assert.Equal(1, Points(ItemType.MoreTong));
		// A MoreTong upgrade costs 20, and the first purchase earns the ShoppingLover prize of 5,
		// leaving 85.
		Assert.Equal(100 - 20 + 5, Play.Coins);
		Assert.Equal("85", Text("CoinsLabel"));
		// The next level costs 40, and one point of the maximum of 10 fills the bar to 0.1.
		Assert.Equal("40", Text("PriceLabel"));
		Assert.Equal("40", Text("MoreTongPrice"));
		Assert.Equal(0.1f, Find<UIProgressBar>("ProgressBar").Value, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement" + AchievementType.ShoppingLover, 0));
		// With 85 coins OneMoreLive is shown as affordable and BabyMode as too dear.
		Assert.Equal(Affordable, Find<SpriteText>("OneMoreLivePrice").Color);
		Assert.Equal(TooDear, Find<SpriteText>("BabyModePrice").Color);
		AssertPrizeMail(5);

		Play.Do("tap BackButton");
		Assert.Equal("TitlePanel", Panel);
		Play.Do("tap StoreButton");
		// Reopening the store starts at the top at once.
		Assert.Equal(0f, Find<UIScrollList>("ScrollList").ScrollPosition);
		// ClearAll wipes both the coins and the bought points.
		Play.Do("tap ClearAllButton");
		Assert.Equal(0, Play.Coins);
		Assert.Equal("0", Text("CoinsLabel"));
		Assert.Equal(0, Points(ItemType.MoreTong));
	}

	[Fact]
	public void CoinPackFailsUnpaidAndPaysWhenPaid()
	{
		OpenStore(100);
		Play.Do("tap GetCoinsButton", "tap Pack01Button", "wait 1");
		// With no billing reply the pack fails and the coins are unchanged.
		Assert.Contains("label TitleLabel: " + Strings.Get(StringsKeys.PurchaseFailedTitle), Play.Screen);
		Assert.Equal(100, Play.Coins);

		Play.Do("tap OkButton", "wait 1");
		// A simulated billing success adds the pack, shown as 5100, and also turns ads off.
		Engine.SendMessageLater("IABAndroidManager", "purchaseSucceeded", Constants.CoinsPackageId01);
		Play.Do("wait 1");
		Assert.Equal(100 + Constants.CoinsPackageQuantity01, Play.Coins);
		Assert.Equal("5100", Text("CoinsLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.HasNoAds.ToString(), 0));
		Assert.Contains("label TitleLabel: " + Strings.Get(StringsKeys.PurchaseSuccededTitle), Play.Screen);
	}

	[Fact]
	public void ModeSelectLocksUnownedModesAndSendsALockedPickToTheStore()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, Constants.VirtualItemId(ItemType.BabyMode), 1);
		Play.Do("wait 0.5", "tap PlayButton");
		Assert.True(Play.Shows("label Mail: " + Strings.Get(StringsKeys.TipEatBugToGetInvencibility)));
		string screen = Play.Screen;
		// Owned Baby mode shows no lock, and unowned Hard mode does.
		Assert.DoesNotContain("sprite BabyLock", screen);
		Assert.Contains("sprite HardLock", screen);

		Play.Do("tap HardModeButton", "wait 1");
		// A locked pick offers the store and leaves Normal selected.
		Assert.Contains("label TitleLabel: " + string.Format(Strings.Get(StringsKeys.GameModeLockedTitle), Strings.Get(StringsKeys.HardModeName)), Play.Screen);
		Assert.True(Find<UIRadioBtn>("NormalModeButton").Value);
		Play.Do("tap YesButton", "wait 1");
		// Yes opens the store on the Hard mode item, and Back returns to mode select.
		Assert.Equal("StorePanel", Panel);
		Assert.Equal(Strings.Get(StringsKeys.HardModeName), Text("ItemNameLabel"));

		Play.Do("tap BackButton");
		Assert.Equal("ModeSelectPanel", Panel);
		Play.Do("back");
		Assert.Equal("TitlePanel", Panel);
		Assert.Equal(PopupScript.PopupState.Hide, GameManager.PopupScript.State);
	}

	[Fact]
	public void TapjoyConnectsAndItsAnswersReachCallJavaCode()
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 0.5");
		Assert.Contains("Tapjoy: connect requested", Play.Log);
		Assert.Contains("TapPointsLoaded: 0", Play.Log);

		// A currency reply from Tapjoy adds the coins and shows a prize popup.
		Engine.SendMessageLater("CallJavaCode", "CurrencyEarned", "300");
		Play.Do("wait 1");
		Assert.Equal(300, Play.Coins);
		Assert.Contains("label ContentLabel: " + string.Format(Strings.Get(StringsKeys.TapjoyPrizeContent), 300), Play.Screen);

		Play.Do("tap OkButton", "wait 1");
		Play.Run();
		Play.Do("wait 0.5");
		// Starting a run asks for a featured ad, and its failure is flagged and logged.
		Assert.True(GameManager.TapJoyFeaturedAdError);
		Assert.Contains("FeaturedAppError: no ad server", Play.Log);
	}

	[Fact]
	public void FacebookLogsInIfNeededThenPostsTheScore()
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 0.5");
		GameManager.Facebook.PostScoreMessage(1234, GameModeType.Normal);
		Play.Do("wait 0.5");
		Assert.Contains(string.Format(Strings.Get(StringsKeys.FacebookMessage), 1234), Play.Log);
		Assert.True(Play.Shows("label Mail: " + Strings.Get(StringsKeys.FacebookMessageSent)));
		// The first post earns an achievement prize of 50; a second post in Hard earns nothing
		// more.
		Assert.Equal(50, Play.Coins);
		AssertPrizeMail(50);

		GameManager.Facebook.PostScoreMessage(99, GameModeType.Hard);
		Play.Do("wait 0.5");
		Assert.Contains(string.Format(Strings.Get(StringsKeys.FacebookMessage), 99), Play.Log);
		Assert.Equal(50, Play.Coins);
	}

	[Fact]
	public void OpenFeintTakesScoresNotificationsAndOpensDashboards()
	{
		Play.Start(Play.Quiet);
		Play.Do("wait 0.5");
		OpenFeintWrapper feint = GameManager.OpenFeintWrapper;
		feint.SubmitScore(7, 500);
		// The reported 900 replaces the submitted 500 as the board's high score; unknown boards
		// read 0.
		OpenFeintController.ReportScore(900, "7");
		Assert.Equal(900L, feint.GetHighScoresFromLeaderBoardId(7));
		Assert.Equal(0L, feint.GetHighScoresFromLeaderBoardId(8));

		feint.InGameNotification("New record", "trophy");
		feint.LaunchDashboardWithLeaderboardID(7);
		OpenFeintController.ViewDashboard();
		Assert.Contains("OpenFeint notification: New record [trophy]", Play.Log);
		Assert.Contains("OpenFeint leaderboard 7: 900, 500", Play.Log);
		Assert.Contains("OpenFeint dashboard (froggy)", Play.Log);
	}

	[Fact]
	public void ItemPriceFollowsItsLevelUpToTheCap()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, Constants.VirtualItemId(ItemType.MoreTong), 3);
		Item tongue = GameManager.ItemsManager.Items[ItemType.MoreTong];
		// The price doubles per level: 20 at 0 points, 40 at 1, and 160 at 3.
		Assert.Equal(160, tongue.Price);
		Assert.Equal(10, tongue.MaxPoints);

		// A separate ItemsManager adds to the same stored count, so 3 + 2 + 1 gives 6.
		new ItemsManager().Items[ItemType.MoreTong].AddPoints(2);
		tongue.AddPoints(1);
		Assert.Equal(6, tongue.Points);
		// Points are capped at MaxPoints and saved, and at the cap the price is null.
		tongue.AddPoints(20);
		Assert.Equal(10, tongue.Points);
		Assert.Equal(10, Points(ItemType.MoreTong));
		Assert.Null(tongue.Price);

		// An item made with a fixed price keeps it at every level and has a cap of 999.
		Item pack = new Item("pack", ItemType.OneMoreLive, "Pack", "", 7);
		pack.AddPoints(5);
		Assert.Equal(7, pack.Price);
		Assert.Equal(999, pack.MaxPoints);
	}

	[Fact]
	public void BuyChangesNothingAtTheCapAndAsksForCoinsWhenShort()
	{
		OpenStore(5000, Constants.VirtualItemId(ItemType.HardMode), 1, Constants.VirtualItemId(ItemType.OneMoreLive), 5);
		Play.Do("tap HardModeButton");
		// At the cap the Buy button is disabled, and calling Buy directly changes nothing.
		Assert.False(Find<UIButton>("BuyButton").enabled);
		GameManager.StoreScript.Buy();
		Play.Do("wait 1");
		Assert.Equal(5000, Play.Coins);
		Assert.Equal(1, Points(ItemType.HardMode));
		Assert.Equal(PopupScript.PopupState.Hide, GameManager.PopupScript.State);

		Play.Do("tap OneMoreLiveButton", "tap BuyButton", "wait 1");
		// OneMoreLive at 5 points costs more than 5000 coins, so Buy asks for more coins, and Yes
		// opens the coin packs.
		Assert.Contains("label TitleLabel: " + Strings.Get(StringsKeys.InsufficientCoinsTitle), Play.Screen);
		Assert.Equal(5000, Play.Coins);
		Assert.Equal(5, Points(ItemType.OneMoreLive));
		Play.Do("tap YesButton", "wait 1");
		Assert.Equal(CoinsPopupScript.PopupState.Show, GameManager.CoinsPopupScript.State);
		Assert.Contains("label Pack01Label: " + Constants.CoinsPackageQuantity01, Play.Screen);
	}

	[Fact]
	public void NonNumericTapjoyCurrencyThrowsBeforeCoinsAreWritten()
	{
		Play.Start(PlayerPrefsKeys.AcceptedRobotDIR, 10, PlayerPrefsKeys.Coins, 100);
		CallJavaCode tapjoy = Find<CallJavaCode>("CallJavaCode");
		// The amount is parsed before the coins are stored, so a bad value leaves 100.
		Assert.Throws<FormatException>(() => tapjoy.CurrencyEarned("lots"));
		Assert.Equal(100, Play.Coins);
	}
}
