/*
 * Exposes the Awake, Start, enable, disable and destroy lifecycle messages as inspector events. It
 * also adds onCall for triggering from code, as UIWheel does whenever it applies an angle.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	[AddComponentMenu("Event/Single Trigger")]
	public class SingleTrigger : MonoBehaviour {
		public UnityEvent onAwake;
		public UnityEvent onStart;
		public UnityEvent onEnable;
		public UnityEvent onDisable;
		public UnityEvent onDestroy;
		public UnityEvent onCall;
		
		void Awake() {
			onAwake.Invoke();
		}
		
		void Start() {
			onStart.Invoke();
		}
		
		void OnEnable() {
			onEnable.Invoke();
		}
		
		void OnDisable() {
			onDisable.Invoke();
		}
		
		void OnDestroy() {
			onDestroy.Invoke();
		}
		
		public void OnCall() {
			onCall.Invoke();
		}
	}
}
