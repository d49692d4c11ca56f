/*
 * Builds one copy of the light asset chosen by type at each point on Awake. Build can be called
 * again to replace every copy, and it destroys the previous ones first.
 */
using UnityEngine;

public class BuilderLight : MonoBehaviour 
{
	public byte type;
	public Transform[] points;
	GameObject[] objs;
	
	void Awake () 
	{
		objs = new GameObject[points.Length];	
		Build(Singleton<MnAssets>.ins.dbLights.GetByID(type));
	}

	public void Build(AssetMainM asset)
	{
		GameObject assetItem = asset.gameObject;
		assetItem.SetActive(false);
		
		for(int i=0; i<points.Length; i++)
		{
			Destroy(objs[i]);
			objs[i] = Instantiate(assetItem);
			objs[i].transform.SetParent(points[i].transform);
			objs[i].transform.Reset();
			objs[i].SetActive(true);
		}
		
		assetItem.SetActive(true);
	}
}
