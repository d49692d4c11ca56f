/*
 * Drives an AI RacingBody each physics step from four trigger counters and its own clone of a
 * TrafficGuide, which Start creates and points at this bot. Vertical sets gas to 1, 0 or -1, and
 * Horizontal steers toward the guide's chosen lane.
 */
using UnityEngine;

public class BotDriver : MonoBehaviour 
{
	public float gas;
	public float dir;
	public ColliderCounter colN;
	public ColliderCounter colBr;
	public ColliderCounter colL;
	public ColliderCounter colR;
	public TrafficGuide guide;
	RacingBody racingCar;
	
	void Start () 
	{
		racingCar = GetComponentInParent<RacingBody>();
		if(!racingCar)
		{
			enabled = false;
			return;
		}

		GameObject trafGui = Instantiate(guide.gameObject);
		guide = trafGui.GetComponent<TrafficGuide>();
		guide.botCar = transform;
	}
	
	void FixedUpdate () 
	{
		Vertical();
		Horizontal();
	}
	
	void Vertical()
	{
		if(colN.colCount == 0)
			gas = 1;
		else
			gas = 0;
			
		// Later checks override earlier ones, so a short guide range or an occupied brake zone
		// reverses gas even when the front zone is clear.
		if(guide.maxRangeOfAll < 15)
		{
			gas = -1;
		}
		
		if(colBr.colCount != 0)
			gas = -1;
			
		racingCar.gas = gas;
	}
	
	void Horizontal()
	{
		// A lane 3 units to the left gives -3, which is clamped to -1 and then halved to -0.5 on
		// the car.
		dir = Mathf.Clamp(guide.targetX - racingCar.transform.position.x, -1,1);
		
		if(dir<0 && colL.colCount != 0)
			dir = 0;
		else if(dir>0 && colR.colCount != 0)
			dir = 0;
		
		racingCar.dir = dir*0.5f;
	}
}
