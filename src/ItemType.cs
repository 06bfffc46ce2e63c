/// <summary>
/// The store items; each name is part of the item's saved id.
/// </summary>
public enum ItemType
{
	BabyMode,
	HardMode,
	MoreHourglassProbability,
	MoreHourglassTime,
	MoreInvincibleProbability,
	MoreInvincibleTime,
	MoreTong,
	OneMoreLive
}
