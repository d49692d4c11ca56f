/*
 * Sets the starting active state in Awake, then schedules a flip after delay that reschedules
 * itself every toggleTime seconds.
 */
using UnityEngine;

public class ToggleCoroutine : MonoBehaviour 
{
	public bool startState;
	public float delay = 1f;
	public float toggleTime = 1f;
	
	void Awake () 
	{
		gameObject.SetActive(startState);
		Invoke("Invoke", delay);
	}
	
	void Invoke()
	{
		gameObject.SetActive(!gameObject.activeSelf);
		Invoke("Invoke", toggleTime);
	}
}
