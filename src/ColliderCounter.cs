/*
 * Counts trigger overlaps by adding one on enter and subtracting one on exit, so zero means the
 * zone is clear.
 */
using UnityEngine;

public class ColliderCounter : MonoBehaviour 
{
	public int colCount;

	void OnTriggerEnter(Collider other) 
	{
		colCount ++;
	}
	
	void OnTriggerExit(Collider other)
	{
		colCount --;
	}
}
