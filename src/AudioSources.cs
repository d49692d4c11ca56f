/*
 * Holds two arrays of AudioSourceX wrappers for one car. On Awake it enables them according to
 * MnSound's carEffect flag, then follows a bool message on eventType to switch them all on or off.
 * SetAudio looks up an engine-sound asset by id and assigns it to one custom slot.
 */
using UnityEngine;

public class AudioSources : MonoBehaviour
{
    public AudioSourceX[] customAudio;
	public AudioSourceX[] generalAudio;
	public string eventType = "CarAudio";
	
	void Awake()
	{
		ActivateSources(Singleton<MnSound>.ins.carEffect);
		Register(true);
	}
	
	public void SetAudio(byte type1, byte id)
	{
		AssetAudio asset = Singleton<MnAssets>.ins.dbEngineSounds.GetByID(id) as AssetAudio;
		customAudio[type1].SetAudio(asset);
	}
	
	void ActivateSources(bool value)
	{
		for(int i=0; i<customAudio.Length; i++)
		{
			customAudio[i].Awake();
			customAudio[i].Enable(value);
		}
		
		for(int i=0; i<generalAudio.Length; i++)
		{
			generalAudio[i].Awake();
			generalAudio[i].Enable(value);
		}
	}
	
	void OnDestroy()
	{
		Register(false);
	}
	
	/// <summary>
	/// Adding in Awake and removing in OnDestroy ties the listener's lifetime to this component, so
	/// a destroyed car no longer reacts to the message.
	/// </summary>
	void Register(bool value)
	{
		if(value)
			Messenger<bool>.AddListener(eventType,Listener);
		else
			Messenger<bool>.RemoveListener(eventType,Listener);
	}
	
	void Listener(bool value)
	{
		ActivateSources(value);
	}
}
