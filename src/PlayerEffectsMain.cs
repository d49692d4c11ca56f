/*
 * Broadcasts a "Shake" effect message whenever this object collides with something.
 */
using UnityEngine;

public class PlayerEffectsMain : MonoBehaviour 
{
	void OnCollisionEnter(Collision collision)
	{
		Messenger<string>.Broadcast("Effect","Shake");
	}
}
