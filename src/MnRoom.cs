/*
 * Holds the room the player chose and drives entry into a race. TryEnterRoom starts solo play for
 * roomID 0; otherwise, if the player has a free race at sufficient premium or enough money, it
 * connects online, arranges JoinOrCreate(false) after master connection, and starts a 10-second
 * timer that falls back to a bot opponent. GameFound charges the entry, locks the room and stops
 * that timer. The bot path switches Photon offline, fills opponent info with a random name and
 * default avatar, and BotRaceReady spawns a car without its PhotonView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MnRoom : Singleton<MnRoom> {

	public int raceMode;
	public byte roomID;
	public byte premiumLevel;
	public int price;
	public byte tier;
	public Sprite roomSprite;

	public string opponentName;
	public Texture2D opoonentAvatarT;
	public Sprite opponentAvatarS;
	public int oppnentPremium;

	Coroutine changeToBot;

	public void SetupRoom(byte roomID_, byte premiumLevel_, int price_, byte tier_, Sprite roomSprite_) {
		roomID = roomID_;
		premiumLevel = premiumLevel_;
		price = price_;
		tier = tier_;
		roomSprite = roomSprite_;
	}

	public bool TryEnterRoom() {
		// Room 0 goes to solo play with no cost check.
		if (roomID == 0) {
			SingleMode();
			return true;
		}

		bool connect = false;
		// A free race needs both premium at least premiumLevel and fRace above 0; otherwise coins
		// are checked. Example: premium 1, level 2, money 500, price 400 fails the free check and
		// passes on coins. Nothing is charged here.
		if (Singleton<MnPlayer>.ins.playerSave.premium >= premiumLevel && Singleton<MnPlayer>.ins.playerSave.fRace > 0) {
			Singleton<MnDebug>.ins.Log("FreeWait: " + Singleton<MnPlayer>.ins.playerSave.fRace.ToString());
			connect = true;
		}
		else if (Singleton<MnPlayer>.ins.playerSave.money >= price) {
			Singleton<MnDebug>.ins.Log("CoinWait: " + price.ToString());
			connect = true;
		}
		if (connect) {
			raceMode = RaceModes.ONLINE;
			List<EventDelegate> onConnected = new List<EventDelegate>();
			EventDelegate.Set(onConnected, delegate {OnConnectSuccess();});
			// Replaces any earlier list, so only this callback runs on the next master connection.
			MnPhoton.ins.onConnectedToMasterOnline = onConnected;
			MnPhoton.ins.Connect();
			changeToBot = StartCoroutine(ChangeToBot());
			return true;
		}

		List<EventDelegate> onPremFalse = new List<EventDelegate>();
		// The popup's callback drops any connection, stops the bot timer and returns to the main
		// menu.
		EventDelegate.Set(onPremFalse, delegate {
			CancelWaiting();
			Singleton<MnLoader>.ins.LoadLevel("2_MainMenu", true);
		});
		Singleton<MnPopup>.ins.Show("notEnoughCash", onPremFalse);
		return false;
	}

	void OnConnectSuccess() {
		if (raceMode == RaceModes.ONLINE) {
			JoinOrCreate(false);
		}
	}
	
	public void JoinOrCreate(bool create) {
		MnPhoton.ins.JoinOrCreateRoom(create, roomID, tier);
	}

	public void CancelWaiting() {
		MnPhoton.ins.Disconnect();
		if (changeToBot != null) {StopCoroutine(changeToBot);}
	}

	public void GameFound() {
		if (roomID != 0) {
			// The same test is made again at match time to decide between spending a free race and
			// paying the price.
			if (Singleton<MnPlayer>.ins.playerSave.premium >= premiumLevel && Singleton<MnPlayer>.ins.playerSave.fRace > 0) {
				Singleton<MnPlayer>.ins.playerSave.fRace -= 1;
				Singleton<MnPlayer>.ins.Save();
				Singleton<MnDebug>.ins.Log("FreeEnter: " + Singleton<MnPlayer>.ins.playerSave.fRace.ToString());
			}
			else {
				Singleton<MnPlayer>.ins.AddMoney(-price);
			}
		}
		MnPhoton.ins.LockRoom();
		if (changeToBot != null) {StopCoroutine(changeToBot);}
	}

	public void SetOpponentInfo(string opName, byte[] opSprite, int premType) {
		opponentName = opName;

		// A 2x2 placeholder that LoadImage resizes to the decoded avatar.
		opoonentAvatarT = new Texture2D(2, 2, TextureFormat.RGB24, false);
		opoonentAvatarT.LoadImage(opSprite);
		opoonentAvatarT.Apply();
		oppnentPremium = premType;
		opponentAvatarS = Sprite.Create (opoonentAvatarT, new Rect(0, 0, opoonentAvatarT.width, opoonentAvatarT.height), new Vector2(0.5f, 0.5f));

		// The selection screen may not exist; it is updated only when present.
		if (RoomSelection.ins != null) {
			RoomSelection.ins.SetOpponentInfo(opName, opponentAvatarS, oppnentPremium);
		}
	}

	//Bot
	IEnumerator ChangeToBot () {
		// Runs only if GameFound or CancelWaiting has not stopped this coroutine within 10 s.
		yield return new WaitForSeconds(10);
		raceMode = 1;
		MnPhoton.ins.OfflineMode();
		yield return new WaitForSeconds(1);
		MnClient.ins.AllConnected();

		string opName = "GS" + UnityEngine.Random.Range(0, 1000000).ToString();
		// The default texture is encoded to JPG so the bot goes through the same decode path as a
		// real opponent's avatar.
		SetOpponentInfo(opName, Singleton<MnAssets>.ins.defaultTexture.EncodeToJPG(), 0);
	}
	
	public void BotRaceReady() {
		SpawnBot();
		// The start counter begins 0.5 s after the bot car is spawned.
		Invoke("StartCounter", 0.5F);
	}
	void StartCounter() {
		MnClient.ins.AllReady();
	}

	void SpawnBot() {
		GameObject cOp = MnRace.ins.SpawnCar(1);
		PhotonView photonView = cOp.GetComponent<PhotonView>();
		// Removing the PhotonView leaves the bot car local, not network-synced.
		Destroy(photonView);
		GameObject emptyDriver = Instantiate(Singleton<MnAssets>.ins.botDriver);
		emptyDriver.transform.SetParent(cOp.transform);
		emptyDriver.transform.Reset();

		#region CarReceiver
		BuilderData cRD = new BuilderData();
		cRD.body = byte.MaxValue;
		MnRace.ins.BuildCar(1, cRD);
		#endregion
	}

	public void SingleMode() {
		raceMode = RaceMode.SoloCompetion;
		MnPhoton.ins.OfflineMode();
		MnClient.ins.AllConnected();
	}
}
