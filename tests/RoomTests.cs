/*
 * Tests room entry, payment and online races by driving the game through a scripted far side of
 * PhotonNetwork. RoomTests covers what entering a room costs, the solo race, and the bot race.
 * OnlineTests covers the two-rider handshake, syncing the opponent's bike and ending races. Each
 * test starts from a fresh save through Start, which can edit that save. Time moves only through
 * Engine.Run and Engine.Frame, and Until waits for a condition.
 */
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
	/// <summary>
	/// Enters a room at the given premium level and price, asserts the entry succeeded, then lets
	/// one step of time pass so the room join completes.
	/// </summary>
	static void Enter(byte premiumLevel, int price)
	{
		MnRoom.ins.SetupRoom(1, premiumLevel, price, 0, null);
		Assert.True(MnRoom.ins.TryEnterRoom());
		Engine.Run(1);
		Assert.True(PhotonNetwork.inRoom);
	}

	[Fact]
	public void ASingleRaceStartsTheSoloMapAtOnce()
	{
		Start();
		Race();
		Assert.Equal(RaceMode.SoloCompetion, MnRoom.ins.raceMode);
		Assert.Equal("4_Map", Application.loadedLevelName);
		Assert.True(PhotonNetwork.offlineMode);
		Assert.Equal(5000, Save.money);
	}

	[Fact]
	public void APaidRoomChargesOnceWhenAGameIsFoundAndAFreeRaceOnlyWhileAnyIsLeft()
	{
		Start();
		Enter(1, 700);
		Assert.Equal(5000, Save.money);
		// A stake of 700 is taken only once a far rider joins, so 5000 becomes 4300. The room is
		// closed at that point, and no further charge follows.
		PhotonNetwork.FarJoin();
		Assert.Equal(4300, Save.money);
		Assert.False(PhotonNetwork.room.open);
		Engine.Run(12);
		Assert.Equal(4300, Save.money);
		Assert.Equal(RaceModes.ONLINE, MnRoom.ins.raceMode);

		// With premium set and one free race (fRace = 1) saved, the join uses up the free race
		// instead of cash, so fRace drops to 0 and money stays 5000. A later entry then pays 700,
		// because no free race is left.
		Start(s => { s.premium = 1; s.fRace = 1; s.pTime = System.DateTime.Now.AddDays(5).ToBinary(); s.dailyT = System.DateTime.Now.AddHours(5).ToBinary(); });
		Enter(1, 700);
		PhotonNetwork.FarJoin();
		Assert.Equal(0, Save.fRace);
		Assert.Equal(5000, Save.money);
		MnPhoton.ins.Disconnect();
		Application.LoadLevel(Scenes.MainMenuLevel);
		Engine.Run(1);
		Enter(0, 700);
		PhotonNetwork.FarJoin();
		Assert.Equal(0, Save.fRace);
		Assert.Equal(4300, Save.money);
	}

	[Fact]
	public void WithoutTheCashThePopupLeadsBackToTheMenu()
	{
		// 100 is below the 700 price, so entry is refused with a popup. Confirming it returns to
		// level index 2 with no room joined and no charge.
		Start(s => s.money = 100);
		MnRoom.ins.SetupRoom(1, 1, 700, 0, null);
		Assert.False(MnRoom.ins.TryEnterRoom());
		Assert.Equal("Not enough cash!", Popup);
		Tap(MnPopup.ins.okButton);
		Engine.Run(12);
		Assert.Null(Popup);
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal(100, Save.money);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void CancellingTheWaitStopsTheBot()
	{
		Start();
		Enter(1, 700);
		MnRoom.ins.CancelWaiting();
		Engine.Run(12);
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(5000, Save.money);
	}

	[Fact]
	public void NobodyJoiningFor10SecondsGivesABotRace()
	{
		Start();
		Enter(1, 700);
		// After 8 units of time the mode is still ONLINE, because no bot has replaced the missing
		// rider yet.
		Engine.Run(8);
		Assert.Equal(RaceModes.ONLINE, MnRoom.ins.raceMode);
		Until(() => MnRace.ins && MnRace.ins.isStarted);
		Assert.Equal(1, MnRoom.ins.raceMode);
		Assert.Equal(4300, Save.money);
		Assert.StartsWith("GS", MnRoom.ins.opponentName);
		BotDriver bot = Object.FindObjectOfType<BotDriver>();
		Assert.NotNull(bot);
		Engine.Run(2);
		Assert.Equal(1, bot.gas);
		Assert.True(bot.GetComponentInParent<RacingBody>().velocity.z > 20);
		Transform bike = bot.transform.parent;
		// Places a traffic car at z 503 in the bot's lane and its bike at z 496, 7 units behind
		// the car. The race then has to end, and the test checks the outcome.
		Object.FindObjectOfType<TrafficCar>().transform.position = new Vector3(bike.position.x, 0, 503);
		bike.position = new Vector3(bike.position.x, 0, 496);
		Until(() => MnRace.ins.isEnded, 40);
		Assert.Equal("YOU LOSE", MnScorePanel.ins.statusLabel.text);
	}
}

