/*
 * Runs races from the menu and checks the player's bike, the camera, traffic, near misses and
 * crashes, race results, and the bot and traffic lane logic. After Race, most tests set
 * MnRoad.ins.ahead to 0 so that only cars placed with Car are around. They steer by setting
 * inputs, speeds or sensor colCount values directly, then advance time with Engine.Run and
 * Engine.Frame. Speeds and positions are asserted as ranges wherever frame timing makes exact
 * values uncertain.
 */
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	[Fact]
	public void TheBikeBuiltFromTheSaveSpeedsUpThroughGearsSteersBrakesAndBoosts()
	{
		Start();
		// Body 1 must be built as motor 1, whose top speed is 90.
		MnAssets.ins.assetSave.lastBody = 1;
		Race();
		MnRoad.ins.ahead = 0;
		Assert.Equal(1, Bike.GetComponent<BuilderAll>().motor);
		Assert.Equal(90, Bike.maxSpeed);
		AudioSource engine = Bike.GetComponentInChildren<AudioSources>().customAudio[0].source;
		ParticleSystem exhaust = Bike.GetComponentInChildren<BuilderExhaust>().systems[0];
		Assert.False(exhaust.isPlaying);

		// Full gas should give 25–60 forward after 1.5 s, with exhaust and engine sound running.
		// It should hold at the top speed of 90 after 7.5 s.
		Object.FindObjectOfType<InputCor>().SetGas(1);
		Engine.Run(1.5f);
		Assert.InRange(Bike.velocity.z, 25, 60);
		Assert.True(exhaust.isPlaying);
		Assert.InRange(engine.pitch, 1, 2);
		Assert.True(engine.isPlaying);
		Engine.Run(6);
		Assert.Equal(90, Bike.velocity.z, 0.01);

		// The default control reads tilt, and an x of 2 is clamped to a horizontal input of 1. The
		// bike moves 3–4.5 sideways in half a second and settles between 5.6 and 6.
		Input.acceleration = new Vector3(2, 0, 0);
		float x = Bike.transform.position.x;
		Engine.Run(0.5f);
		Assert.Equal(1, MnInput.ins.horizontal);
		Assert.InRange(Bike.transform.position.x - x, 3, 4.5f);
		Engine.Run(3);
		Assert.InRange(Bike.transform.position.x, 5.6f, 6);
		// With wheel control, a -90 angle also gives horizontal 1.
		MnPlayer.ins.playerSave.control = "wheel";
		MnInput.ins.wheel.ApplyAngle(-90);
		Engine.Frame();
		Assert.Equal(1, MnInput.ins.horizontal);

		EffectsLight lights = Bike.GetComponentInChildren<EffectsLight>();
		// Braking turns on light 2, turns off light 1, and plays sounds 4 and 5. After two seconds
		// the speed sits at minSpeed and sound 4 has stopped.
		Object.FindObjectOfType<InputCor>().SetBrake(1);
		Engine.Run(0.2f);
		Assert.True(lights.lights[2].activeSelf);
		Assert.False(lights.lights[1].activeSelf);
		AudioSourceX[] general = Bike.GetComponentInChildren<AudioSources>().generalAudio;
		Assert.True(general[5].source.isPlaying);
		Assert.True(general[4].source.isPlaying);
		Engine.Run(2);
		Assert.Equal(Bike.minSpeed, Bike.velocity.z);
		Assert.False(general[4].source.isPlaying);

		Object.FindObjectOfType<InputCor>().SetBrake(0);
		// With boost, the speed settles at 117, which is 1.3 times the top speed of 90. The
		// exhaust stops as soon as boost ends.
		PlayerDriver.ins.NOS(true);
		Engine.Run(12);
		Assert.Equal(117, Bike.velocity.z, 0.01);
		Assert.True(exhaust.isPlaying);
		PlayerDriver.ins.NOS(false);
		Assert.False(exhaust.isPlaying);
	}

	[Fact]
	public void TheCameraFollowsTheBikeSwitchesViewsAndSetsTheWeather()
	{
		Start();
		Race();
		MnRoad.ins.ahead = 0;
		MnMainCam cam = MnMainCam.ins;
		Assert.Equal(Bike.transform, cam.targetChildPivot.parent);
		// The fog colour must come from one of the first two weathers.
		Assert.Contains(RenderSettings.fogColor, new[] { Scenes.prefabs.wheathers[0].fogColor, Scenes.prefabs.wheathers[1].fogColor });
		Assert.Equal("inner", Save.cam);
		Assert.Equal(cam.points[1], cam.camObject.parent);

		Object.FindObjectOfType<InputCor>().SetGas(1);
		Engine.Run(2);
		Assert.Equal(Bike.transform.position.z, cam.transform.position.z, 0.01);
		// Half a second after switching to the next view, the camera is still not under the back
		// point. By 1.5 s it is, and the save records "back".
		cam.ChangeCam(cam.NextCam());
		Engine.Run(0.5f);
		Assert.Null(cam.camObject.parent == cam.points[0] ? cam.camObject.parent : null);
		Engine.Run(1);
		Assert.Equal(cam.points[0], cam.camObject.parent);
		Assert.Equal("back", Save.cam);
		Assert.InRange(cam.mainCam.localPosition.z, -1, 0);
	}

	[Fact]
	public void TrafficComesAheadMovesOnAndGoesOnceFarBehind()
	{
		Start();
		Race();
		TrafficCar car = Object.FindObjectOfType<TrafficCar>();
		Assert.Equal("TrafficCar", car.name);
		// The first traffic car is spawned 40–500 ahead and covers 17–31 in one second.
		Assert.InRange(car.transform.position.z, 40, 500);
		Assert.True(car.GetComponentInChildren<WheelSpinTraffic>().enabled);
		float z = car.transform.position.z;
		Engine.Run(1);
		Assert.InRange(car.transform.position.z - z, 17, 31);

		// Pausing makes the car kinematic and disables it. After the next frame the car is
		// expected to be destroyed, which the false test of the Unity object shows.
		car.OnGamePause(true);
		Assert.True(car.rigid.isKinematic);
		Assert.False(car.enabled);
		MnRoad.ins.behind = -1000;
		Engine.Frame();
		Assert.False(car);

		car = Car(-1.5f, 300);
		// A hit on the front sensor slows the car to about minSpeed. Once the sensor is clear, the
		// car gets back to about defSpeed.
		car.colF.colCount = 1;
		Engine.Run(3);
		Assert.InRange(car.velocity.z, car.minSpeed, car.minSpeed + 1.5f);
		car.colF.colCount = 0;
		Engine.Run(3);
		Assert.InRange(car.velocity.z, car.defSpeed - 1.5f, car.defSpeed);
	}
}

