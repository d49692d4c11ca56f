/*
 * Thin singleton wrapper that forwards interstitial ad load, show and start requests straight to
 * UM_AdManager, with no state of its own.
 */
using UnityEngine;
using SA.Common.Models;

public class MnAds : Singleton<MnAds> 
{
	void Start()
	{
	}

  public void LoadInsAdmob()
  {
    UM_AdManager.LoadInterstitialAd();
  }
	
	public void ShowInsAdmob()
	{
    UM_AdManager.ShowInterstitialAd();
	}

  public void StartInsAdmob()
  {
    UM_AdManager.StartInterstitialAd();
  }
}
