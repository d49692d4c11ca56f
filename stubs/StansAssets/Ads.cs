// Stand-in for Ultimate Mobile's ad manager: an interstitial that loads on the next frame and closes on the frame after it is shown.
using System;
using UnityEngine;

public static class UM_AdManager
{
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialLoadFail;
	public static event Action OnInterstitialClosed;
	static bool loaded;

	/// <summary>Loads the first interstitial.</summary>
	public static void Init() { LoadInterstitialAd(); }

	public static void LoadInterstitialAd()
	{
		Engine.Later(() =>
		{
			loaded = true;
			OnInterstitialLoaded?.Invoke();
		});
	}

	public static void ShowInterstitialAd()
	{
		if (!loaded)
		{
			OnInterstitialLoadFail?.Invoke();
			return;
		}
		loaded = false;
		Engine.Later(() => OnInterstitialClosed?.Invoke());
	}

	public static void StartInterstitialAd()
	{
		loaded = true;
		ShowInterstitialAd();
	}
}
