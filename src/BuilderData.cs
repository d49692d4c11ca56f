/*
 * Serializable snapshot of the chosen body id. It is built empty, from an AssetSave's last body,
 * or from serialized data stored under the key "body".
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class BuilderData : ISerializable 
{
	public byte body;
	
	public BuilderData()
	{

	}
	
	public BuilderData(AssetSave assetCarSave)
	{
		body = assetCarSave.lastBody;
	}
	
	public BuilderData(SerializationInfo info, StreamingContext context)
	{
		info.MyGetByte(ref body, "body");
	}
	
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("body", body);
	}
}
