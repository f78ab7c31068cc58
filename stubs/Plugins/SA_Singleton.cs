// Stand-in for the plugins' SA_Singleton<T> base: the one instance of T, made on first use on an
// object that is kept across level loads.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T current;

	public static T instance
	{
		get
		{
			if (current == null)
			{
				current = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(current.gameObject);
			}
			return current;
		}
	}
}
