/*
 * Holds a type byte and an array of audio sources. Build does nothing with the asset it receives.
 */
using UnityEngine;

public class BuilderSound : MonoBehaviour 
{
	public byte type;
	public AudioSource[] sources;
	
	public void Build(AssetMainM asset)
	{}
}
