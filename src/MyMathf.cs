using UnityEngine;

public static class MyMathf
{
	/// <summary>
	/// Clamps an euler angle reported as 0..360 to min..max, read as -180..180.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if(angle > 180)
			angle -= 360;
		else if(angle < -180)
			angle += 360;
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Maps value from min..max onto a..b: min gives a, max gives b.
	/// </summary>
	public static float Normalize(float a, float b, float min, float max, float value)
	{
		return a + (value - min) / (max - min) * (b - a);
	}
}
