/*
 * Switches between two groups of objects. True activates true_ and deactivates false_, while False
 * does the reverse. The status field records which was applied last, so Toggle flips it.
 */
using UnityEngine;

public class ToggleObjects : MonoBehaviour {
	public GameObject[] true_;
	public GameObject[] false_;
	
	public bool status = true;
	
	public void SetStatus(bool value) {
		if (value) {
			True();
		} else {
			False();
		}
	}
	
	public void True() {
		status = true;
		
		foreach (GameObject go in true_) {
			go.SetActive(true);
		}
		
		foreach (GameObject go in false_) {
			go.SetActive(false);
		}
	}
	public void False() {
		status = false;
		
		foreach (GameObject go in true_) {
			go.SetActive(false);
		}
		
		foreach (GameObject go in false_) {
			go.SetActive(true);
		}
	}
	
	public void Toggle() {
		if (!status) {
			True();
		} else {
			False();
		}
	}
}
