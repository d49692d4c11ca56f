/*
 * Loads and shows interstitial ads through UM_AdManager, tracking readiness in adReady, which the
 * load callbacks set. Showing pauses time and audio; closing restores both and loads the next ad.
 */
using UnityEngine;

public class MnUltimate : Singleton<MnUltimate> {

	public bool adReady = false;
	
	void Start () {
		UM_AdManager.OnInterstitialLoaded += HandleOnInterstitialLoaded;
		UM_AdManager.OnInterstitialLoadFail += HandleOnInterstitialLoadFail;	
		UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;
		UM_AdManager.Init();
	}

	public void LoadAd ()	{
		MnDebug.ins.Log("LoadAd");
		if (!adReady) {
			UM_AdManager.LoadInterstitialAd();
			adReady = false;
		}
	}

	public bool ShowAd() {
		MnDebug.ins.Log("ShowAd");
		// Debug mode never shows an ad and reports false.
		if (MnDebug.ins.debugMode) {
			return false;
		}
		if (adReady) {
			UM_AdManager.ShowInterstitialAd();
			// Time and audio stay paused until HandleOnInterstitialClosed restores them.
			Time.timeScale = 0;
			AudioListener.pause = true;
			adReady = false;
			return true;
		}

		return false;
	}

	void HandleOnInterstitialClosed() {
		MnDebug.ins.Log("HandleOnInterstitialClosed");
		adReady = false;
		Time.timeScale = 1;
		AudioListener.pause = false;
		LoadAd();
	}

	void HandleOnInterstitialLoadFail() {
		MnDebug.ins.Log("HandleOnInterstitialLoadFail");
		adReady = false;
	}

	void HandleOnInterstitialLoaded() {
		MnDebug.ins.Log("HandleOnInterstitialLoaded");
		adReady = true;
	}
}
