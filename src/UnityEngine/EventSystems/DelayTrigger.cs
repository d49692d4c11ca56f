/*
 * Invokes delayedCall delayTime scaled-time seconds after each Call. Calls run independently, so
 * two calls within the delay fire the event twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	[AddComponentMenu("Event/Delayed Trigger")]
	public class DelayTrigger : MonoBehaviour {
		public UnityEvent delayedCall;
		public float delayTime = 1f;
		
		public void Call() {
			StartCoroutine(DelayedCall());
		}
		
		IEnumerator DelayedCall() {
			yield return new WaitForSeconds(delayTime);
			
			delayedCall.Invoke();
			
			yield return null;
		}
	}
}
