/*
 * Exhaust asset type that adds nothing beyond the price and tier it inherits from AssetBaseM.
 */
using UnityEngine;

public class AssetExhaust : AssetBaseM 
{
	
}
