/*
 * Builds in code the templates that the scenes hand to MnAssets and MnRoad: the bike, camera rig,
 * near-miss triggers, bot driver, floating avatar, sound slots, weathers and six databases of one
 * or two entries. The static helpers Obj, Add, Box and Probe make plain objects, components and
 * box colliders, and Scenes reuses them through a static using. Entry gives a database entry its
 * id and name, Db groups entries, and Body and Traffic fill in the bodies and traffic cars. The
 * shared texture, sprite, silent clip and material fill every art slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The prefab assets MnAssets holds, made in code with blank placeholder art: silent clips, empty
/// textures, plain materials.
/// </summary>
public class Prefabs
{
	/// <summary>
	/// Traffic gives each traffic car this layer, and Bot turns it into the casters' mask 1
	/// &lt;&lt; 8 = 256, which has only that bit set.
	/// </summary>
	public const int TrafficLayer = 8;
	public Texture2D texture = new Texture2D(64, 64);
	public Sprite sprite;
	/// <summary>
	/// 88200 samples at 44100 Hz on one channel make a two-second clip, shared by the engine entry
	/// and every sound slot.
	/// </summary>
	public AudioClip clip = AudioClip.Create("silence", 88200, 1, 44100, false);
	public Material material = new Material();
	public GameObject baseMotor, mainCam, missColliders, botDriver, floatingUI, audioSources;
	public DBM0 dbBodies, dbRiders, dbLights, dbExhaust, dbEngineSounds, dbTraffic;
	public Sprite[] memberIcons;
	public AssetWheather[] wheathers;

	/// <summary>
	/// Positions are local to parent when one is given; y is always 0.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, z).AddComponent<T>();
	}

	/// <summary>
	/// The height is fixed at 1.5. Width sets the x size, length sets the z size, and z moves the
	/// centre forward; no call here passes z.
	/// </summary>
	public static BoxCollider Box(GameObject go, float width, float length, bool trigger, float z = 0)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, 1.5f, length);
		box.center = new Vector3(0, 0, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Makes a trigger box on a new child that carries a ColliderCounter. For example, Traffic's
	/// front probe at z 6 with length 6 covers z 3 to 9 in the car's space.
	/// </summary>
	public static ColliderCounter Probe(string name, Transform parent, float x, float z, float width, float length)
	{
		ColliderCounter counter = Add<ColliderCounter>(name, parent, x, z);
		Box(counter.gameObject, width, length, true);
		return counter;
	}

	/// <summary>
	/// Callers fill the type's own fields after this returns. Ids repeat across databases (many are
	/// 0) but not within one, because DBM0.GetByID returns the first entry with a given id.
	/// </summary>
	static T Entry<T>(string name, byte id) where T : AssetMainM
	{
		T asset = Add<T>(name);
		asset.id = id;
		asset.assetName = name;
		Engine.MarkAsset(asset.gameObject);
		return asset;
	}

	static DBM0 Db(string name, params AssetMainM[] assets)
	{
		DBM0 db = Add<DBM0>(name);
		db.assets = assets;
		Engine.MarkAsset(db.gameObject);
		return db;
	}

	/// <summary>
	/// The AudioSource is added after AudioSourceX, so the Awake that AudioSourceX runs when it is
	/// added finds none; assigning source here fills the slot.
	/// </summary>
	public AudioSourceX Sound(string name, Transform parent)
	{
		AudioSourceX slot = Add<AudioSourceX>(name, parent);
		slot.source = slot.gameObject.AddComponent<AudioSource>();
		slot.source.clip = clip;
		return slot;
	}

	public Prefabs()
	{
		sprite = Sprite.Create(texture, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
		// The three sprites are distinct objects, so Array.IndexOf over memberIcons can tell them
		// apart: the full texture centred, the full texture with a corner pivot, and its 32 by 32
		// lower-left quarter.
		memberIcons = new[] { sprite, Sprite.Create(texture, new Rect(0, 0, 64, 64), Vector2.zero), Sprite.Create(texture, new Rect(0, 0, 32, 32), Vector2.zero) };

		AssetAudio engine = Entry<AssetAudio>("EngineSound", 0);
		engine.clip = clip;
		dbEngineSounds = Db("DbEngineSounds", engine);

		AssetExhaust exhaust = Entry<AssetExhaust>("Exhaust", 0);
		exhaust.gameObject.AddComponent<ParticleSystem>();
		dbExhaust = Db("DbExhaust", exhaust);
		dbLights = Db("DbLights", Entry<AssetBaseM>("Light", 0));
		AssetRider rider = Entry<AssetRider>("Rider", 0);
		rider.mat = material;
		rider.buttonSprite = sprite;
		dbRiders = Db("DbRiders", rider);
		dbBodies = Db("DbBodies", Body("Street", 0, 0.5f), Body("Sport", 1, 0.8f));
		// With spawn rates 3 and 1, MnRoad.Spawn draws pick from 0 to 3. It chooses the Sedan for
		// 0, 1 and 2 and the Truck for 3, so three cars in four are sedans.
		dbTraffic = Db("DbTraffic", Traffic("Sedan", 0, 3), Traffic("Truck", 1, 1));

		audioSources = Obj("AudioSources");
		AudioSources sources = audioSources.AddComponent<AudioSources>();
		sources.customAudio = new[] { Sound("Engine", audioSources.transform) };
		sources.generalAudio = new AudioSourceX[6];
		for (int i = 0; i < 6; i++)
			sources.generalAudio[i] = Sound("General" + i, audioSources.transform);
		Engine.MarkAsset(audioSources);

		MotorAndCamera();
		Bot();

		floatingUI = Obj("FloatingUI");
		floatingUI.AddComponent<FloatingUI>().sprite = Add<UI2DSprite>("Avatar", floatingUI.transform);
		Engine.MarkAsset(floatingUI);

		AssetWheather clear = Entry<AssetWheather>("Clear", 0);
		clear.skybox = material;
		// The two fog colours differ, which lets Program name the current weather by matching
		// RenderSettings.fogColor against them.
		clear.fogColor = new Color(0.7f, 0.8f, 0.9f);
		AssetWheather rain = Entry<AssetWheather>("Rain", 1);
		rain.fogColor = new Color(0.4f, 0.4f, 0.45f);
		rain.wheatherEffect = Obj("RainEffect");
		rain.wheatherEffect.AddComponent<ParticleSystem>();
		Engine.MarkAsset(rain.wheatherEffect);
		wheathers = new[] { clear, rain };
	}

	AssetBody Body(string name, byte id, float speed)
	{
		AssetBody body = Entry<AssetBody>(name, id);
		body.speed = speed;
		// Body ids 0 and 1 give prices 0 and 2000.
		body.price = id * 2000;
		Transform t = body.transform;

		EffectsBody effects = body.gameObject.AddComponent<EffectsBody>();
		effects.innerCam = Obj("InnerCam", t).transform;
		effects.gidonPivot = Obj("Gidon", t).transform;
		effects.lookPoint = Obj("LookPoint", t).transform;
		effects.handPointsDefaults = new[] { Add<DefaultTransform>("HandL", t), Add<DefaultTransform>("HandR", t) };
		effects.handPoints = new[] { effects.handPointsDefaults[0].transform, effects.handPointsDefaults[1].transform };
		effects.footPoints = new[] { Obj("Foot", t).transform };
		body.gameObject.AddComponent<EffectsTilt>().body = Obj("Frame", t).transform;
		body.gameObject.AddComponent<EffectsLight>().lights = new[] { Obj("Head", t), Obj("Tail", t), Obj("Brake", t) };
		body.gameObject.AddComponent<EffectsAudio>().audios = new byte[] { 0 };
		BuilderExhaust builderExhaust = Add<BuilderExhaust>("Exhausts", t);
		builderExhaust.points = new[] { Obj("Pipe", builderExhaust.transform).transform };
		Add<BuilderLight>("Lights", t).points = new[] { Obj("Lamp", t).transform };
		return body;
	}

	AssetTrafficCar Traffic(string name, byte id, int spawnRate)
	{
		AssetTrafficCar asset = Entry<AssetTrafficCar>(name, id);
		asset.spawnRate = spawnRate;
		GameObject go = asset.gameObject;
		go.layer = TrafficLayer;
		// Id 0 gets a box 4 long and any other id one 7 long, so the Sedan is 4 and the Truck 7.
		// The box is solid rather than a trigger.
		Box(go, 1.8f, id == 0 ? 4 : 7, false);
		TrafficCar car = go.AddComponent<TrafficCar>();
		car.rigid = go.AddComponent<Rigidbody>();
		car.colF = Probe("Front", go.transform, 0, 6, 1.5f, 6);
		car.sideCol = new[] { Probe("Left", go.transform, -3, 0, 1.5f, 8), Probe("Right", go.transform, 3, 0, 1.5f, 8) };
		car.lightGroup = new[] { Obj("Lights", go.transform), Obj("SignalL", go.transform), Obj("SignalR", go.transform) };
		Add<WheelSpinTraffic>("Wheel", go.transform).speed = new Vector3(10, 0, 0);
		return asset;
	}

	void MotorAndCamera()
	{
		baseMotor = Obj("Motor");
		baseMotor.AddComponent<Rigidbody>();
		Box(baseMotor, 0.6f, 2, false);
		baseMotor.AddComponent<PhotonView>();
		baseMotor.AddComponent<RacingBody>();
		baseMotor.AddComponent<PlayerEffects>();
		baseMotor.AddComponent<PlayerEffectsMain>();
		baseMotor.AddComponent<MultiDriver>();
		BuilderAll builderAll = baseMotor.AddComponent<BuilderAll>();
		builderAll.builderBody = Add<BuilderBody>("BodyPivot", baseMotor.transform);
		builderAll.floatingWorld = Add<FloatingWorld>("Floating", baseMotor.transform);
		// Keeping Floating inactive holds back FloatingWorld.Awake, which reads
		// Singleton<MnAssets>.ins. Unity skips Awake on inactive objects, so it does not run while
		// the template is built.
		builderAll.floatingWorld.gameObject.SetActive(false);
		Engine.MarkAsset(baseMotor);

		missColliders = Obj("MissColliders");
		// Two triggers sit 1.8 either side of centre. MnRace.SpawnCar parents a clone of this
		// group to the local rider's bike and links each MissCollider to NearColliders.
		Box(Add<MissCollider>("MissLeft", missColliders.transform, -1.8f).gameObject, 1.5f, 3, true);
		Box(Add<MissCollider>("MissRight", missColliders.transform, 1.8f).gameObject, 1.5f, 3, true);
		Engine.MarkAsset(missColliders);

		mainCam = Obj("MainCam");
		MnMainCam cam = mainCam.AddComponent<MnMainCam>();
		cam.targetChildPivot = Obj("Pivot", mainCam.transform).transform;
		cam.points = new[] { Obj("back", cam.targetChildPivot, 0, -4).transform, Obj("inner", cam.targetChildPivot, 0, 0.3f).transform };
		cam.camObject = Obj("CamObject", mainCam.transform).transform;
		cam.mainCam = Add<Camera>("Camera", cam.camObject).transform;
		CameraZoom zoom = cam.mainCam.gameObject.AddComponent<CameraZoom>();
		zoom.min = -1;
		zoom.max = 0;
		Engine.MarkAsset(mainCam);
	}

	void Bot()
	{
		TrafficGuide guide = Add<TrafficGuide>("TrafficGuide");
		guide.rangeCasters = new RangeCaster[4];
		for (int i = 0; i < 4; i++)
		{
			// The positions -4.5 + 3 * i give -4.5, -1.5, 1.5 and 4.5, the same values Scenes.Map
			// puts in MnRoad.lanes.
			guide.rangeCasters[i] = Add<RangeCaster>("Caster" + i, guide.transform, -4.5f + 3 * i);
			guide.rangeCasters[i].mask = 1 << TrafficLayer;
		}
		Engine.MarkAsset(guide.gameObject);

		botDriver = Obj("BotDriver");
		BotDriver driver = botDriver.AddComponent<BotDriver>();
		driver.guide = guide;
		// Ahead, at z 12 with length 16, covers 4 to 20. Brake, at z 4 with length 4, covers 2 to
		// 6, so the two overlap between 4 and 6.
		driver.colN = Probe("Ahead", botDriver.transform, 0, 12, 1, 16);
		driver.colBr = Probe("Brake", botDriver.transform, 0, 4, 1, 4);
		driver.colL = Probe("Left", botDriver.transform, -1.5f, 0, 1.2f, 5);
		driver.colR = Probe("Right", botDriver.transform, 1.5f, 0, 1.2f, 5);
		Engine.MarkAsset(botDriver);
	}
}
