using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance: the one in the scene, or one made on its own object, which
/// survives scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T ms_Instance;

	public static T instance
	{
		get
		{
			if (ms_Instance == null)
			{
				ms_Instance = FindObjectOfType<T>();
				if (ms_Instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					ms_Instance = go.AddComponent<T>();
				}
			}
			return ms_Instance;
		}
	}

	protected virtual void Awake()
	{
		if (ms_Instance == null)
			ms_Instance = (T)this;
		Initialize();
	}

	protected virtual void Initialize()
	{
	}
}