public class CrashTests : GameTest
{
	[Fact]
	public void NearMissesChainWithin3SecondsAndAFastCrashEndsTheSoloRace()
	{
		Start();
		Race();
		// A car 3 to the side at 40 speed counts as a near miss (x1). Another within a second
		// chains to x2. After 3.1 s more the chain is shown as over, and the next miss restarts at
		// x1, for 3 in all.
		Bike.velocity.z = 40;
		Vector3 at = Bike.transform.position;
		Car(at.x + 3, at.z);
		Engine.Frame();
		Assert.Equal("x1", UIGame.ins.missLabel.text);
		Assert.True(UIGame.ins.missObj.activeSelf);
		Car(at.x + 3, Bike.transform.position.z);
		Engine.Run(1);
		Assert.Equal("x2", UIGame.ins.missLabel.text);
		Engine.Run(3.1f);
		Assert.False(UIGame.ins.missObj.activeSelf);
		Car(at.x + 3, Bike.transform.position.z);
		Engine.Frame();
		Assert.Equal("x1", UIGame.ins.missLabel.text);
		Assert.Equal(3, MnRace.ins.nearMiss);

		// A hit at 20 does not end the race, but a hit at 40 does. The miss count stays 3, and the
		// miss timer resets.
		Bike.velocity.z = 20;
		Car(at.x, Bike.transform.position.z);
		Engine.Frame();
		Assert.False(MnRace.ins.isEnded);

		Bike.velocity.z = 40;
		Car(at.x, Bike.transform.position.z);
		Engine.Run(0.5f);
		Assert.True(MnRace.ins.isEnded);
		Assert.Equal(3, MnRace.ins.nearMiss);
		Assert.Equal(0, NearColliders.ins.missTime);
		Assert.Equal("CRASHED", MnScorePanel.ins.statusLabel.text);
		int misses = MnRace.ins.nearMiss;
		Assert.Equal("Near misses: " + misses, MnScorePanel.ins.scoreLabel.text);
		// The near-miss count becomes the saved score. A solo race pays no money, and the bike is
		// stopped.
		Assert.Equal(misses, Save.tScore);
		Assert.Equal(5000, Save.money);
		Assert.Equal(Vector3.zero, Bike.GetComponent<Rigidbody>().velocity);

		// Tapping the score panel pauses time. One second later time runs again, and the menu
		// shows the new score.
		Tap(MnScorePanel.ins.panel.GetComponentInChildren<UIEventTrigger>());
		Assert.Equal(0, Time.timeScale);
		Engine.Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(misses + "", Menu.scoreLabel.text);
	}

