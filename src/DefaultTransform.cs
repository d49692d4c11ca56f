/*
 * Records local position, rotation and scale in Awake and applies later changes relative to them.
 * Position and rotation offsets are added, while scale multiplies each axis.
 */
using UnityEngine;

public class DefaultTransform : MonoBehaviour {
	[HideInInspector]
	public Vector3 defaultPos;
	[HideInInspector]
	public Vector3 defaultRot;
	[HideInInspector]
	public Vector3 defaultScale = Vector3.one;
	
	void Awake() {
		defaultPos = transform.localPosition;
		defaultRot = transform.localEulerAngles;
		defaultScale = transform.localScale;
	}
	
	public void Position(Vector3 pos) {
		transform.localPosition = defaultPos + pos;
	}
	public void Rotation(Vector3 rot) {
		transform.localEulerAngles = defaultRot + rot;
	}
	public void Scale(Vector3 scale) {
		transform.localScale = Vector3.Scale(defaultScale, scale);
	}
	
	/// <summary>
	/// Zero offsets and unit scale restore the values captured in Awake.
	/// </summary>
	public void ResetToDefault() {
		Position(Vector3.zero);
		Rotation(Vector3.zero);
		Scale(Vector3.one);
	}
}
