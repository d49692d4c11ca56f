/*
 * Turns a pointer dragged around a pivot into a wheel angle. Each drag step adds the change in the
 * pointer's angle about the pivot's screen point, then clamps the total to min..max or wraps it.
 * ApplyAngle then rotates the pivot, maps the angle to value and fires the trigger. When released
 * with isLerp on, Update eases the angle back to defValue.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIWheel : MonoBehaviour {
	public Transform pivot;
	public float defValue;
	
	public float angle;
	public float value;
	public float normalValue;

	public float min = -360;
	public float max = 360;
	
	public bool isLooping;
	public bool isLerp;
	public float lerpSpeed = 3f;
	
	bool isPressed;
	
	Vector2 pivotPos;
	float prevAngle;
	
	public SingleTrigger trigger;
	
	void OnPress(bool pressed) {
		isPressed = pressed;
	}
	
	void OnDragStart() {
		pivotPos = UICamera.currentCamera.WorldToScreenPoint(pivot.transform.position);
		prevAngle = 0f;
	}
	void OnDrag() {
		// Takes the unsigned angle from screen up and negates it right of the pivot, giving a
		// range of -180..180.
		float tmpValue = Vector2.Angle(Vector2.up, UICamera.currentTouch.pos - pivotPos);
		if (UICamera.currentTouch.pos.x > pivotPos.x) {
			tmpValue *= -1f;
		}
		
		//new circle
		if (prevAngle == 0f) {
			prevAngle = tmpValue;
		}
		
		float dragValue = tmpValue - prevAngle;
		
		prevAngle = tmpValue;
		
		// Corrects jumps across the ±180 seam. For example, going from 170 to -170 gives -340,
		// which becomes 20.
		if (dragValue > 180f) {
			dragValue -= 360f;
		} else if (dragValue < -180f) {
			dragValue += 360f;
		}	
		
		angle += dragValue;

		if (!isLooping) {
			angle = Mathf.Clamp(angle, min, max);
		} else {
			angle += 360f;
			angle %= 360f;
		}
		
		ApplyAngle(angle);
	}
	
	void Update() {
		if (!isPressed && isLerp) {
			if (Mathf.Abs(angle - defValue) > 1f) {
				angle = Mathf.Lerp(angle, defValue, Time.unscaledDeltaTime * lerpSpeed);
				ApplyAngle(angle);
			} else {
				if (angle != defValue) {
					ApplyAngle(defValue);
				}
			}
		}
	}

	public void SetAngle(float _angle) {
		Vector3 angle = pivot.localEulerAngles;
		
		this.angle = _angle;
		angle.z = _angle;
		
		pivot.localEulerAngles = angle;
	}
	
	public void ApplyAngle(float _angle) {
		SetAngle(_angle);
		
		//wheel value
		value = MyMathf.Normalize(1f, -1f, min, max, _angle);
		
		trigger.OnCall();
	}
}
