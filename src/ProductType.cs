/// <summary>
/// Which edition of the game this build is.
/// </summary>
public enum ProductType
{
	Free
}
