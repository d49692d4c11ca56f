/*
 * Keeps gas and brake values and forwards one vertical axis to MnInput; any positive brake sends
 * -1, overriding gas.
 */
using UnityEngine;

public class InputCor : MonoBehaviour {
	public float gas, brake = 0;
	public void SetGas (float var) {
		gas = var;
		SendVertical();
	}
	public void SetBrake (float var) {
		brake = var;
		SendVertical();
	}
	
	void SendVertical () {
		if (brake > 0) {
			MnInput.ins.SetVertical(-1);
		}
		else {
			MnInput.ins.SetVertical(gas);
		}
	}
}
