using UnityEngine;

/// <summary>
/// One manager of type T: ins answers the loaded object of T even before its Awake ran, and null
/// where none is loaded. A second copy (its scene loaded again) is dropped.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T ins
	{
		get
		{
			if(instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}

	protected void Awake()
	{
		if(ins != this)
			Destroy(gameObject);
	}
}
