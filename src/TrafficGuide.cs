/*
 * Follows the bot's z position and picks the lane whose RangeCaster reports the longest clear
 * distance. It exposes that caster's x as targetX and the distance as maxRangeOfAll for BotDriver.
 * It picks again whenever the selected caster drops below rangeMin.
 */
using UnityEngine;
using System.Collections;

public class TrafficGuide : MonoBehaviour 
{
	public Transform botCar;
	public float targetX;
	
	public RangeCaster[] rangeCasters;
	public float rangeMin = 50;
	public float maxRangeOfAll = 75;
	int lastSelection;
	
	Vector3 tempPos;
	
	void Start () 
	{
		targetX = botCar.position.x;
		transform.position = new Vector3(0,0.5f,0);
		StartCoroutine(Routine());
	}
	
	void FixedUpdate () 
	{
		tempPos = transform.position;
		tempPos.z = botCar.position.z;
		transform.position = tempPos;
		if(rangeCasters[lastSelection].distance < rangeMin)
		{
			Steer();
		}
	}
	
	IEnumerator Routine()
	{
		Steer();
		yield return new WaitForSeconds(1);
	}
	
	void Steer()
	{
		// Strict greater-than keeps the first caster when distances tie. If every caster reads 0,
		// the selection and targetX stay as they were and maxRangeOfAll stays 0.
		maxRangeOfAll = 0;
		float bufferDist = 0;
		for(int i=0; i<rangeCasters.Length; i++)
		{
			bufferDist = rangeCasters[i].distance;
			if(bufferDist > maxRangeOfAll)
			{
				maxRangeOfAll = bufferDist;
				lastSelection = i;
				targetX = rangeCasters[i].transform.position.x;
			}
		}
	}
}
