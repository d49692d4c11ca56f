/*
 * Counts near misses for the race and shows a streak multiplier for three unscaled seconds after
 * the latest miss. A miss inside that window extends the streak, and otherwise the streak resets
 * to one. Crash closes the window, which ends the timer and hides the display.
 */
using UnityEngine;
using System.Collections;

public class NearColliders : Singleton<NearColliders> 
{
	public int serialMiss = 0;
	public float missTime = 0;
	public AudioSourceX audiosource;
	private Coroutine missTimer;
	
	public void Miss()
	{
		Singleton<MnRace>.ins.nearMiss ++;
		audiosource.Play();
		if(missTime > 0)
		{
			serialMiss++;
		}
		else
		{
			serialMiss=1;
		}
		
		Singleton<UIGame>.ins.missLabel.text = "x" + serialMiss.ToString();
		missTime = 3;
		// Stopping the previous timer before starting a new one keeps only one countdown running.
		if(missTimer != null)
			StopCoroutine(missTimer);
			
		missTimer = StartCoroutine( MissTimer() );
	}
	
	public void Crash()
	{
		missTime = 0;
	}
	
	IEnumerator MissTimer()
	{
		Singleton<UIGame>.ins.missObj.SetActive(true);
		while(missTime > 0)
		{
			missTime -= Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		Singleton<UIGame>.ins.missObj.SetActive(false);
	}
}
