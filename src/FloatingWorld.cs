using UnityEngine;

/// <summary>
/// Makes the bike's floating avatar from MnAssets.floatingUI and keeps it over the bike.
/// </summary>
public class FloatingWorld : MonoBehaviour 
{
	public FloatingUI floatingUI;

	void Awake()
	{
		GameObject obj = Instantiate(Singleton<MnAssets>.ins.floatingUI);
		obj.transform.SetParent(transform);
		obj.transform.Reset();
		floatingUI = obj.GetComponent<FloatingUI>();
	}
}
