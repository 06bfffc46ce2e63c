/// <summary>
/// The saved values' keys (the names are the keys).
/// </summary>
public enum PlayerPrefsKeys
{
	Coins,
	IsMute,
	HasNoAds,
	LastPlayedDate,
	ConsecutiveDays,
	AcceptedRobotDIR,
	BackFromStore,
	DoneScoreCount,
	HighScoreBabyTilt,
	HighScoreBabyTouch,
	TutorialTiltPlayed,
	TutorialTouchPlayed
}
