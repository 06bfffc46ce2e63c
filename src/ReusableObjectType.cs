/// <summary>
/// The kinds of pooled objects the ReusableObjectsFactory hands out.
/// </summary>
public enum ReusableObjectType
{
	Frog,
	Lilypad,
	Bird,
	Eagle,
	Bug,
	Alligator,
	Hourglass,
	Pufferfish,
	SoccerBall,
	GaviaoFeather,
	JaburuFeather,
	WaterParticle,
	StarPower,
	Wave,
	WaveLateral
}
