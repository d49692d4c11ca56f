using UnityEngine;

/// <summary>
/// A database of entries found by id.
/// </summary>
public class DBM0 : MonoBehaviour 
{
	public AssetMainM[] assets;

	/// <summary>
	/// Null when no entry has that id.
	/// </summary>
	public AssetMainM GetByID(byte id)
	{
		for(int i=0; i<assets.Length; i++)
		{
			if(assets[i].id == id)
				return assets[i];
		}
		return null;
	}
}
