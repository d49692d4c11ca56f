/*
 * Keeps an eased rotation. Input and auto-spin add to a velocity that decays each frame, and that
 * velocity accumulates into a clamped target angle. The transform then eases toward the target.
 */
using UnityEngine;

public class RotateTarget : MonoBehaviour {
	public float speed = 1f;
	public Vector2 min;
	public Vector2 max;
	
	public bool autoRotate = true;
	public Vector3 autoSpeed;
	
	bool isSelected;
	bool isFocus;
	
	Vector3 targetEuler;
	Vector3 lastDelta;
	
	void Start() {
		targetEuler = transform.localEulerAngles;
	}
	
	/// <summary>
	/// Releasing the selection clears focus as well, which lets auto-rotation resume.
	/// </summary>
	public void Selected(bool value) {
		isSelected = value;
		
		//focus select
		isFocus = value;
	}
	
	void Update() {
		lastDelta = Vector3.Lerp(lastDelta, Vector3.zero, Time.deltaTime * 2f);
		
		if (autoRotate) {
			AutoRotate();
		}
		
		RotateNormalized(lastDelta * Time.deltaTime);
	}
	
	void AutoRotate() {
		if (!isSelected && !isFocus) {
			//auto rotate
			lastDelta += autoSpeed;
		}
	}
	
	public void Rotate(Vector3 delta) {
		lastDelta += delta * speed;
	}
	
	void RotateNormalized(Vector3 delta) {
		targetEuler += delta;
		
		targetEuler.x = MyMathf.ClampAngle(targetEuler.x, min.x, max.x);
		targetEuler.y = MyMathf.ClampAngle(targetEuler.y, min.y, max.y);
		
		transform.localEulerAngles = MyVector3.LerpAngle(transform.localEulerAngles, targetEuler, Time.deltaTime * 2f);
	}
	
	/// <summary>
	/// Focus stays set until Selected(false) clears it, so auto-rotation stays paused after this
	/// snap.
	/// </summary>
	public void SetAngle(Vector3 angle) {
		isFocus = true;
		targetEuler = angle;
		lastDelta = Vector3.zero;
	}
}
