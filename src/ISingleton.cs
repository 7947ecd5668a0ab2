/*
 * Provides lazy single instances: a MonoBehaviour one, found in the scene or created on a
 * persistent object, and a plain-class one built with new.
 */
using UnityEngine;

public class ISingleton<T> : MonoBehaviour where T : MonoBehaviour
{

	static object _lock = new object();

	static T instance;

	public static T Instance
	{
		get
		{
			lock (_lock)
			{
				if (instance == null)
				{
					// An object already in the scene is reused as it is and is not marked
					// DontDestroyOnLoad.
					instance = FindObjectOfType(typeof(T)) as T;

					if (instance == null)
					{
						GameObject gameObject = new GameObject();
						instance = gameObject.AddComponent<T>();

						gameObject.name = "(singleton) " + typeof(T).ToString();
						DontDestroyOnLoad(gameObject);

						Debug.Log(gameObject.name + " Created");
					}
				}


			}
			if (instance == null) Debug.LogError("Singleton is null!");
			return instance;
		}
	}

	public static bool IsCreated()
	{
		return instance != null;
	}
}



public abstract class ISingletonWithoutMono<T> where T : new()
{
	public static T ms_kMyInstance;

	protected ISingletonWithoutMono()
	{
	}
	

	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static T GetInstance()
	{
		// Not locked, unlike the MonoBehaviour version.
		if (ms_kMyInstance == null) ms_kMyInstance = new T();
		return ms_kMyInstance;
	}
}
