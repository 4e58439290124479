public class Tooltip<T> : SingletonMonoBehaviour<Tooltip<T>>
{
	public T tip;

	// Clears the shown tip.
	public void Reset()
	{
		tip = default(T);
	}
}
