/*
 * Rider asset type holding a material and a button sprite on top of the inherited price and tier.
 */
using UnityEngine;

public class AssetRider : AssetBaseM 
{
	public Material mat;
	public Sprite buttonSprite;
}
