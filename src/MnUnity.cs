/*
 * Shows Unity Ads: 5 s after start it tries a default-zone ad, retrying every second until one is
 * ready, and offers rewarded videos that grant money when watched to the end. Debug mode skips
 * both.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MnUnity : Singleton<MnUnity>
{
	bool isDefaultShown;

	void Start () {
		 Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", MnDebug.ins.debugMode);
		 Invoke("TryShowDefault", 5);
	}

	public bool IsAdReady (string zone) {
		return Advertisement.IsReady(zone);
	}

	public void TryShowDefault() {
		if (MnDebug.ins.debugMode) {
			return;
		}

		if (IsAdReady("defaultZone")) {
			if (!isDefaultShown) {
				ShowOptions opt = new ShowOptions();
				// Once an ad is ready no further retry is scheduled; the flag is set on any
				// result.
				opt.resultCallback = (result)=> {
					isDefaultShown = true;
				};
				Advertisement.Show("defaultZone", opt);
			}
		}
		else {
			Invoke("TryShowDefault", 1);
		}
	}

	public void TryShowRewarded (int reward) {
		if (MnDebug.ins.debugMode) {
			return;
		}
		if (IsAdReady("rewardedVideoZone")) {
			ShowOptions opt = new ShowOptions();
			opt.resultCallback = (result)=> {
				switch (result) {
				// Only a finished view pays; a skipped or failed one grants nothing.
				case ShowResult.Finished:
					MnPlayer.ins.AddMoney(reward, true);
					break;
				}
			};
			Advertisement.Show("rewardedVideoZone", opt);
		}
	}
}
