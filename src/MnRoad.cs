using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The road: its lanes, its weathers, and the traffic set in lanes ahead of the local rider and
/// removed once far behind the rearmost bike or far ahead of the frontmost.
/// </summary>
public class MnRoad : Singleton<MnRoad> 
{
	public AssetWheather[] assetWheathers;
	public float[] lanes;
	public float ahead = 200;
	public float behind = 30;
	public float minGap = 15;
	public float maxGap = 40;
	List<GameObject> cars = new List<GameObject>();
	float nextZ = 40;

	/// <summary>
	/// A random index into assetWheathers.
	/// </summary>
	public byte SelectEffect()
	{
		return (byte)Random.Range(0, assetWheathers.Length);
	}

	void Update()
	{
		if(!PlayerDriver.ins)
			return;

		float riderZ = PlayerDriver.ins.transform.position.z;
		float rearZ = riderZ, frontZ = riderZ;
		foreach(GameObject bike in Singleton<MnRace>.ins.cars)
		{
			if(!bike)
				continue;
			rearZ = Mathf.Min(rearZ, bike.transform.position.z);
			frontZ = Mathf.Max(frontZ, bike.transform.position.z);
		}
		for(int i=cars.Count-1; i>=0; i--)
		{
			float z = cars[i].transform.position.z;
			if(z < rearZ - behind || z > frontZ + ahead * 2)
			{
				Destroy(cars[i]);
				cars.RemoveAt(i);
			}
		}

		nextZ = Mathf.Max(nextZ, riderZ + minGap);
		while(nextZ < riderZ + ahead)
		{
			Spawn(nextZ);
			nextZ += Random.Range(minGap, maxGap);
		}
	}

	/// <summary>
	/// A traffic car picked with the weight spawnRate, in a random lane, named "TrafficCar".
	/// </summary>
	void Spawn(float z)
	{
		AssetMainM[] assets = Singleton<MnAssets>.ins.dbTraffic.assets;
		int total = 0;
		foreach(AssetMainM asset in assets)
			total += ((AssetTrafficCar)asset).spawnRate;

		int pick = Random.Range(0, total);
		foreach(AssetMainM asset in assets)
		{
			pick -= ((AssetTrafficCar)asset).spawnRate;
			if(pick < 0)
			{
				Vector3 position = new Vector3(lanes[Random.Range(0, lanes.Length)], 0, z);
				GameObject car = (GameObject)Instantiate(asset.gameObject, position, Quaternion.identity);
				car.name = "TrafficCar";
				cars.Add(car);
				return;
			}
		}
	}
}