public class OnlineTests : GameTest
{
	/// <summary>The far rider joins, sends its info, spawns, builds and is ready.</summary>
	static void Match()
	{
		MnRoom.ins.SetupRoom(1, 1, 700, 0, null);
		MnRoom.ins.TryEnterRoom();
		Engine.Run(1);
		PhotonNetwork.FarJoin();
		PhotonNetwork.FarRPC(1, "OpInfo", "Far", new Texture2D(8, 8).EncodeToJPG(), 2);
		Assert.Equal("Far", RoomSelection.ins.opponentName.text);
		Assert.Same(MnAssets.ins.memberIcons[2], RoomSelection.ins.opponentMember.sprite2D);
		Until(() => MnRace.ins);
		// Lets one frame pass after the race scene loads and before the far rider's spawn RPCs
		// arrive.
		Engine.Frame();
		PhotonNetwork.FarRPC(1, "SpawnAvatar", 1, 2001);
		PhotonNetwork.FarRPC(1, "AvatarBuilder", 1, StSerializer.SerializeObj(new BuilderData()));
		PhotonNetwork.FarRPC(1, "ReadyCall");
	}

	[Fact]
	public void BothRidersInLeadToTheCountdownAndTheRaceEndsForTheFirstAtTheDistance()
	{
		Start();
		Match();
		Assert.Contains("OpInfo", PhotonNetwork.sentToFar);
		Assert.Contains("SpawnAvatar", PhotonNetwork.sentToFar);
		Assert.Equal(2, MnClient.ins.readyCount);
		Assert.False(MnRace.ins.isStarted);
		Until(() => MnRace.ins.isStarted, 4);

		// 2001 is the view id the far rider spawned with, so this records the opponent winning.
		// The player keeps the 4300 left after paying the stake.
		MnClient.ins.WinCall(2001);
		Assert.Equal("YOU LOSE", MnScorePanel.ins.statusLabel.text);
		Assert.Equal(4300, Save.money);
		MnDebug.ins.debugMode = true;
		Tap(MnScorePanel.ins.panel.GetComponentInChildren<UIEventTrigger>());
		Assert.Equal(1, Time.timeScale);
		Engine.Run(1);
		Assert.False(PhotonNetwork.connected);
		Assert.True(MnMainMenu.ins);
	}

	[Fact]
	public void TheOpponentsBikeKeepsInStepUnderItsAvatarAndItsLeavingWinsThePot()
	{
		Start();
		Match();
		Until(() => MnRace.ins.isStarted, 4);
		FloatingWorld avatar = Object.FindObjectOfType<FloatingWorld>();
		Assert.Same(MnRoom.ins.opponentAvatarS, avatar.floatingUI.sprite.sprite2D);
		RacingBody far = avatar.GetComponentInParent<RacingBody>();
		Assert.False(far.GetComponent<PhotonView>().isMine);
		// Sends gas 1 and position z 40. After one unit of time the remote bike sits between z 20
		// and 25, not at 40, so it is moved toward the sent state rather than placed on it.
		PhotonNetwork.FarSerialize(2001, 1f, new Vector3(6, 0, 40));
		Assert.Equal(1, far.gas);
		Engine.Run(1);
		Assert.InRange(far.transform.position.z, 20, 25);
		Assert.Equal(1.5f, far.transform.position.x, 0.1);

		PhotonNetwork.FarLeave();
		Assert.Equal("YOU WIN", MnScorePanel.ins.statusLabel.text);
		// The far rider leaving gives the player the pot: 4300 plus twice the 700 stake makes
		// 5700.
		Assert.Equal(5700, Save.money);
		Engine.Frame();
		// A destroyed Unity object compares as false, so this checks the far bike was removed.
		Assert.False(far);
	}

	[Fact]
	public void JoiningTheRoomAFarRiderOpenedWaitsForItsMapAndRidesSecond()
	{
		Start();
		PhotonNetwork.FarCreateRoom(new ExitGames.Client.Photon.Hashtable { { "roomID", (byte)1 }, { "tier", (byte)0 } });
		MnRoom.ins.SetupRoom(1, 1, 700, 0, null);
		MnRoom.ins.TryEnterRoom();
		Engine.Run(2);
		// Joining a room someone else created makes this client not the master. It pays on joining
		// and sends only OpInfo until the master tells it to load the map.
		Assert.False(PhotonNetwork.isMasterClient);
		Assert.Equal(4300, Save.money);
		Assert.Equal(new[] { "OpInfo" }, PhotonNetwork.sentToFar);
		PhotonNetwork.FarRPC(1, "LoadLevel", (byte)Scenes.MapLevel);
		Until(() => MnRace.ins);
		Engine.Frame();
		Assert.Equal(1, MnClient.ins.myIndex);
		Assert.Equal(MnRoad.ins.lanes[1], PlayerDriver.ins.transform.position.x);
		PhotonNetwork.FarRPC(1, "SpawnAvatar", 0, 2001);
		PhotonNetwork.FarRPC(1, "AvatarBuilder", 0, StSerializer.SerializeObj(new BuilderData()));
		PhotonNetwork.FarRPC(1, "ReadyCall");
		Until(() => MnRace.ins.isStarted, 4);
	}

	[Fact]
	public void PausingTheAppDisconnects()
	{
		Start();
		MnRoom.ins.SetupRoom(1, 1, 700, 0, null);
		MnRoom.ins.TryEnterRoom();
		Engine.Run(1);
		MnPhoton.ins.SendMessage("OnApplicationPause", true);
		Assert.False(PhotonNetwork.connected);
		Assert.False(PhotonNetwork.inRoom);
	}
}
