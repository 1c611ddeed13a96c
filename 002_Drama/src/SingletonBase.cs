using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components. Instance is set when the component wakes (the
/// newest one wins) and cleared when that one is destroyed; it is never created on demand, so
/// "Instance != null" means the object exists.
/// </summary>
public abstract class SingletonBase<T> : MonoBehaviour where T : SingletonBase<T>
{
	private static T s_instance;

	public static T Instance { get { return s_instance; } }

	protected virtual void Awake()
	{
		s_instance = (T)this;
		OnSingletonAwake();
	}

	protected virtual void OnDestroy()
	{
		if (!ReferenceEquals(s_instance, this)) return;
		OnSingletonDestroy();
		s_instance = null;
	}

	protected virtual void OnSingletonAwake() { }

	protected virtual void OnSingletonDestroy() { }
}
