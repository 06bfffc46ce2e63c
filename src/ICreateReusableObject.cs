namespace FrozenFramework.ReusableObject
{
	/// <summary>
	/// Makes a new object of a type when the factory's pool has none to hand out.
	/// </summary>
	public interface ICreateReusableObject<T>
	{
		IReusableObject<T> Create(T type);
	}
}
