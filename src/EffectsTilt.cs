/*
 * Tilts the car from the parent RacingBody's motion. FixedUpdate computes a target pitch from gas
 * and a roll from sideways velocity. LateUpdate eases the body toward that target and rolls this
 * transform four times as far in the opposite direction.
 */
using UnityEngine;

public class EffectsTilt : MonoBehaviour 
{
	RacingBody racingCar;
	Vector3 speedEuler;
	public Transform body;
	Vector3 curPivotEuler;
	Vector3 curBodyEuler;

	void Start () 
	{
		racingCar = GetComponentInParent<RacingBody>();
		if(!racingCar)
		{
			enabled = false;
			return;
		}
	}
	
	void FixedUpdate () 
	{
		TargetEuler();
	}
	
	void LateUpdate()
	{
		BodyEuler();
	}
	
	void TargetEuler()
	{
		speedEuler.x = racingCar.gas * -4;
		speedEuler.z = racingCar.velocity.x * Time.timeScale * 0.5f;
		
		// When time is scaled, the roll is raised by 1.5. For example, velocity.x of 4 at
		// timeScale 0.5 gives 4 * 0.5 * 0.5 * 1.5 * 0.5 = 0.75.
		if(Time.timeScale != 1)
			speedEuler.z *= 1.5f;
			
		speedEuler *= 0.5f; //diminish%
	}
	
	void BodyEuler()
	{
		// Skipped at timeScale 0, so the pose holds still while paused.
		if(Time.timeScale>0)
		{
			curBodyEuler = Vector3.Lerp(curBodyEuler, speedEuler, 10 * Time.deltaTime);
			body.localEulerAngles = curBodyEuler;
		
			transform.localEulerAngles = new Vector3(0, curBodyEuler.z*0, curBodyEuler.z * -4);
		}
	}
}
