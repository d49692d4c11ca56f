/*
 * Handles collision effects and the networked horn and NOS actions for one car. Horn and NOS send
 * Photon RPCs to all clients. Their handlers either play the horn with a spot-light blink or
 * switch NOS on the RacingBody.
 */
using UnityEngine;

public class PlayerEffects : MonoBehaviour 
{
	[HideInInspector] RacingBody racingCar;
	[HideInInspector] public EffectsLight effectsLight;
	PhotonView photonView;
	private Coroutine lastCoroutine;

	void Awake()
	{
		racingCar = GetComponentInParent<RacingBody>();
		photonView = GetComponent<PhotonView>();
	}
	
		void OnCollisionEnter(Collision collision) 
		{
			racingCar.effectsAudio.HitSound();
			
			// Reads the other collider's name from the last contact point to tell whether the hit
			// was traffic.
			string objName = collision.contacts[collision.contacts.Length-1].otherCollider.name;
			if(objName == "TrafficCar")
			{
				// Only hits above 25 forward speed count as crashes. Only the owning client then
				// resets the miss streak and, in SoloCompetion mode, reports the crash.
				if(racingCar.velocity.z > 25)
				{
					racingCar.effectsAudio.CrashSound();
					if(photonView.isMine)
					{
						Singleton<NearColliders>.ins.Crash();
						
						if(Singleton<MnRoom>.ins.raceMode == RaceMode.SoloCompetion)
						{
							Singleton<MnDebug>.ins.Log("Destroy");
							SingletonP<MnClient>.ins.ClientCrash();
						}
					}
				}
			}
		}
		
	public void Horn()
	{
		photonView.RPC("rHorn", PhotonTargets.All);
	}
	
	[PunRPC] void rHorn()
	{
		racingCar.effectsAudio.HornSound();
		// Stopping the previous blink keeps two coroutines from toggling the same light at once.
		if(lastCoroutine != null)
			StopCoroutine(lastCoroutine);
		
		lastCoroutine = StartCoroutine(effectsLight.LightsSpotSignal());
	}
	
	public void NOS(bool value)
	{
		photonView.RPC("rNOS", PhotonTargets.All, value);
	}
	
	[PunRPC] void rNOS(bool value)
	{
		racingCar.NOS(value);
	}
}
