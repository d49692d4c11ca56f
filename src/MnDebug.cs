/*
 * Shows a smoothed frame rate every frame. In debug mode it also appends log lines to an on-screen
 * label and trims the label's text when it grows long.
 */
using UnityEngine;

public class MnDebug : Singleton<MnDebug> {
	public bool debugMode;
	
	public GameObject debugParent;
	public UILabel debugLabel;
	
	[HideInInspector]
	public float curFPS;
	public UILabel fpsText;
	float dt;
	
	void Start() {
		debugParent.SetActive(debugMode);
	}
	
	void Update() {
		FPS();
	}
	
	void FPS() {
		dt = Mathf.Lerp(dt, Time.unscaledDeltaTime, Time.unscaledDeltaTime * 2f);
		curFPS = 1f/dt;
		fpsText.text = "FPS: " + curFPS.ToString("F0");
	}
	
	public void Log(string debug) {
		Debug.Log(debug);
		
		if (debugMode) {
			debugLabel.text += "\n";
			debugLabel.text += debug;
			
			//check
			if (debugLabel.text.Length > 500) {
				// Past 500 characters, the oldest 150 are cut, so the label keeps the newest
				// lines.
				debugLabel.text = debugLabel.text.Remove(0, 150);
			}
		}
	}
}
