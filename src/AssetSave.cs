/*
 * Persists the last chosen body and a per-body flag array through a custom ISerializable round
 * trip stored under the "AssetSave" preference key. Save turns the whole object into bytes and
 * writes them, and Load reads them back and copies both fields into this instance.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class AssetSave : ISerializable
{
	public byte lastBody;
	public bool[] bodies;
	
	public AssetSave()
	{
		
	}
	
	/// <summary>
	/// Deserialization constructor paired with GetObjectData, so the keys read here must match the
	/// names written there.
	/// </summary>
	public AssetSave(SerializationInfo info, StreamingContext context)
	{
		info.MyGetByte(ref lastBody, "lastBody");
		info.MyGetObject<bool[]>(ref bodies, "bodies");
	}
	
	public void Save()
	{
		byte[] buffer = StSerializer.SerializeObj(this);
		StPlayerPrefs.Set("AssetSave", buffer);
	}
	
	/// <summary>
	/// Copies into the existing instance and returns it, so callers can chain Load after
	/// construction and keep the same reference.
	/// </summary>
	public AssetSave Load()
	{
		byte[] buffer = StPlayerPrefs.Get("AssetSave");
		AssetSave bufferAssetSave = (AssetSave)StSerializer.DeserializeObj(buffer);

		if(buffer != null)
		{
			lastBody = bufferAssetSave.lastBody;
			bodies = bufferAssetSave.bodies;
		}
		
		return this;
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("lastBody", lastBody);
		info.AddValue("bodies", bodies);
	}
}
