using UnityEngine;

/// <summary>
/// The rider's input: vertical from the gas and brake buttons, horizontal each frame from the
/// device's tilt ("gyro") or the on-screen wheel.
/// </summary>
public class MnInput : Singleton<MnInput> 
{
	public float vertical;
	public float horizontal;
	public UIWheel wheel;

	public void SetVertical(float value)
	{
		vertical = value;
	}

	void Update()
	{
		if(Singleton<MnPlayer>.ins.playerSave.control == "gyro")
			horizontal = Mathf.Clamp(Input.acceleration.x, -1, 1);
		else
			horizontal = wheel.value;
	}
}
