/*
 * Copies MnInput's vertical and horizontal values into the RacingBody every physics step, and
 * points the main camera at that body on Awake. Horn and NOS pass straight through to
 * PlayerEffects.
 */
using UnityEngine;

public class PlayerDriver : Singleton<PlayerDriver> 
{
	RacingBody racingBody;
	PlayerEffects playerEffects;
	
	public PlayerDriver()
	{
	}
	
	void Awake () 
	{
		base.Awake();
		
		racingBody = GetComponent<RacingBody>();
		playerEffects = GetComponent<PlayerEffects>();
		Singleton<MnMainCam>.ins.SetTarget(racingBody);
	}
	
	void FixedUpdate () 
	{
		
		racingBody.gas = Singleton<MnInput>.ins.vertical;
		racingBody.dir =  Singleton<MnInput>.ins.horizontal;
	}
	
	public void Horn()
	{
		playerEffects.Horn();
	}
	
	public void NOS(bool value)
	{
		playerEffects.NOS(value);
	}
}
