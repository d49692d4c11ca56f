/*
 * Drives the garage, the sound manager and the small scene helper components through the running
 * engine, then checks a byte serializer by round trips. The garage and sound tests start the game
 * and switch scenes with Application.LoadLevel plus Engine.Run, reading results from the
 * singletons. The helper test skips the game start: it builds its objects inside Engine.Build and
 * advances time with Engine.Frame and Engine.Run. Timing is asserted against those calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GarageTests : GameTest
{
	[Fact]
	public void TheGarageShowsTheSavedBikeItsStatsAndTurnsItByDrag()
	{
		Start();
		// lastBody is set before the garage loads so that the garage builds body 1, which the
		// asserts expect as motor 1, "Sport" and 180 Km/h.
		MnAssets.ins.assetSave.lastBody = 1;
		Menu.GarageButton();
		Engine.Run(1);
		Assert.Equal(Scenes.GarageLevel, Application.loadedLevel);
		PowersPanel panel = Object.FindObjectOfType<PowersPanel>();
		BuilderAll bike = Object.FindObjectOfType<BuilderAll>();
		Assert.Equal(1, bike.motor);
		Assert.Equal("Sport", panel.infos[0].text);
		Assert.Equal("180 Km/h", panel.labels[0].text);
		Assert.Equal(Vector3.zero, bike.GetComponent<Rigidbody>().velocity);
		Assert.True(bike.GetComponentInChildren<EffectsLight>().lights[0].activeSelf);

		// The second-to-last child of the panel is the button that steps the bike to motor 0, seen
		// in the "Street" label and the half-filled stat bar that follow.
		Tap(panel.transform.GetChild(panel.transform.childCount - 2));
		Assert.Equal(0, bike.motor);
		Assert.Equal("Street", panel.infos[0].text);
		Assert.Equal(0.5f, panel.sprites[0].fillAmount);
		// Index 9 is expected to be rejected, so motor stays 0.
		bike.BuildMotor(9);
		Assert.Equal(0, bike.motor);

		RotateTarget turntable = Object.FindObjectOfType<RotateTarget>();
		DragRotateObject drag = Object.FindObjectOfType<DragRotateObject>();
		drag.SendMessage("OnPress", true);
		Engine.Run(3);
		float y = turntable.transform.localEulerAngles.y, turned = 0;
		for (int i = 0; i < 250; i++)
		{
			if (i % 50 == 0)
				drag.SendMessage("OnDrag", new Vector2(-300, 0));
			Engine.Frame();
			// Adding 540, taking the remainder by 360 and subtracting 180 turns each frame's
			// change into a value from -180 up to 180 even across the 0/360 wrap. For example,
			// going from 350 to 10 gives (10 - 350 + 540) % 360 - 180 = 20, not -340. The sum
			// stays non-negative before %, because both angles lie in [0, 360).
			turned += (turntable.transform.localEulerAngles.y - y + 540) % 360 - 180;
			y = turntable.transform.localEulerAngles.y;
		}
		// Five drags of -300 are expected to add up to somewhere between about 1.4 and 1.9 turns
		// to the left.
		Assert.InRange(turned, -700, -500);

		// Even with lastBody changed to 7, the reloaded garage is expected to show motor 0 and
		// "Street" again.
		MnAssets.ins.assetSave.lastBody = 7;
		Application.LoadLevel(Scenes.GarageLevel);
		Engine.Run(1);
		Assert.Equal(0, Object.FindObjectOfType<BuilderAll>().motor);
		Assert.Equal("Street", Object.FindObjectOfType<PowersPanel>().infos[0].text);
		Assert.NotNull(Object.FindObjectOfType<EffectsBody>());
	}
}

public class SoundTests : GameTest
{
	[Fact]
	public void MusicAndCarSoundsFollowTheSceneAndTheSettings()
	{
		Start();
		Assert.True(MnSound.ins.musicSource.enabled);
		Assert.True(MnSound.ins.musicSource.source.isPlaying);
		Race();
		Assert.False(MnSound.ins.musicSource.enabled);
		Assert.False(MnSound.ins.musicSource.source.isPlaying);
		AudioSources sources = Bike.GetComponentInChildren<AudioSources>();
		Assert.True(sources.customAudio[0].enabled);
		// Turning car audio off must also silence the horn, so the Horn call below is expected to
		// play nothing.
		Messenger<bool>.Broadcast("CarAudio", false);
		Assert.False(sources.generalAudio[1].enabled);
		PlayerDriver.ins.Horn();
		Assert.False(sources.generalAudio[1].source.isPlaying);

		// With effects and music off in the save, loading the map must leave the engine sound
		// disabled and not playing.
		Save.effects = false;
		Save.music = false;
		Application.LoadLevel(Scenes.MapLevel);
		Engine.Run(1);
		Assert.False(MnSound.ins.carEffect);
		Assert.False(Bike.GetComponentInChildren<AudioSources>().customAudio[0].enabled);
		Assert.False(Bike.GetComponentInChildren<AudioSources>().customAudio[0].source.isPlaying);
	}
}

public class HelperTests : GameTest
{
	[Fact]
	public void SceneHelpersToggleBlinkPickAndTrigger()
	{
		Scenes.Setup(folder);
		ToggleObjects toggle = null;
		ToggleCoroutine blink = null;
		RandomEnabler enabler = null;
		DefaultTransform defaults = null;
		OnPhysics physics = null;
		DelayTrigger delay = null;
		SingleTrigger single = null;
		MeshRenderer textured = null;
		int entered = 0, delayed = 0, started = 0, called = 0;
		Engine.Build(() =>
		{
			toggle = Prefabs.Add<ToggleObjects>("Toggle");
			toggle.true_ = new[] { new GameObject("A") };
			toggle.false_ = new[] { new GameObject("B") };
			blink = Prefabs.Add<ToggleCoroutine>("Blink");
			blink.startState = true;
			enabler = Prefabs.Add<RandomEnabler>("Enabler");
			enabler.objs = new[] { new GameObject("C"), new GameObject("D") };
			Prefabs.Add<MeshRenderer>("Material").gameObject.AddComponent<RandomMaterial>().materials = new[] { new Material() };
			textured = Prefabs.Add<MeshRenderer>("Textured");
			textured.material = new Material();
			textured.gameObject.AddComponent<RandomTexture>().textures = new Texture[] { new Texture2D(4, 4) };
			// The 2 ends up as the default local x, as the asserts show: Position adds the offset
			// to (2, 0, 0), and ResetToDefault returns to it.
			defaults = Prefabs.Add<DefaultTransform>("Defaults", null, 2);
			physics = Prefabs.Add<OnPhysics>("Physics");
			physics.otherName = "Ball";
			physics.onEnter.AddListener(() => entered++);
			// A 1×1 trigger box at the origin. The non-trigger ball box added later overlaps it,
			// so onEnter fires once, because the ball's name matches otherName.
			Prefabs.Box(physics.gameObject, 1, 1, true);
			delay = Prefabs.Add<DelayTrigger>("Delay");
			delay.delayedCall.AddListener(() => delayed++);
			single = Prefabs.Add<SingleTrigger>("Single");
			single.onStart.AddListener(() => started++);
			single.onCall.AddListener(() => called++);
		});
		// A single frame runs the start callbacks: onStart fires once, and RandomTexture puts its
		// only texture, the 4×4 one, on the material.
		Engine.Frame();
		Assert.Equal(1, started);
		Assert.Equal(4, textured.material.mainTexture.width);

		toggle.Toggle();
		Assert.False(toggle.true_[0].activeSelf);
		Assert.True(toggle.false_[0].activeSelf);
		// The blinking object starts active and is expected to be off after 1.1 s and back on
		// about one second later.
		Engine.Run(1.1f);
		Assert.False(blink.gameObject.activeSelf);
		Engine.Run(1);
		Assert.True(blink.gameObject.activeSelf);
		enabler.RandomEnable();
		Assert.Equal(1, (enabler.objs[0].activeSelf ? 1 : 0) + (enabler.objs[1].activeSelf ? 1 : 0));

		defaults.Position(Vector3.up);
		Assert.Equal(new Vector3(2, 1, 0), defaults.transform.localPosition);
		defaults.ResetToDefault();
		Assert.Equal(new Vector3(2, 0, 0), defaults.transform.localPosition);

		GameObject ball = new GameObject("Ball");
		// A kinematic rigidbody lets the ball count for the trigger without being moved by
		// physics.
		ball.AddComponent<Rigidbody>().isKinematic = true;
		Prefabs.Box(ball, 1, 1, false);
		Engine.Frame();
		Assert.Equal(1, entered);

		delay.Call();
		single.OnCall();
		// The delayed call must not have fired after 0.5 s but must have fired by 1.1 s.
		// SingleTrigger's onCall runs right away.
		Engine.Run(0.5f);
		Assert.Equal(0, delayed);
		Engine.Run(0.6f);
		Assert.Equal(1, delayed);
		Assert.Equal(1, called);
		EventVector2 vector = new EventVector2();
		Vector2 got = Vector2.zero;
		vector.AddListener(v => got = v);
		vector.Invoke(Vector2.up);
		Assert.Equal(1, got.y);
	}

	[Fact]
	public void StSerializerConvertsValuesToBytesAndBack()
	{
		Assert.Equal(new List<int> { 7, -3 }, StSerializer.ToInts(StSerializer.Serialize(new List<int> { 7, -3 }).ToArray()));
		Assert.Equal(new List<float> { 1.5f }, StSerializer.ToFloats(StSerializer.Serialize(new List<float> { 1.5f }).ToArray()));
		Assert.Equal(new List<bool> { true, false }, StSerializer.ToBools(StSerializer.Serialize(new List<bool> { true, false }).ToArray()));
		Assert.Equal(new List<sbyte> { -5 }, StSerializer.ToSBytes(StSerializer.Serialize(new List<sbyte> { -5 }).ToArray()));
		Assert.Equal("ключ", StSerializer.ToString(StSerializer.Serialize("ключ")));
		BuilderData data = (BuilderData)StSerializer.DeserializeObj(StSerializer.SerializeObj(new BuilderData { body = 4 }));
		Assert.Equal(4, data.body);
		// Two arbitrary bytes are not a serialized object, so DeserializeObj is expected to return
		// null rather than throw.
		Assert.Null(StSerializer.DeserializeObj(new byte[] { 1, 2 }));
	}
}
