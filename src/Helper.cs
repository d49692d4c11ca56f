using UnityEngine;

public static class Helper
{
	/// <summary>
	/// Places target between from (t 0) and to (t 1), position and rotation.
	/// </summary>
	public static void LerpBetween(Transform target, Transform from, Transform to, float t)
	{
		target.position = Vector3.Lerp(from.position, to.position, t);
		target.rotation = Quaternion.Lerp(from.rotation, to.rotation, t);
	}
}
