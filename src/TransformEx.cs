using UnityEngine;

public static class TransformEx
{
	/// <summary>
	/// Local position zero, rotation identity, scale one.
	/// </summary>
	public static void Reset(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
}
