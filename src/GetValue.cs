using System.Runtime.Serialization;

/// <summary>
/// Reads a saved value into field; a name that an older save lacks leaves the field as it was.
/// </summary>
public static class GetValue
{
	public static void MyGetString(this SerializationInfo info, ref string field, string name)
	{
		MyGetObject(info, ref field, name);
	}

	public static void MyGetInt(this SerializationInfo info, ref int field, string name)
	{
		MyGetObject(info, ref field, name);
	}

	public static void MyGetLong(this SerializationInfo info, ref long field, string name)
	{
		MyGetObject(info, ref field, name);
	}

	public static void MyGetBool(this SerializationInfo info, ref bool field, string name)
	{
		MyGetObject(info, ref field, name);
	}

	public static void MyGetByte(this SerializationInfo info, ref byte field, string name)
	{
		MyGetObject(info, ref field, name);
	}

	public static void MyGetObject<T>(this SerializationInfo info, ref T field, string name)
	{
		foreach(SerializationEntry entry in info)
		{
			if(entry.Name == name)
				field = (T)info.GetValue(name, typeof(T));
		}
	}
}
