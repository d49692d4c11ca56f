/*
 * Traffic car asset type with an integer spawn rate, deriving directly from AssetMainM and so
 * carrying no price or tier.
 */
using UnityEngine;

public class AssetTrafficCar : AssetMainM 
{
	public int spawnRate;
}
