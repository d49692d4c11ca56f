/*
 * Each physics step casts a ray up to 150 units against mask from the current position. It uses
 * the forward direction captured once in Awake and stores the hit distance, or 150 when nothing is
 * hit.
 */
using UnityEngine;

public class RangeCaster : MonoBehaviour 
{
	public LayerMask mask;
	public float distance = 150;
	RaycastHit hit;
	Ray ray;

	void Awake () 
	{
		ray.direction = transform.forward;
	}

	void FixedUpdate()
	{
		ray.origin = transform.position;
		if(Physics.Raycast(ray, out hit, 150,mask))
		{
			distance = hit.distance;
		}
		else
		{
			distance = 150;
		}
	}
}
