/*
 * Wraps Photon networking: sets send rates at Start, connects and disconnects, and creates or
 * joins rooms tagged with roomID and tier. Losing focus or pausing while online disconnects.
 * OfflineMode disconnects and then creates a local room through the same JoinOrCreateRoom path.
 * Photon callbacks forward to MnClient and MnRoom: a failed random join creates a room instead,
 * and joining or another player arriving calls PlayerConnected. onConnectedToMasterOnline is a
 * one-shot list a caller sets before Connect; it runs on master connection only when online and is
 * then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MnPhoton : Singleton<MnPhoton> {

	public byte maxPlayers;
	/// <summary>
	/// Passed to ConnectUsingSettings as the game version; Photon matches only clients that use the
	/// same version.
	/// </summary>
	string networkVersion = "R111";

	[HideInInspector]
	public float updateInterval = 0.05f;
	[HideInInspector]
	public float updateIntervalOnSerialize = 0.1f;

	public List<EventDelegate> onConnectedToMasterOnline;

	void Start() {
		Init();
	}

	void Init() {
		PhotonNetwork.InstantiateInRoomOnly = true;
		PhotonNetwork.autoJoinLobby = false;
		PhotonNetwork.sendRate = 20;
		PhotonNetwork.sendRateOnSerialize = 10;
		// Example: sendRate 20 gives 0.05 s and sendRateOnSerialize 10 gives 0.1 s, the same as
		// the field defaults.
		updateInterval = 1f/PhotonNetwork.sendRate;
		updateIntervalOnSerialize = 1f/PhotonNetwork.sendRateOnSerialize;
	}

	void OnApplicationFocus(bool value) {
		MnDebug.ins.Log("OnApplicationPause: " + value);
		// value is false when focus is lost, and only then does an online session disconnect.
		if (!PhotonNetwork.offlineMode && !value) {
			Disconnect();
		}
	}
	
	void OnApplicationPause(bool value) {
		MnDebug.ins.Log("OnApplicationPause: " + value);
		if (!PhotonNetwork.offlineMode && value) {
			Disconnect();
		}
	}

	void OnApplicationQuit() {
		Disconnect();
	}

	public void Connect() {
		if (!PhotonNetwork.connected) {
			MnDebug.ins.Log("Connect");
			PhotonNetwork.offlineMode = false;
			PhotonNetwork.ConnectUsingSettings(networkVersion);
		}
	}

	public void Disconnect() {
		MnDebug.ins.Log("Disconnect");
		LeaveRoom();
		PhotonNetwork.Disconnect();
	}

	public void OfflineMode() {
		MnDebug.ins.Log("OfflineMode");
		Disconnect();
		PhotonNetwork.offlineMode = true;
		JoinOrCreateRoom(true, 0, 0);
	}

	public void OnConnectedToMaster() {
		MnDebug.ins.Log("OnConnectedToMaster");
		if (!PhotonNetwork.offlineMode) {
			EventDelegate.Execute(onConnectedToMasterOnline);
		}
		// Cleared even offline, so delegates from an earlier connect request never run on a later
		// connection.
		onConnectedToMasterOnline.Clear();
	}

	public void JoinOrCreateRoom(bool create, byte roomID, byte tier) {
		MnDebug.ins.Log("JoinOrCreateRoom ID: " + roomID);
		if (!PhotonNetwork.connectedAndReady) {
			MnDebug.ins.Log("Not Connected!");
			return;
		}
		if (PhotonNetwork.inRoom) {
			MnDebug.ins.Log("Already In a Room!!");
			return;
		}

		RoomOptions roomOptions = new RoomOptions();
		roomOptions.maxPlayers = maxPlayers;
		roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();

		roomOptions.customRoomProperties.Add("roomID", roomID);
		roomOptions.customRoomProperties.Add("tier", tier);
		// Listing both keys for the lobby lets JoinRandomRoom filter rooms on roomID and tier.
		roomOptions.customRoomPropertiesForLobby = new string[] {"roomID", "tier"};

		if (create) {
			// A null name lets the server assign one.
			PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
		}
		else {
			// A max-player filter of 0 accepts rooms of any size.
			PhotonNetwork.JoinRandomRoom(roomOptions.customRoomProperties, 0); 
		}
	}

	public void OnPhotonRandomJoinFailed() {
		MnDebug.ins.Log("OnPhotonRandomJoinFailed");
		// Fallback: when no matching room exists, MnRoom creates one with the same roomID and
		// tier.
		MnRoom.ins.JoinOrCreate(true);
	}

	public void OnJoinedRoom() {
		MnDebug.ins.Log("OnJoinedRoom");
		MnClient.ins.PlayerConnected();
	}

	public void OnCreatedRoom() {
		MnDebug.ins.Log("OnCreatedRoom");
	}

	void OnPhotonPlayerConnected(PhotonPlayer photonPlayer) {
		MnDebug.ins.Log("OnPhotonPlayerConnected");
		MnClient.ins.PlayerConnected();
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer photonPlayer) {
		MnDebug.ins.Log("OnPhotonPlayerDisconnected");
		// The local player's loss is reported first; the avatar is then destroyed by ID in every
		// case.
		if (photonPlayer == PhotonNetwork.player) {
			MnClient.ins.ClientLose();
		}
		MnClient.ins.DestroyAvatar(photonPlayer.ID);
	}

	public void LockRoom() {
		if (PhotonNetwork.offlineMode) {
			return;
		}
		if (PhotonNetwork.isMasterClient) {
			// Hidden and closed so no further player is matched into the room.
			PhotonNetwork.room.visible = false;
			PhotonNetwork.room.open = false;
		}
	}

	public void LeaveRoom() {
		if (PhotonNetwork.isMasterClient) {
			// The master client removes networked objects before leaving.
			PhotonNetwork.DestroyAll();
		}
		if (PhotonNetwork.inRoom) {
			MnClient.ins.ClientLose();
			PhotonNetwork.LeaveRoom();
		}
		// Counters are reset even when not in a room.
		MnClient.ins.playerCount = 0;
		MnClient.ins.readyCount = 0;
	}
}
