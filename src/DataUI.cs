/// <summary>
/// Represents a set of general purpose interfaces for each kind of instance that then
/// get wired up to the UnityEditor inspector
/// </summary>

public interface DataUI<T>
{
	/// <summary>
	/// A class can implement DataUI for several types T, with one SetData for each.
	/// </summary>
	void SetData(T data);
}
