/*
 * Sets the parent RacingBody's tuning on Awake from shared defaults. Top speed, acceleration and
 * steering are each scaled by one plus this asset's factor, and the other values are copied
 * unchanged.
 */
using UnityEngine;
namespace DefaultValues
{
	public static class RacingBody
	{
		public static float minSpeed = 12.5f;
		public static float maxSpeed = 50f;
		public static float acceleration = 0.2f;
		public static float steerSpeed = 10f;
		public static float breakForce = 1.5f;
		public static float gearPassTime = 0.4f;
		/// <summary>
		/// Every body receives this same array reference, so changing gearPassSpeeds on one body
		/// changes it for all of them.
		/// </summary>
		public static float[] gearPassSpeeds = {0f,25f,37.5f,51f,65f,75f,85f,100f,125f,150f,175f,200f};
	}
}

public class AssetBody : AssetBaseM 
{
	public float speed = 0.5f;
	public float acceleration = 0.5f;
	public float steerSpeed = 0.5f;
	
	void Awake()
	{
		Set();
	}
	
	void Set()
	{
		RacingBody racingBody = GetComponentInParent<RacingBody>();

		racingBody.minSpeed = DefaultValues.RacingBody.minSpeed;
		// With speed 0.5, top speed becomes 50 * 1.5 = 75. Acceleration 0.5 likewise gives 0.2 *
		// 1.5 = 0.3.
		racingBody.maxSpeed = DefaultValues.RacingBody.maxSpeed * (1+speed);
		racingBody.acceleration = DefaultValues.RacingBody.acceleration * (1+acceleration);
		racingBody.steerSpeed = DefaultValues.RacingBody.steerSpeed * (1+steerSpeed);
		
		racingBody.breakForce = DefaultValues.RacingBody.breakForce;
		racingBody.gearPassTime = DefaultValues.RacingBody.gearPassTime;
		racingBody.gearPassSpeeds = DefaultValues.RacingBody.gearPassSpeeds;
	}
}
