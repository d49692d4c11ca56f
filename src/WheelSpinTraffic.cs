/*
 * Rotates the object by speed every frame. The component is disabled outside a race or at quality
 * levels 0 and 1.
 */
using UnityEngine;

public class WheelSpinTraffic : MonoBehaviour 
{
	public Vector3 speed;
	
	void Awake () 
	{
		if(Singleton<MnRace>.ins==null)
		{
			enabled = false;
		}
		
		if(QualitySettings.GetQualityLevel()<=1)
			enabled=false;
	}
	
	void Update () 
	{
		transform.Rotate(speed);
	}
}
