using UnityEngine;

/// <summary>
/// One sound slot over an AudioSource; nothing sounds while it is disabled.
/// </summary>
public class AudioSourceX : MonoBehaviour 
{
	public AudioSource source;
	float pitch = 1;

	/// <summary>
	/// Public so that AudioSources can call it before Enable; a second call does no harm.
	/// </summary>
	public void Awake()
	{
		if(!source)
			source = GetComponent<AudioSource>();
	}

	public void Enable(bool value)
	{
		enabled = value;
		if(!value)
			source.Stop();
	}

	/// <summary>
	/// The slot's looping sound, playing while the slot is enabled.
	/// </summary>
	public void SetAudio(AssetAudio asset)
	{
		source.clip = asset.clip;
		source.volume = asset.volume;
		pitch = asset.pitch;
		source.pitch = pitch;
		Activate(true);
	}

	public void SetClip(AudioClip clip)
	{
		source.clip = clip;
	}

	public void Play()
	{
		if(enabled)
			source.Play();
	}

	public void Stop()
	{
		source.Stop();
	}

	/// <summary>
	/// Relative to the asset's own pitch.
	/// </summary>
	public void Pitch(float value)
	{
		source.pitch = pitch * value;
	}

	/// <summary>
	/// A looping sound on or off.
	/// </summary>
	public void Activate(bool value)
	{
		ActivateWay(true, value);
	}

	/// <summary>
	/// Starts the sound, looping or once, unless it is already playing; false stops it.
	/// </summary>
	public void ActivateWay(bool loop, bool value)
	{
		if(!value)
		{
			source.Stop();
			return;
		}
		source.loop = loop;
		if(enabled && !source.isPlaying)
			source.Play();
	}
}
