/// <summary>
/// The achievements; the value is the achievement's id for OpenFeint, and the name is part of its
/// saved key.
/// </summary>
public enum AchievementType
{
	ILikeBugs,
	IToldYouILikeBugs,
	EatALLTheBugs,
	EasyJumper,
	CrazyJumper,
	MasterJumper,
	BestFrogInTheWorld,
	SpreadTheWord,
	Pitfaller,
	PondRuler,
	WaterMaster,
	KingOfTheLake,
	Unstoppable,
	BornToKill,
	JustLikeCNorris,
	ResurectionPowers,
	ExtraLivesAreSOHelpful,
	IWillLiveForever,
	APeacefulFrog,
	APeacefulNINJAFrog,
	TimeManager,
	TimeMaster,
	LikeDrBrown,
	DeveloperFan,
	ShoppingLover,
	SecretSoccer,
	BalloonBoom
}
