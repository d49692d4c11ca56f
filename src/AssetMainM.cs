using UnityEngine;

/// <summary>
/// Base of every database entry; entries are prefab templates that the builders clone.
/// </summary>
public class AssetMainM : MonoBehaviour 
{
	public byte id;
	public string assetName;
}
