/*
 * Drives a car's light objects. Index 0 is the spot light, and indices 1 and 2 swap every physics
 * step so that 2 shows only while gas is negative. Start links this component on PlayerEffects and
 * turns the spot on outside races, and a coroutine blinks the spot.
 */
using UnityEngine;
using System.Collections;

public class EffectsLight : MonoBehaviour 
{
	public GameObject[] lights;
	RacingBody racingCar;

	void Start () 
	{
		racingCar = GetComponentInParent<RacingBody>();
		if(!racingCar)
		{
			enabled = false;
			return;
		}

		GetComponentInParent<PlayerEffects>().effectsLight = this;
		
		if(Singleton<MnRace>.ins==null)
		{
			LightsSpot(true);
		}
	}
	
	void FixedUpdate()
	{
		if(racingCar.gas < 0)
		{
			LightsBrake(true);
		}
		else
		{
			LightsBrake(false);
		}
	}
	
	public void LightsSpot(bool value)
	{
		lights[0].SetActive(value);
	}
	
	public void LightsBrake(bool value)
	{
		lights[1].SetActive(!value);
		lights[2].SetActive(value);
	}
	
	public IEnumerator LightsSpotSignal()
	{
		float signalT = 0.4f;
		float timer = 0;
		// Advances in 0.4-second steps until 1.6 seconds have passed, flipping the spot at each
		// step.
		while(timer < signalT*4)
		{
			timer+=signalT;
			lights[0].SetActive(!lights[0].activeSelf);
			yield return new WaitForSeconds(signalT);
		}
		yield return null;
	}
}
