/*
 * Moves the object along local z from min to max as its forward axis lines up with world forward.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
	public float min;
	public float max;
	
	float dot = 1f;
	Vector3 pos;
	
	void Update() {
		dot = Mathf.Lerp(dot, Mathf.Abs(Vector3.Dot(transform.forward, Vector3.forward)), Time.deltaTime * 2f);
		
		pos.z = Mathf.Lerp(min, max, dot);
		transform.localPosition = pos;
	}
}
