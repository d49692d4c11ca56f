/*
 * Raises onEnter or onExit when a trigger collider enters or leaves and its name matches otherName
 * or, failing that, its tag matches otherTag. A match fires the event once.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnPhysics : MonoBehaviour {
	public UnityEvent onEnter;
	public UnityEvent onExit;
	
	public string otherName = "null";
	public string otherTag = "null";
	
	void OnTriggerEnter(Collider other) {
		if (other.name == otherName) {
			onEnter.Invoke();
		} else if (other.tag == otherTag) {
			onEnter.Invoke();
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.name == otherName) {
			onExit.Invoke();
		} else if (other.tag == otherTag) {
			onExit.Invoke();
		}
	}
}
