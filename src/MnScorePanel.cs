using UnityEngine;

/// <summary>
/// Ends the race and shows its result with the near misses, which are added to the score; a win
/// in a paid room pays the pot. Its button shows an interstitial and leads back to the menu.
/// </summary>
public class MnScorePanel : Singleton<MnScorePanel> 
{
	public GameObject panel;
	public UILabel statusLabel;
	public UILabel scoreLabel;

	public void Status(bool win)
	{
		End(win ? "YOU WIN" : "YOU LOSE");
		if(win && Singleton<MnRoom>.ins.roomID != 0)
			Singleton<MnPlayer>.ins.AddMoney(Singleton<MnRoom>.ins.price * 2);
	}

	public void CrashEnd()
	{
		End("CRASHED");
	}

	void End(string status)
	{
		int nearMiss = Singleton<MnRace>.ins.nearMiss;
		Singleton<MnRace>.ins.isEnded = true;
		statusLabel.text = status;
		scoreLabel.text = "Near misses: " + nearMiss;
		Singleton<MnPlayer>.ins.AddScore(nearMiss);
		panel.SetActive(true);
	}

	public void MenuButton()
	{
		Singleton<MnPhoton>.ins.Disconnect();
		Singleton<MnUltimate>.ins.ShowAd();
		Singleton<MnLoader>.ins.LoadLevel("2_MainMenu", true);
	}
}
