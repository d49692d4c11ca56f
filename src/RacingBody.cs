using UnityEngine;

/// <summary>
/// The bike's motion. gas and dir (-1..1) drive velocity, in the speed units of TrafficCar: the
/// Rigidbody moves at half of it per second. It moves only while a race runs.
/// </summary>
public class RacingBody : MonoBehaviour 
{
	public float gas;
	public float dir;
	public Vector3 velocity;
	public float minSpeed;
	public float maxSpeed;
	public float acceleration;
	public float steerSpeed;
	public float breakForce;
	public float gearPassTime;
	public float[] gearPassSpeeds;
	public float nosFactor = 1.3f;
	[HideInInspector] public EffectsAudio effectsAudio;
	[HideInInspector] public EffectsBody effectsBody;
	Rigidbody rigid;
	PhotonView view;
	bool nos;
	bool braking;
	int gear;
	float gearTimer;

	void Awake()
	{
		rigid = GetComponent<Rigidbody>();
		view = GetComponent<PhotonView>();
	}

	void FixedUpdate()
	{
		MnRace race = Singleton<MnRace>.ins;
		if(!race || !race.isStarted || race.isEnded)
		{
			rigid.velocity = Vector3.zero;
			return;
		}

		Speed();
		Gear();
		Brake();
		// A far rider's bike keeps the sideways speed its stream sent.
		if(!view || view.isMine)
			velocity.x = dir * steerSpeed;
		rigid.velocity = velocity * 0.5f;
	}

	/// <summary>
	/// Gas adds acceleration a step up to the top speed, except while a gear shifts; braking takes
	/// breakForce a step; otherwise the speed eases back. Never under minSpeed.
	/// </summary>
	void Speed()
	{
		float topSpeed = nos ? maxSpeed * nosFactor : maxSpeed;
		gearTimer -= Time.deltaTime;
		if(gas < 0)
		{
			velocity.z += breakForce * gas;
		}
		else if(gas > 0 && velocity.z < topSpeed)
		{
			if(gearTimer <= 0)
				velocity.z = Mathf.Min(velocity.z + acceleration * gas, topSpeed);
		}
		else
		{
			velocity.z = Mathf.Lerp(velocity.z, gas > 0 ? topSpeed : minSpeed, Time.deltaTime);
		}
		velocity.z = Mathf.Max(velocity.z, minSpeed);
	}

	/// <summary>
	/// Passing a gear speed upward shifts: a pause in acceleration, the gear sound and an exhaust
	/// shot. The engine's pitch follows the speed within the gear.
	/// </summary>
	void Gear()
	{
		int next = 0;
		while(next + 1 < gearPassSpeeds.Length && velocity.z >= gearPassSpeeds[next + 1])
			next++;

		if(next > gear)
		{
			gearTimer = gearPassTime;
			effectsAudio.GearSound();
			foreach(BuilderExhaust exhaust in effectsBody.builderExhaust)
			{
				if(exhaust)
					exhaust.OneShot();
			}
		}
		gear = next;

		float low = gearPassSpeeds[gear];
		float high = gear + 1 < gearPassSpeeds.Length ? gearPassSpeeds[gear + 1] : low * 2;
		effectsAudio.EnginePitch(1 + (velocity.z - low) / (high - low));
	}

	void Brake()
	{
		bool now = gas < 0;
		if(now && !braking)
			effectsAudio.SpeedBreak(true);
		if(now != braking)
			effectsAudio.BrakeSound(now);
		effectsAudio.SkidSound(now && velocity.z > maxSpeed * 0.5f);
		braking = now;
	}

	/// <summary>
	/// Raises the top speed by nosFactor and runs the exhaust's emission until NOS(false).
	/// </summary>
	public void NOS(bool value)
	{
		nos = value;
		foreach(BuilderExhaust exhaust in effectsBody.builderExhaust)
		{
			if(exhaust)
				exhaust.Emission(value);
		}
	}
}
