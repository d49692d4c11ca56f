/*
 * Moves a traffic car forward at a random cruise speed and slows it toward minSpeed while its
 * front trigger is occupied. Now and then it changes to an adjacent lane when the chosen side
 * trigger is clear. Each physics step rebuilds the rigidbody velocity from a sideways correction
 * toward targetX plus the forward speed. Pausing disables the component and makes the rigidbody
 * kinematic.
 */
using UnityEngine;
using System.Collections;

public class TrafficCar : MonoBehaviour 
{
	public Vector3 velocity;
	private Vector3 localVelocity;
	
	public Rigidbody rigid;
	
	public ColliderCounter colF;
	public ColliderCounter[] sideCol;
	public bool isSteering;
	public float targetX;
	
	public float minSpeed = 35;
	public float defSpeed = 45;
	public float maxSpeed = 60;
	public int steerChange = 25;
	
	public GameObject[] lightGroup; 

	void Awake()
	{
		lightGroup[0].SetActive(true);
		lightGroup[1].SetActive(false);
		lightGroup[2].SetActive(false);
		
		RandomLight();
	}
	
	void RandomLight()
	{
		if(Singleton<MnRoom>.ins.raceMode != RaceMode.SoloCompetion)
		{
			lightGroup[0].SetActive(true);
			// Random.Range(0,6) yields 0 to 5, so about one car in six turns on both indicator
			// lights here.
			int no = Random.Range(0,6);
			if(no == 1)
			{
				lightGroup[1].SetActive(true);
				lightGroup[2].SetActive(true);
			}
				
		}
	}

	void Start () 
	{
		// The cruise speed is drawn between the inspector defSpeed and maxSpeed, which is 45 to 60
		// with the defaults.
		defSpeed = Random.Range(defSpeed, maxSpeed);
		velocity.z = defSpeed;
		
		targetX = transform.position.x;
		StartCoroutine(CheckSteer());
	}
	
	void FixedUpdate () 
	{
		localVelocity = Vector3.zero;
		Steer();
		Drive();
	}
	
	
	void Drive()
	{
		if(colF.colCount > 0)
		{
			velocity.z = Mathf.Lerp(velocity.z, minSpeed, Time.deltaTime);
		}
		else
		{
			// Clear again: ease back toward its cruise speed.
			velocity.z = Mathf.Lerp(velocity.z, defSpeed, Time.deltaTime);
		}
		
		// Forward speed is halved when applied, so a cruise value of 50 moves the body at 25 units
		// per second.
		localVelocity += transform.forward * velocity.z * 0.5f;
		rigid.velocity = localVelocity;
	}
	
	void Steer()
	{
		// Sideways speed is half the remaining gap, so a gap of 2 units gives 1. Within 0.04 units
		// the car snaps to targetX and the lane change ends.
		velocity.x = (targetX - transform.position.x)*0.5f;
		if(Mathf.Abs(velocity.x) > 0.02f)
		{
			localVelocity.x += velocity.x;
		}
		else
		{
			Vector3 pos = transform.position;
			pos.x = targetX;
			transform.position = pos;
			isSteering = false;
		}
		
		// An indicator lights once sideways speed passes 0.3, which means a remaining gap of more
		// than 0.6 units.
		lightGroup[1].SetActive(velocity.x < -0.3f);
		lightGroup[2].SetActive(velocity.x > 0.3f);
	}
	
	IEnumerator CheckSteer()
	{
		yield return new WaitForSeconds(1);
		while(true)
		{
			if(!isSteering)
			{
				// Picks side 0 or 1, then changes lane with steerChange percent odds, 25 by
				// default, but only if that side is empty.
				int colNo = Random.Range(0, 2);
				if(sideCol[colNo].colCount == 0 && Random.Range(0, 100) < steerChange)
				{
					isSteering = true;
					targetX = sideCol[colNo].transform.position.x;
				}
			}
			
			yield return new WaitForSeconds(1);
		}
		
	}
	
	public void OnGamePause(object value)
	{
		bool boolValue = (bool)value;
		enabled =! boolValue;
		rigid.isKinematic = boolValue;
	}
}
