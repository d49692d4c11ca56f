/*
 * Converts values to and from bytes. Whole objects go through BinaryFormatter, lists of simple
 * types through BitConverter, and strings through UTF-8. Each Serialize overload pairs with a To
 * reader that expects the same element size: one byte for byte, sbyte and bool, and four for int
 * and float. BitConverter uses the machine's byte order, so the data reads back correctly only
 * where endianness matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

public static class StSerializer {
	public static byte[] SerializeObj(object _var) {
		MemoryStream _stream = new MemoryStream ();
		BinaryFormatter _bf = new BinaryFormatter ();
		_bf.Serialize (_stream, _var);
		_stream.Close ();

		// MemoryStream.ToArray still works after Close, so the bytes can be read here.
		return _stream.ToArray();
	}

	public static object DeserializeObj(byte[] _data) {
		try {
			MemoryStream _stream = new MemoryStream (_data);
			BinaryFormatter _bf = new BinaryFormatter ();
			
			object _ret = _bf.Deserialize (_stream);
			_stream.Close ();
			
			return _ret;
		} catch {
			return null;
		}

	}




	#region single type: byte, sbyte, bool, int, float, string
	public static List<byte> Serialize(List<byte> data) {
		return data;
	}
	public static byte[] ToBytes(byte[] data) {
		return data;
	}
	public static List<byte> Serialize(List<sbyte> data) {
		List<byte> _data = new List<byte> ();
		
		for (int i = 0; i < data.Count; i++) {
			_data.Add ((byte)data[i]);
		}
		
		return _data;
	}
	public static List<sbyte> ToSBytes(byte[] data) {
		List<sbyte> _data = new List<sbyte> ();
		
		for (int i = 0; i < data.Length; i++) {
			_data.Add ((sbyte)data[i]);
		}
		
		return _data;
	}
	public static List<byte> Serialize(List<bool> data) {
		List<byte> _data = new List<byte> ();
		
		for (int i = 0; i < data.Count; i++) {
			_data.AddRange(System.BitConverter.GetBytes(data[i]));
		}
		
		return _data;
	}
	public static List<bool> ToBools(byte[] data) {
		List<bool> _data = new List<bool> ();
		
		for (int i = 0; i < data.Length; i++) {
			// Each byte becomes one bool, with any nonzero byte read as true.
			_data.Add(System.BitConverter.ToBoolean(data, i));
		}
		
		return _data;
	}
	public static List<byte> Serialize(List<int> data) {
		List<byte> _data = new List<byte> ();
		
		for (int i = 0; i < data.Count; i++) {
			_data.AddRange(System.BitConverter.GetBytes(data[i]));
		}
		
		return _data;
	}
	public static List<int> ToInts(byte[] data) {
		List<int> _data = new List<int> ();
		
		// Reads four bytes per int, so a length that is not a multiple of four throws on the final
		// partial chunk.
		for (int i = 0; i < data.Length; i+=4) {
			_data.Add(System.BitConverter.ToInt32(data, i));
		}
		
		return _data;
	}
	public static List<byte> Serialize(List<float> data) {
		List<byte> _data = new List<byte> ();
		
		for (int i = 0; i < data.Count; i++) {
			_data.AddRange(System.BitConverter.GetBytes(data[i]));
		}
		
		return _data;
	}
	public static List<float> ToFloats(byte[] data) {
		List<float> _data = new List<float> ();
		
		for (int i = 0; i < data.Length; i+=4) {
			_data.Add (System.BitConverter.ToSingle(data, i));
		}
		
		return _data;
	}
	public static byte[] Serialize(string str) {
		return Encoding.UTF8.GetBytes(str);
	}
	public static string ToString(byte[] bytes) {
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
	#endregion
}
