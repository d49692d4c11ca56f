using UnityEngine;

/// <summary>
/// Singleton on a Photon behaviour, for managers that use their photonView; ins is Singleton's.
/// </summary>
public class SingletonP<T> : Photon.MonoBehaviour where T : MonoBehaviour
{
	public static T ins
	{
		get
		{
			return Singleton<T>.ins;
		}
	}

	protected void Awake()
	{
		if(ins != this)
			Destroy(gameObject);
	}
}
