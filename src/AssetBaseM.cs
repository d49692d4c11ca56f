/*
 * Extends AssetMainM with an integer price and a byte tier, inherited by the audio, exhaust, rider
 * and body asset types.
 */
using UnityEngine;

public class AssetBaseM : AssetMainM 
{
	public int price;
	public byte tier;
}
