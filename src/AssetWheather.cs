using UnityEngine;

/// <summary>
/// Weather entry: sky, fog and the optional sun flare and effect shown over the camera.
/// </summary>
public class AssetWheather : AssetMainM 
{
	public Material skybox;
	public Color fogColor;
	public GameObject sunFlare;
	public GameObject wheatherEffect;
}
