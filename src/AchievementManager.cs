/*
 * Awards one-time achievements that pay coins. The public event methods compare a count or value
 * passed in against fixed thresholds and call Unlock. Unlock returns at once if the PlayerPrefs
 * flag for that type is already 1. Otherwise it plays an effect, reports the unlock, saves the
 * flag, starts a delayed notice, adds the prize from Prizes to the stored coins, refreshes the
 * store when it is shown, and logs an analytics event. The threshold methods do nothing in Baby
 * and Tutorial modes; BoughtAnything, GetSoccerBall, SpredTheWord and SawCredits skip that check.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class AchievementManager
{
	private StoreScript _storeScript;
	private IDictionary<AchievementType, int> _prizes;

	public AchievementManager()
	{
		// GameObject.Find only returns active objects, so StorePanel must be active when this is
		// constructed; otherwise storePanel is null and the next line throws.
		var storePanel = GameObject.Find("StorePanel");
		_storeScript = storePanel.transform.FindChild("Script").GetComponent<StoreScript>();
	}
	
	/// <summary>
	/// The table is built on first read. Every type passed to Unlock needs an entry here, or
	/// Prizes[type] throws KeyNotFoundException after the flag has already been saved.
	/// </summary>
	private IDictionary<AchievementType, int> Prizes
	{
		get
		{
			if (_prizes == null)
			{
				_prizes = new Dictionary<AchievementType, int>();
				_prizes.Add(AchievementType.ILikeBugs, 25);
				_prizes.Add(AchievementType.IToldYouILikeBugs, 50);
				_prizes.Add(AchievementType.EatALLTheBugs, 100);
				
				_prizes.Add(AchievementType.EasyJumper, 5);
				_prizes.Add(AchievementType.CrazyJumper, 10);
				_prizes.Add(AchievementType.MasterJumper, 20);
				_prizes.Add(AchievementType.BestFrogInTheWorld, 100);
				
				_prizes.Add(AchievementType.SpreadTheWord, 50);
				
				_prizes.Add(AchievementType.Pitfaller, 5);
				_prizes.Add(AchievementType.PondRuler, 20);
				_prizes.Add(AchievementType.WaterMaster, 50);
				_prizes.Add(AchievementType.KingOfTheLake, 100);
				
				_prizes.Add(AchievementType.Unstoppable, 10);
				_prizes.Add(AchievementType.BornToKill, 50);
				_prizes.Add(AchievementType.JustLikeCNorris, 100);
				
				_prizes.Add(AchievementType.ResurectionPowers, 5);
				_prizes.Add(AchievementType.ExtraLivesAreSOHelpful, 20);
				_prizes.Add(AchievementType.IWillLiveForever, 50);
				_prizes.Add(AchievementType.APeacefulFrog, 50);
				_prizes.Add(AchievementType.APeacefulNINJAFrog, 80);
				
				_prizes.Add(AchievementType.TimeManager, 5);
				_prizes.Add(AchievementType.TimeMaster, 10);
				_prizes.Add(AchievementType.LikeDrBrown, 50);
				
				_prizes.Add(AchievementType.DeveloperFan, 10);
				
				_prizes.Add(AchievementType.ShoppingLover, 5);
				
				_prizes.Add(AchievementType.SecretSoccer, 10);
				
				_prizes.Add(AchievementType.BalloonBoom, 10);
			}
			return _prizes;
		}
	}

	/// <summary>
	/// The key is "Achievement" plus the enum member name, for example "AchievementILikeBugs".
	/// Renaming a member therefore changes its key, and a saved unlock under the old name is no
	/// longer found.
	/// </summary>
	private string AchievementKey(AchievementType type)
	{
		return "Achievement" + type;
	}

	private bool HasAchievement(AchievementType type)
	{
		// A missing key reads as 0, so an achievement never stored counts as locked.
		return PlayerPrefs.GetInt(AchievementKey(type), 0) == 1;
	}

	private void GotAchievement(AchievementType type)
	{
		PlayerPrefs.SetInt(AchievementKey(type), 1);
	}

	private void Unlock(AchievementType type)
	{
		// This guard is what keeps the coin prize and effects to one payout per saved profile.
		if (HasAchievement(type)) { return; }

		GameManager.FX_Achievement.PlayFX();
		// The enum's numeric value is sent, so renumbering AchievementType changes what is
		// reported.
		GameManager.OpenFeintWrapper.UnlockAchievement((int)type);
		GotAchievement(type);
		// The notice runs on a worker thread so its 2 second wait does not stall the frame. The
		// thread reads Prizes only after that wait; the coin prize below builds it first.
		var thread = new Thread(SendNotification);
		thread.Start(type);
		
		// Example: with 40 stored coins, ILikeBugs (25) stores 65. The Save call below writes this
		// total to disk together with the flag set above.
		var coins = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.Coins.ToString(), coins + Prizes[type]);
		PlayerPrefs.Save();

		if (_storeScript.gameObject.active)
		{
			_storeScript.RefreshCoins();
			_storeScript.RefreshPrices();
		}

		Google.analytics.logEvent("Achievements", "Unlock", type.ToString());
	}

	private void SendNotification(object data)
	{
		var type = (AchievementType)data;
		Thread.Sleep(2000);
		GameManager.Mail.SendMail(string.Format(Strings.Get(StringsKeys.AchievementPrize), Prizes[type].ToString()));
		GameManager.PlayCoinsOkNextUpdate();
	}

	public void BugCaught()
	{
		if (IgnoreAchievements) return;

		// The tests use equality, so each tier unlocks only on a call made while BugsCaught is
		// exactly 10, 50 or 100.
		if (GameManager.BugsCaught == 10)
		{
			Unlock(AchievementType.ILikeBugs);
		}
		else if (GameManager.BugsCaught == 50)
		{
			Unlock(AchievementType.IToldYouILikeBugs);
		}
		else if (GameManager.BugsCaught == 100)
		{
			Unlock(AchievementType.EatALLTheBugs);
		}
	}
	
	public void NewCombo(int combo)
	{
		if (IgnoreAchievements) return;

		if (combo == 3)
		{
			Unlock(AchievementType.EasyJumper);
		}
		else if (combo == 10)
		{
			Unlock(AchievementType.CrazyJumper);
		}
		else if (combo == 20)
		{
			Unlock(AchievementType.MasterJumper);
		}
	}
	
	public void KilledAlligator()
	{
		if (IgnoreAchievements) return;

		Unlock(AchievementType.Pitfaller);
	}
	
	public void ChangedLevel(int level)
	{
		if (IgnoreAchievements) return;

		if (level == 10)
		{
			Unlock(AchievementType.PondRuler);
		}
		else if (level == 30)
		{
			Unlock(AchievementType.WaterMaster);
		}
		else if (level == 50)
		{
			Unlock(AchievementType.KingOfTheLake);
		}
		
		// This check runs separately from the level tiers above. At level 10 with no kill, one
		// call unlocks both PondRuler and APeacefulFrog, which adds 20 + 50 = 70 coins and starts
		// two notices.
		if (!GameManager.Scores.KillSomeone)
		{
			if (level == 10)
			{
				Unlock(AchievementType.APeacefulFrog);
			}
			else if (level == 20)
			{
				Unlock(AchievementType.APeacefulNINJAFrog);
			}
		}
	}
	
	public void RefreshInvencibleKill(int invencibleKill)
	{
		if (IgnoreAchievements) return;

		if (invencibleKill == 3)
		{
			Unlock(AchievementType.Unstoppable);
		}
		else if (invencibleKill == 7)
		{
			Unlock(AchievementType.BornToKill);
		}
		else if (invencibleKill == 15)
		{
			Unlock(AchievementType.JustLikeCNorris);
		}
	}
	
	public void RefreshLivesGotThisMatch(int livesGotThisMatch)
	{
		if (IgnoreAchievements) return;

		if (livesGotThisMatch == 1)
		{
			Unlock(AchievementType.ResurectionPowers);
		}
		else if (livesGotThisMatch == 3)
		{
			Unlock(AchievementType.ExtraLivesAreSOHelpful);
		}
		else if (livesGotThisMatch == 5)
		{
			Unlock(AchievementType.IWillLiveForever);
		}
	}
	
	public void RefreshHourglassTaken(int hourglassTaken)
	{
		if (IgnoreAchievements) return;

		if (hourglassTaken == 1)
		{
			Unlock(AchievementType.TimeManager);
		}
		else if (hourglassTaken == 10)
		{
			Unlock(AchievementType.TimeMaster);
		}
		else if (hourglassTaken == 20)
		{
			Unlock(AchievementType.LikeDrBrown);
		}
	}

	public void KillPufferfish()
	{
		if (IgnoreAchievements) return;

		Unlock(AchievementType.BalloonBoom);
	}
	
	public void BoughtAnything()
	{
		Unlock(AchievementType.ShoppingLover);
		
		// Each item must be at MaxPoints. With an empty Items collection the flag stays true and
		// the achievement unlocks.
		var bestFrog = true;
		foreach (var item in GameManager.ItemsManager.Items)
		{
			if (item.Value.Points != item.Value.MaxPoints)
			{
				bestFrog = false;
				break;
			}
		}
		if (bestFrog)
		{
			Unlock(AchievementType.BestFrogInTheWorld);
		}
	}
	public void GetSoccerBall()
	{
		Unlock(AchievementType.SecretSoccer);
	}

	public void SpredTheWord()
	{
		Unlock(AchievementType.SpreadTheWord);
	}

	private bool IgnoreAchievements
	{
		get { return GameManager.GameModeType == GameModeType.Baby || GameManager.GameModeType == GameModeType.Tutorial; }
	}

	public void SawCredits()
	{
		Unlock(AchievementType.DeveloperFan);
	}
}
