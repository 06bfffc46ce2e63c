namespace FrozenFramework.ReusableObject
{
	/// <summary>
	/// An object kept by a ReusableObjectsFactory: risen, activated by its user, and given back to
	/// the factory from its own Deactivate.
	/// </summary>
	public interface IReusableObject<T>
	{
		T Type { get; }

		void Activate();

		void Deactivate();

		bool IsActive { get; }
	}
}
