/// <summary>
/// Gameplay tips handed out one after another, starting over after the last.
/// </summary>
public class TipManager
{
	private readonly StringsKeys[] _tips =
	{
		StringsKeys.TipEatBugToGetInvencibility,
		StringsKeys.TipCombo,
		StringsKeys.TipHourglass,
		StringsKeys.TipAlligator,
		StringsKeys.TipBugsGiveLives
	};
	private int _next;

	public string NextTip()
	{
		string tip = Strings.Get(_tips[_next]);
		_next = (_next + 1) % _tips.Length;
		return tip;
	}

	public string EatBugToGetInvencibility
	{
		get { return Strings.Get(StringsKeys.TipEatBugToGetInvencibility); }
	}
}
