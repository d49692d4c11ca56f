/*
 * Creates the car's AudioSources from the MnAssets prefab, links itself to the parent RacingBody
 * and loads each configured engine-sound id into the matching custom slot. Its public methods map
 * car events to fixed indices: engine pitch uses the Engine custom source, and horn, hit, crash,
 * skid and brake use general sources 1 to 5.
 */
using UnityEngine;

public class EffectsAudio : MonoBehaviour 
{
	AudioSources audioSources;
	public byte[] audios;
	
	void Awake()
	{
		GameObject obj = Instantiate(Singleton<MnAssets>.ins.audioSources);
		obj.transform.SetParent(transform);
		obj.transform.Reset();
		audioSources = obj.GetComponent<AudioSources>();
		GetComponentInParent<RacingBody>().effectsAudio = this;
		SetAllAudio();
	}
	
	public void SetAllAudio()
	{
		Debug.Log("SetAllAudio");
		// The index i is both the position in audios and the slot in customAudio, so audios must
		// not be longer than customAudio.
		for(byte i=0; i<audios.Length; i++)
		{
			audioSources.SetAudio(i, audios[i]);
		}
	}
	
	public void EnginePitch(float value)
	{
		audioSources.customAudio[(int)AudioTypes.Engine].Pitch(value);
	}
	
	public void GearSound()
	{
	}
	
	public void HornSound()
	{
		audioSources.generalAudio[1].Play();
	}
	
	public void HitSound()
	{
		audioSources.generalAudio[2].Play();
	}
	
	public void CrashSound()
	{
		audioSources.generalAudio[3].Play();
	}
	
	public void SkidSound(bool value)
	{
		audioSources.generalAudio[4].Activate(value);
	}
	
	/// <summary>
	/// Shares general source 5 with BrakeSound and acts only when value is true.
	/// </summary>
	public void SpeedBreak(bool value)
	{
		if(value)
			audioSources.generalAudio[5].ActivateWay(false, true);
	}
	
	public void BrakeSound(bool value)
	{
		audioSources.generalAudio[5].Activate(value);
	}
}
