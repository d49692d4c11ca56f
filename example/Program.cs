/*
 * Drives a scripted session through the game's singletons and uses Show to print the visible state
 * after each step. Frames advance through Engine.Frame or Engine.Run. RunUntil waits for a
 * condition, and Ride holds the gas and tilts in a fixed pattern. The exit code is 0 only when
 * Engine.errors is 0.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays a short session as a rider would and prints what the game shows after each step. The
/// save folder is the first argument, or the working folder.
/// </summary>
public static class Program
{
	static void Show(string step)
	{
		Console.WriteLine("== " + step);
		// Unity's null check is also false for a destroyed object, so the menu and race lines
		// print only while those singletons exist. MnPopup and MnPlayer are read without a check
		// because they sit on the managers object, which MnApplication keeps across loads.
		if (MnMainMenu.ins)
			Console.WriteLine("   menu: " + MnMainMenu.ins.moneyLabel.text + "  " + MnMainMenu.ins.playerName.text
				+ "  member " + Array.IndexOf(MnAssets.ins.memberIcons, MnMainMenu.ins.memberSprite.sprite2D)
				+ "  rank " + MnMainMenu.ins.rankLabel.text + "  score " + MnMainMenu.ins.scoreLabel.text);
		if (MnPopup.ins.popUpMenu.activeSelf)
			Console.WriteLine("   popup: " + MnPopup.ins.infoLabel.text);
		PlayerSave save = MnPlayer.ins.playerSave;
		Console.WriteLine("   save: money " + save.money + ", score " + save.tScore + ", premium " + save.premium + ", free races " + save.fRace);
		if (MnRace.ins)
			Console.WriteLine("   race: started " + MnRace.ins.isStarted + ", ended " + MnRace.ins.isEnded + ", near misses " + MnRace.ins.nearMiss
				+ ", weather " + Array.Find(Scenes.prefabs.wheathers, w => w.fogColor.Equals(RenderSettings.fogColor))?.assetName
				+ (PlayerDriver.ins ? ", speed " + PlayerDriver.ins.GetComponent<RacingBody>().velocity.z.ToString("F1") + ", at " + PlayerDriver.ins.transform.position : ""));
		if (MnScorePanel.ins && MnScorePanel.ins.panel.activeSelf)
			Console.WriteLine("   result: " + MnScorePanel.ins.statusLabel.text + ", " + MnScorePanel.ins.scoreLabel.text);
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		// t grows by 0.02 per frame, so a limit of 10 allows about 500 frames. done is checked
		// before each frame, so a condition that is already true runs none.
		for (float t = 0; t < seconds && !done(); t += 0.02f)
			Engine.Frame();
	}

	static void Ride(float seconds)
	{
		InputCor input = UnityEngine.Object.FindObjectOfType<InputCor>();
		input.SetGas(1);
		for (float t = 0; t < seconds && !MnRace.ins.isEnded; t += 1)
		{
			// Over each six-pass cycle the tilt is 0.4 on pass 0, -0.4 on pass 3 and 0 on the
			// other passes. MnInput reads acceleration.x only when the save's control is "gyro".
			Input.acceleration = new Vector3(t % 6 < 1 ? 0.4f : t % 6 < 3 ? 0 : t % 6 < 4 ? -0.4f : 0, 0, 0);
			Engine.Run(1);
		}
		Input.acceleration = Vector3.zero;
	}

	public static int Main(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
		Scenes.Start(folder);
		Engine.Run(2);
		Show("Start: the main menu");

		// GetComponentInChildren skips inactive objects and Scenes leaves this panel inactive, so
		// it is switched on first. The first PrmInfo found is Premium1, priced at 1500.
		MnMainMenu.ins.premPanel.SetActive(true);
		MnMainMenu.ins.premPanel.GetComponentInChildren<PrmInfo>().TryBuy();
		Show("Premium membership bought with cash");

		MnRoom.ins.SetupRoom(0, 0, 0, 0, null);
		MnRoom.ins.TryEnterRoom();
		RunUntil(() => MnRace.ins && MnRace.ins.isStarted, 10);
		Show("Single race: the countdown is over");
		Ride(60);
		Show("Single race: ridden with gas and steering");
		Engine.Run(1);
		UnityEngine.Object.FindObjectOfType<MnScorePanel>().panel.GetComponentInChildren<UIEventTrigger>().gameObject.SendMessage("OnClick");
		Engine.Run(1);
		Show("Back to the menu");

		MnRoom.ins.SetupRoom(2, 2, 100000, 0, null);
		MnRoom.ins.TryEnterRoom();
		Show("A room beyond the cash");
		// SendMessage reaches every component on the Ok object, including the trigger that runs
		// MnPopup.DisableAll and the one MnPopup holds as okButton.
		MnPopup.ins.okButton.gameObject.SendMessage("OnClick");
		Engine.Run(1);
		Show("OK closes the popup and leads back to the menu");

		MnRoom.ins.SetupRoom(1, 1, 500, 0, null);
		MnRoom.ins.TryEnterRoom();
		Engine.Run(5);
		Show("Paid room: waiting for a rider");
		RunUntil(() => MnRace.ins && MnRace.ins.isStarted, 20);
		Show("Nobody joined: bot race against " + MnRoom.ins.opponentName);
		Ride(90);
		Show("Bot race: the result");
		UnityEngine.Object.FindObjectOfType<MnScorePanel>().panel.GetComponentInChildren<UIEventTrigger>().gameObject.SendMessage("OnClick");
		Engine.Run(1);
		Show("Back to the menu");

		Engine.Quit();
		Console.WriteLine("errors logged: " + Engine.errors);
		return Engine.errors == 0 ? 0 : 1;
	}
}
