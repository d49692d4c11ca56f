/*
 * Reports a near miss whenever a collider named "TrafficCar" enters this trigger.
 */
using UnityEngine;

public class MissCollider : MonoBehaviour 
{
	public NearColliders nearColliders;
	
	
	void OnTriggerEnter( Collider other)
	{
		if(other.name == "TrafficCar")
			nearColliders.Miss();
	}
}
