/*
 * Places a copy of an exhaust asset at each point and keeps the particle system found on each
 * copy. On Awake it registers itself with the parent EffectsBody at the slot given by type.
 * OneShot plays every stored system, while Emission plays or stops them together.
 */
using UnityEngine;

public class BuilderExhaust : MonoBehaviour 
{
	public byte type;
	public byte id;
	public Transform[] points;
	GameObject[] objs;
	public ParticleSystem[] systems;
	
	void Awake()
	{
		EffectsBody effectsCar = GetComponentInParent<EffectsBody>();
		ArrayEx.Set(ref effectsCar.builderExhaust, type, this, false);
		objs = new GameObject[points.Length];
		systems = new ParticleSystem[points.Length];
		// If the id is not found, nothing is built and every entry in systems stays null.
		AssetMainM asset = Singleton<MnAssets>.ins.dbExhaust.GetByID(id);
		if(asset)
			Build(asset);
	}
	
	public void Build(AssetMainM asset)
	{
		GameObject assetItem = asset.gameObject;
		assetItem.SetActive(false);

		for(int i=0; i<points.Length; i++)
		{
			Destroy(objs[i]);
			// Copies are made from the deactivated source, so each one stays inactive until it has
			// been parented and reset under its point.
			objs[i] = Instantiate(assetItem);
			objs[i].transform.SetParent(points[i].transform);
			objs[i].transform.Reset();
			objs[i].SetActive(true);
			Destroy(systems[i]);
			systems[i] = objs[i].GetComponent<ParticleSystem>();
		}
		
		assetItem.SetActive(true);
	}
	
	public void OneShot()
	{
		for(int i=0; i<systems.Length; i++)
		{
			systems[i].Play();
		}
	}

	public void Emission(bool value)
	{
		Debug.Log("Emission: " + value);
		if(value)
		{
			for(int i=0; i<points.Length; i++)
			{
				systems[i].Play();
			}
		}
		else
		{
			for(int i=0; i<points.Length; i++)
			{
				systems[i].Stop();
			}
		}
	}
}
