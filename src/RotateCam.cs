/*
 * Turns the object by a speed-scaled delta, x about the y axis and negated y about x, clamping
 * each angle between min and max.
 */
using UnityEngine;

public class RotateCam : MonoBehaviour {
	public float speed = 1f;
	public Vector2 min;
	public Vector2 max;

	public void Rotate(Vector3 delta) {
		Vector3 euler = transform.localEulerAngles;
		delta *= speed;
		euler.x -= delta.y;
		euler.y += delta.x;
		
		euler.x = MyMathf.ClampAngle(euler.x, min.x, max.x);
		euler.y = MyMathf.ClampAngle(euler.y, min.y, max.y);
		
		transform.localEulerAngles = euler;
	}
}
