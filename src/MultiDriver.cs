/*
 * Streams the RacingBody's gas and velocity through Photon. Sender and receiver both run this
 * method, so the fields stay in the same order on both sides.
 */
using UnityEngine;

public class MultiDriver : Photon.MonoBehaviour 
{
	RacingBody racingCar;
	
	void Awake()
	{
		racingCar = GetComponent<RacingBody>();
	}
	
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		stream.Serialize(ref racingCar.gas);
		stream.Serialize(ref racingCar.velocity);
	}
}
