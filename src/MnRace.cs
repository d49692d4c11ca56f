using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one race map: spawns and builds the bikes, counts down, and ends bot and online races when
/// a rider has ridden the distance. The single race runs until a crash.
/// </summary>
public class MnRace : Singleton<MnRace> 
{
	public int nearMiss;
	public bool isStarted;
	public bool isEnded;
	public int counter;
	public float distance = 1000;
	[HideInInspector] public GameObject[] cars = new GameObject[2];

	void Awake()
	{
		base.Awake();
		Instantiate(Singleton<MnAssets>.ins.mainCam);
	}

	void Start()
	{
		SingletonP<MnClient>.ins.SpawnAvatar();
		SingletonP<MnClient>.ins.AvatarBuilder();

		switch(Singleton<MnRoom>.ins.raceMode)
		{
		case RaceMode.SoloCompetion:
			SingletonP<MnClient>.ins.AllReady();
			break;
		case 1:
			Singleton<MnRoom>.ins.BotRaceReady();
			break;
		case RaceModes.ONLINE:
			SingletonP<MnClient>.ins.ClientReady();
			break;
		}
	}

	void Update()
	{
		if(!isStarted || isEnded || Singleton<MnRoom>.ins.raceMode == RaceMode.SoloCompetion)
			return;

		int myIndex = SingletonP<MnClient>.ins.myIndex;
		if(Finished(myIndex))
			SingletonP<MnClient>.ins.ClientWin();
		else if(Singleton<MnRoom>.ins.raceMode == 1 && Finished(1 - myIndex))
			SingletonP<MnClient>.ins.ClientLose();
	}

	bool Finished(int index)
	{
		return cars[index] && cars[index].transform.position.z >= distance;
	}

	public void StartCounter()
	{
		StartCoroutine(Counter());
	}

	IEnumerator Counter()
	{
		for(counter = 3; counter > 0; counter--)
			yield return new WaitForSeconds(1);
		isStarted = true;
	}

	/// <summary>
	/// A bike in lane index; the local rider's gets the driver and the near-miss colliders.
	/// </summary>
	public GameObject SpawnCar(int index)
	{
		Vector3 position = new Vector3(Singleton<MnRoad>.ins.lanes[index], 0, 0);
		GameObject car = (GameObject)Instantiate(Singleton<MnAssets>.ins.baseMotor, position, Quaternion.identity);
		cars[index] = car;

		if(index == SingletonP<MnClient>.ins.myIndex)
		{
			GameObject missColliders = Instantiate(Singleton<MnAssets>.ins.missColliders);
			missColliders.transform.SetParent(car.transform);
			missColliders.transform.Reset();
			foreach(MissCollider missCollider in missColliders.GetComponentsInChildren<MissCollider>())
				missCollider.nearColliders = Singleton<NearColliders>.ins;
			car.AddComponent<PlayerDriver>();
		}
		return car;
	}

	/// <summary>
	/// Builds that bike from its data; the bot's body (byte.MaxValue) is picked at random.
	/// </summary>
	public void BuildCar(int index, BuilderData builderData)
	{
		if(builderData.body == byte.MaxValue)
		{
			AssetMainM[] bodies = Singleton<MnAssets>.ins.dbBodies.assets;
			builderData.body = bodies[Random.Range(0, bodies.Length)].id;
		}

		BuilderAll builderAll = cars[index].GetComponent<BuilderAll>();
		builderAll.BuildData(builderData);
		builderAll.BuildAll();
		builderAll.StartCoroutine(builderAll.BuildAvatar(index));
	}

	public void DestroyOpponent()
	{
		Destroy(cars[1 - SingletonP<MnClient>.ins.myIndex]);
	}
}
