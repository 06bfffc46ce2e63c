using UnityEngine;

/// <summary>
/// Tracks the run's score along with the combo count, the streak of invincible kills, the number of
/// hourglasses taken and whether anything has been killed. Each event method adds points and then
/// passes the event on to the achievements, the combo effect or the tutorial. A kill is scored with
/// the combo and streak as they stood before that kill, and only afterwards are they updated.
/// </summary>
public class Scores
{
	public Scores ()
	{
		Score = 0;
		Combo = 0;
	}
	
	#region Properties

	public int Combo {
		get;
		private set;
	}

	public int InvencibleKill {
		get;
		private set;
	}

	public bool KillSomeone {
		get;
		private set;
	}

	public int HourglassTaken {
		get;
		private set;
	}

	public int Score {
		get;
		private set;
	}
	#endregion
	
	public void ResetCombo()
	{
		Combo = 0;
		
		GameManager.FX_Combo.Reset();
	}
	
	public void KilledBird()
	{
		// Combo is divided as a float, so with Combo 5 and InvencibleKill 2 this adds 5, plus
		// (int)(1.5 × the base score), plus 20.
		Score += Combo + (int)(Constants.ScoreKilledBird * (1.0f + Combo / 10.0f)) + InvencibleKill * 10;
		AddCombo();
		// The streak is updated after scoring, so the bonus counts only earlier invincible kills.
		AddInvencibleKill();
		KillSomeone = true;
		
		if (GameManager.GameModeType == GameModeType.Tutorial)
		{
			GameManager.Tutorial.AddJaburuKill();
		}
	}
	
	public void KilledEagle()
	{
		Score += Combo + (int)(Constants.ScoreKilledEagle * (1.0f + Combo / 10.0f)) + InvencibleKill * 10;
		AddCombo();
		AddInvencibleKill();
		KillSomeone = true;
		
		if (GameManager.GameModeType == GameModeType.Tutorial)
		{
			GameManager.Tutorial.AddHawkKill();
		}
	}
	
	public void KilledAlligator()
	{
		Score += Combo + (int)(Constants.ScoreKilledAlligator * (1.0f + Combo / 10.0f)) + InvencibleKill * 10;
		AddCombo();
		GameManager.AchievementManager.KilledAlligator();
		AddInvencibleKill();
		KillSomeone = true;
		
		if (GameManager.GameModeType == GameModeType.Tutorial)
		{
			GameManager.Tutorial.AddAlligatorKill();
		}
	}
	
	public void KilledPufferfish()
	{
		Score += Combo + (int)(Constants.ScoreKillPufferfish * (1.0f + Combo / 10.0f)) + InvencibleKill * 10;
		AddCombo();
		AddInvencibleKill();
		KillSomeone = true;
		GameManager.AchievementManager.KillPufferfish();
		
		if (GameManager.GameModeType == GameModeType.Tutorial)
		{
			GameManager.Tutorial.AddPufferfishKill();
		}
	}
	
	/// <summary>
	/// The soccer ball uses the combo multiplier but adds no flat combo and does not extend the
	/// combo.
	/// </summary>
	public void GetSoccerBall()
	{
		Score += (int)(Constants.ScoreSoccerBall * (1.0f + Combo / 10.0f));
		GameManager.AchievementManager.GetSoccerBall();
	}
	
	public void ChangedLevel(int lastLevel)
	{
		// Points grow linearly with the level that was just left.
		Score += Constants.ScoreChangedLevel * lastLevel;
	}
	
	public void ChangedNewLifeInScore()
	{
		Score += Constants.ScoreChangedNewLifeInScore;
	}
	
	public void GotTimeWarp()
	{
		Score += Constants.ScoreGotTimeWarp;
		this.HourglassTaken++;
		
		GameManager.AchievementManager.RefreshHourglassTaken(this.HourglassTaken);
	}
	
	public void GotBug()
	{
		// A bug extends the combo but leaves the invincible streak and KillSomeone unchanged.
		Score += Combo + (int)(Constants.ScoreGotBug * (1.0f + Combo / 10.0f));
		AddCombo();
	}

	
	private void AddCombo()
	{
		Combo++;
		GameManager.AchievementManager.NewCombo(Combo);
		GameManager.FX_Combo.PlayFX();
	}
	
	private void AddInvencibleKill()
	{
		// Kills made while the frog is invincible lengthen the streak, and any other kill sets it
		// back to zero.
		if (GameManager.Frog.State == FrogStateType.Invencible)
		{
			InvencibleKill++;
			GameManager.AchievementManager.RefreshInvencibleKill(InvencibleKill);
		}
		else
		{
			InvencibleKill = 0;
		}
	}

	public void Reset()
	{
		// ResetCombo also resets the combo effect, which clearing Combo alone would not do.
		ResetCombo();
		Score = 0;
		InvencibleKill = 0;
		HourglassTaken = 0;
		KillSomeone = false;
	}
}
