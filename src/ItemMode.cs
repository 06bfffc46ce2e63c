/// <summary>
/// A Skill is bought level by level; a Consumable stacks.
/// </summary>
public enum ItemMode
{
	Skill,
	Consumable
}
