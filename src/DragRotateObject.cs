/*
 * Passes drags and presses to a RotateTarget, mapping vertical drag to negated x rotation and
 * horizontal drag to y rotation.
 */
using UnityEngine;

public class DragRotateObject : MonoBehaviour {
	public RotateTarget target;
	Vector3 deltaN;
	
	void Start() {
		OnPress(false);
	}
	
	void OnDrag(Vector2 delta) {
		deltaN.x = -delta.y;
		deltaN.y = delta.x;
		target.Rotate(deltaN);
	}
	
	void OnPress(bool pressed) {
		target.Selected(pressed);
	}
}
