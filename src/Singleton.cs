/*
 * Lazily finds and caches one live instance per MonoBehaviour type; Destroy clears the cache.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}

			return instance;
		}
	}

	public void Destroy()
	{
		instance = null;
	}
}