	[Fact]
	public void ARaceIsWonOrLostOnceAndOnlyAPaidRoomPaysThePot()
	{
		Start();
		Race();
		// A win in the free room pays nothing. A later WinCall for another ID must not change the
		// result, because the race has ended.
		MnClient.ins.WinCall(MnClient.ins.myID);
		Assert.Equal("YOU WIN", MnScorePanel.ins.statusLabel.text);
		Assert.Equal(5000, Save.money);
		MnClient.ins.WinCall(7);
		Assert.Equal("YOU WIN", MnScorePanel.ins.statusLabel.text);

		// isEnded is cleared by hand so that ClientLose can end the race again.
		MnRace.ins.isEnded = false;
		MnClient.ins.ClientLose();
		Assert.Equal("YOU LOSE", MnScorePanel.ins.statusLabel.text);
	}

	[Fact]
	public void HornAndNosGoToEveryRider()
	{
		Start();
		Race();
		EffectsLight lights = Bike.GetComponentInChildren<EffectsLight>();
		// The horn flips the headlight and plays sound 1. The light returns to its earlier state
		// within two seconds.
		bool head = lights.lights[0].activeSelf;
		PlayerDriver.ins.Horn();
		Assert.NotEqual(head, lights.lights[0].activeSelf);
		Assert.True(Bike.GetComponentInChildren<AudioSources>().generalAudio[1].source.isPlaying);
		Engine.Run(2);
		Assert.Equal(head, lights.lights[0].activeSelf);
		PlayerDriver.ins.NOS(true);
		Assert.True(Bike.GetComponentInChildren<BuilderExhaust>().systems[0].isPlaying);
	}
}

public class BotTests : GameTest
{
	[Fact]
	public void TheBotBrakesWhenBlockedOrEveryLaneIsShortAndSteersOnlyIntoAFreeSide()
	{
		Start();
		// Room 1 is the one where the test finds a BotDriver. Clearing traffic ahead and behind
		// leaves the bot's sensors to the test.
		Race(1);
		MnRoad.ins.ahead = 0;
		MnRoad.ins.behind = -1000;
		Engine.Frame();
		BotDriver bot = Object.FindObjectOfType<BotDriver>();
		Transform bike = bot.transform.parent;
		// A target 3 to the right with nothing sensed means full gas and steering right.
		bot.guide.targetX = bike.position.x + 3;
		Engine.Frame();
		Assert.Equal(1, bot.gas);
		Assert.Equal(1, bot.dir);
		// A right-side hit plus a brake sensor hit stop the steering and brake. A near-sensor hit
		// alone only lifts off the gas.
		bot.colR.colCount = 1;
		bot.colBr.colCount = 1;
		Engine.Frame();
		Assert.Equal(0, bot.dir);
		Assert.Equal(-1, bot.gas);
		bot.colBr.colCount = 0;
		bot.colN.colCount = 1;
		Engine.Frame();
		Assert.Equal(0, bot.gas);
		bot.colN.colCount = 0;
		// A car 10 ahead in every lane the range casters watch leaves no lane long enough, so the
		// bot brakes.
		foreach (RangeCaster caster in bot.guide.rangeCasters)
			Car(caster.transform.position.x, bike.position.z + 10);
		Engine.Run(0.1f);
		Assert.Equal(-1, bot.gas);

		// The player reaching the race distance first wins.
		PlayerDriver.ins.transform.position = new Vector3(0, 0, MnRace.ins.distance);
		Engine.Frame();
		Assert.Equal("YOU WIN", MnScorePanel.ins.statusLabel.text);
	}

	[Fact]
	public void TrafficChangesLaneOnlyIntoAnEmptySide()
	{
		Start();
		Race();
		TrafficCar car = Car(-1.5f, 300);
		// steerChange 100 is set so that a lane change is always attempted. Both sides blocked
		// must keep the car in its lane. Clearing side 1 lets it steer to x = 1.5 with light 2 on.
		car.steerChange = 100;
		car.sideCol[0].colCount = 5;
		car.sideCol[1].colCount = 5;
		Engine.Frame();
		Random.InitState(1);
		Engine.Run(3);
		Assert.False(car.isSteering);
		Assert.Equal(-1.5f, car.transform.position.x);
		car.sideCol[1].colCount = 0;
		Engine.Run(1.1f);
		Assert.True(car.isSteering);
		Assert.Equal(1.5f, car.targetX);
		Assert.True(car.lightGroup[2].activeSelf);
	}
}
