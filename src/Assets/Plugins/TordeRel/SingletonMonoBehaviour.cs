using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	// The live instance; one is created when the scenes hold none.
	public static T Instance
	{
		get
		{
			if (!DoesInstanceExist())
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	// Looks for a live instance without creating one.
	public static bool DoesInstanceExist()
	{
		if (_instance == null)
		{
			_instance = (T)FindObjectOfType(typeof(T));
		}
		return _instance != null;
	}

	protected virtual void Awake()
	{
		_instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
