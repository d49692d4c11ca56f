/*
 * Assigns one of the listed materials at random on Awake. Random.Range with integers excludes the
 * upper bound, so every index is reachable.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour 
{
	public Material[] materials;
	
	void Awake () 
	{
		GetComponent<MeshRenderer>().material = materials[Random.Range(0,materials.Length)];
	}
}
