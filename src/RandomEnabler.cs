/*
 * Deactivates every object in objs, then reactivates one picked at random, so objs needs at least
 * one entry.
 */
using UnityEngine;

public class RandomEnabler : MonoBehaviour {
	public GameObject[] objs;
	
	public void RandomEnable() {
		//disabled all
		for (int i = 0; i < objs.Length; i++) {
			objs[i].SetActive(false);
		}
		
		//random enable
		objs[Random.Range(0, objs.Length)].SetActive(true);
	}
}
