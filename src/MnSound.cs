/*
 * Turns music and car effects on per scene from the player's settings and per-scene flag arrays,
 * and keeps random music playing. A coroutine checks every second and picks a random clip whenever
 * the enabled source has stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MnSound : Singleton<MnSound> {

	public AudioClip[] musics;
	public AudioSourceX musicSource;
	public AudioSourceX coinShot;
	public AudioSourceX coinLoop;
	public bool[] carEffectScene;
	public bool[] musicScene;

	[HideInInspector]
	public bool carEffect;
	[HideInInspector]
	public bool music;

	void Start () {
		StartCoroutine(RandomMusic());
	}

	public void OnLevelWasLoaded(int level) {

		if (MnPlayer.ins.playerSave.music) {
			// Scenes past the end of the flag array default to on.
			music = GetValue(musicScene, level, true);
		}
		else {
			music = false;
		}
		musicSource.Enable(music);

		if (MnPlayer.ins.playerSave.effects) {
			carEffect = GetValue(carEffectScene, level, true); 
		}
		else {
			carEffect = false;
		}
	}

	IEnumerator RandomMusic() {
		while (true) {
			if (musicSource.enabled) {
				if (!musicSource.source.isPlaying) {
					// Integer Range excludes its maximum, so any clip can be picked, including the
					// one just played.
					musicSource.SetClip(musics[UnityEngine.Random.Range(0, musics.Length)]);
					musicSource.Play();
				}
			}

			yield return new WaitForSeconds(1);
		}
	}

	bool GetValue(bool[] values, int index, bool def) {
		if (values.Length > index) {
			return values[index];
		}
		else {
			return def;
		}
	}
}
