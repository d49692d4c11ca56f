using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with its own save folder and ends with no error logged.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

	protected static PlayerSave Save { get { return MnPlayer.ins.playerSave; } }
	protected static MnMainMenu Menu { get { return MnMainMenu.ins; } }
	protected static string Popup { get { return MnPopup.ins.popUpMenu.activeSelf ? MnPopup.ins.infoLabel.text : null; } }
	protected static RacingBody Bike { get { return PlayerDriver.ins.GetComponent<RacingBody>(); } }

	/// <summary>The game started and run for two seconds: the menu shows, sign-in done.</summary>
	protected void Start(Action<PlayerSave> saved = null)
	{
		if (saved != null)
		{
			Scenes.Setup(folder);
			PlayerSave save = new PlayerSave();
			saved(save);
			save.Save();
		}
		Scenes.Start(folder);
		Engine.Run(2);
	}

	protected static void Tap(Component button) { button.gameObject.SendMessage("OnClick"); }

	protected static void Until(Func<bool> done, float seconds = 20)
	{
		for (float t = 0; t < seconds && !done(); t += 0.02f)
			Engine.Frame();
		Assert.True(done());
	}

	/// <summary>Enters a room from the menu and runs until its race has counted down.</summary>
	protected static void Race(byte roomID = 0, byte premiumLevel = 0, int price = 0)
	{
		MnRoom.ins.SetupRoom(roomID, premiumLevel, price, 0, null);
		MnRoom.ins.TryEnterRoom();
		Until(() => MnRace.ins && MnRace.ins.isStarted);
	}

	/// <summary>A traffic car placed as MnRoad places them, with MnRoad's own traffic stopped.</summary>
	protected static TrafficCar Car(float x, float z)
	{
		MnRoad.ins.ahead = 0;
		GameObject car = (GameObject)UnityEngine.Object.Instantiate(Scenes.prefabs.dbTraffic.assets[0].gameObject, new Vector3(x, 0, z), Quaternion.identity);
		car.name = "TrafficCar";
		return car.GetComponent<TrafficCar>();
	}

	public void Dispose()
	{
		int errors = Engine.errors;
		Engine.Reset();
		Directory.Delete(folder, true);
		Assert.Equal(0, errors);
	}
}
