using UnityEngine;

/// <summary>
/// Singleton on a Photon behaviour, for managers that use their photonView.
/// </summary>
public class SingletonP<T> : Photon.MonoBehaviour where T : MonoBehaviour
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
