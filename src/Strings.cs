/*
 * Looks up the game's user-facing texts by key for the device's language. Get asks MyLanguage
 * which table to use, and MyLanguage falls back to English whenever Application.systemLanguage has
 * no table of its own. With only English registered, every call reads the English table. Both
 * dictionaries are static readonly and are built once, when the class is first used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by language. A language the table lacks reads English; "{0}" marks where a
/// caller formats a value in.
/// </summary>
public static class Strings
{
	/// <summary>
	/// Holds one text per key. A key missing here makes Get throw KeyNotFoundException, so every
	/// StringsKeys value that is read needs an entry. Texts with {0} expect one formatting
	/// argument: AchievementPrize formatted with 50 reads "Achievement unlocked! You won 50 coins."
	/// </summary>
	private static readonly Dictionary<StringsKeys, string> _english = new Dictionary<StringsKeys, string>
	{
		{ StringsKeys.AchievementPrize, "Achievement unlocked! You won {0} coins." },
		{ StringsKeys.BabyModeName, "Baby Mode" },
		{ StringsKeys.BabyModeDesc, "No lives lost and no alligators: relax and play as long as you like." },
		{ StringsKeys.HardModeName, "Hard Mode" },
		{ StringsKeys.HardModeDesc, "Start at level 10. Only for true swamp masters!" },
		{ StringsKeys.ConsecutiveBonusTitle, "Daily Bonus" },
		{ StringsKeys.ConsecutiveBonus, "Welcome back! You won {0} coins. Play again tomorrow to win even more." },
		{ StringsKeys.FacebookMessage, "I scored {0} points! Can you beat me?" },
		{ StringsKeys.FacebookMessageSent, "Your score was posted!" },
		{ StringsKeys.GameModeLockedTitle, "{0} is locked" },
		{ StringsKeys.GameModeLockedContent, "Unlock this mode in the store. Go to the store now?" },
		{ StringsKeys.InsufficientCoinsTitle, "Not enough coins" },
		{ StringsKeys.InsufficientCoinsContent, "You need more coins for this item. Get more coins now?" },
		{ StringsKeys.MoreHourglassProbabilityName, "Hourglass Chance" },
		{ StringsKeys.MoreHourglassProbabilityDesc, "Hourglasses show up more often." },
		{ StringsKeys.MoreHourglassTimeName, "Hourglass Time" },
		{ StringsKeys.MoreHourglassTimeDesc, "Time stays slow for longer after you catch an hourglass." },
		{ StringsKeys.MoreInvincibleProbabilityName, "Invincibility Chance" },
		{ StringsKeys.MoreInvincibleProbabilityDesc, "Fewer bugs to eat before you become invincible." },
		{ StringsKeys.MoreInvincibleTimeName, "Invincibility Time" },
		{ StringsKeys.MoreInvincibleTimeDesc, "Stay invincible for longer." },
		{ StringsKeys.MoreTongName, "Longer Tongue" },
		{ StringsKeys.MoreTongDesc, "Your tongue reaches bugs that fly farther away." },
		{ StringsKeys.OneMoreLiveName, "One More Life" },
		{ StringsKeys.OneMoreLiveDesc, "Carry one more life, and start each game with more lives." },
		{ StringsKeys.NewGameDIRTitle, "New Game!" },
		{ StringsKeys.NewGameDIRContent, "Try our new game! Do you want to see it now?" },
		{ StringsKeys.PlayTomorrowTitle, "Leaving already?" },
		{ StringsKeys.PlayTomorrowContent, "Come back tomorrow to win {0} coins! Do you want to quit?" },
		{ StringsKeys.PurchaseFailedTitle, "Purchase Failed" },
		{ StringsKeys.PurchaseFailedContent, "The purchase was not completed. Please try again later." },
		{ StringsKeys.PurchaseSuccededTitle, "Purchase Succeeded" },
		{ StringsKeys.PurchaseSuccededContent, "Thank you! You got {0} coins, and the ads are gone." },
		{ StringsKeys.TapjoyPrizeTitle, "Free Coins" },
		{ StringsKeys.TapjoyPrizeContent, "You won {0} coins!" },
		{ StringsKeys.TutorialDesc00, "Steer the lily pad onto the spots: {0}/4" },
		{ StringsKeys.TutorialDesc01, "Jump on the birds: {0}/3" },
		{ StringsKeys.TutorialDesc02, "Jump on the hawk" },
		{ StringsKeys.TutorialDesc03, "Eat bugs to become invincible, then pop the pufferfish" },
		{ StringsKeys.TutorialDesc04, "Jump on the alligator's back" },
		{ StringsKeys.TutorialDesc05, "Now let the alligator catch you" },
		{ StringsKeys.TutorialEndTitle, "Tutorial Complete" },
		{ StringsKeys.TutorialEndContent, "Well done! Now play for real." },
		{ StringsKeys.TipEatBugToGetInvencibility, "Tip: eat bugs to become invincible!" },
		{ StringsKeys.TipCombo, "Tip: jump from enemy to enemy without landing on the lily pad for a combo." },
		{ StringsKeys.TipHourglass, "Tip: catch an hourglass to slow time down." },
		{ StringsKeys.TipAlligator, "Tip: jump on an alligator's back to beat it." },
		{ StringsKeys.TipBugsGiveLives, "Tip: every 10 bugs you eat give you a life." }
	};

	/// <summary>
	/// Maps a language to its table. A new language needs its own dictionary added here, and that
	/// dictionary must carry every key that is read. Get falls back to English only for a whole
	/// language, never for a single key.
	/// </summary>
	private static readonly Dictionary<SystemLanguage, Dictionary<StringsKeys, string>> _tables = new Dictionary<SystemLanguage, Dictionary<StringsKeys, string>>
	{
		{ SystemLanguage.English, _english }
	};

	/// <summary>
	/// The phone's language when the table has it, else English.
	/// </summary>
	public static SystemLanguage? MyLanguage
	{
		get
		{
			// For example, a French device finds no French entry and gets English, while an
			// English device matches directly.
			if (_tables.ContainsKey(Application.systemLanguage))
			{
				return Application.systemLanguage;
			}
			return SystemLanguage.English;
		}
	}

	public static string Get(StringsKeys key)
	{
		// The first lookup always finds its language, because MyLanguage returns either a language
		// the table contains or English, which is registered. Only the second lookup can fail, on
		// a key the chosen table lacks.
		return _tables[MyLanguage.Value][key];
	}
}
