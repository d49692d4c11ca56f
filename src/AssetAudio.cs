/*
 * Asset entry carrying an audio clip with pitch and volume values, both defaulting to one.
 */
using UnityEngine;

public class AssetAudio : AssetBaseM 
{
	public AudioClip clip;
	public float pitch = 1;
	public float volume = 1;
}
