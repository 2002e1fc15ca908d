using UnityEngine;

/// <summary>
/// Gives the scene's one component of type T: the active object that holds it, or else a new
/// object named after T that is made to hold it.
/// </summary>
public class SingletonForScripts<T> : MonoBehaviour where T : Component
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance (from a scene that was unloaded) equals null, so it is found again.
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}
