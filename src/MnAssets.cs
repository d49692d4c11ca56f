/*
 * Scene-wide asset registry holding prefabs, asset databases and icons, plus the level-weight
 * table SelectMap uses to choose a race map.
 */
using UnityEngine;

public class MnAssets : Singleton<MnAssets> 
{
	
	public  GameObject  baseMotor;
	public  GameObject  mainCam;
	public	GameObject	missColliders;
	public	GameObject	botDriver;
	public	GameObject	floatingUI;
	
	public	AssetSave		assetSave;
	
	public	DBM0	dbBodies;
	public	DBM0	dbRiders;
	public	DBM0	dbLights;
	public	DBM0	dbExhaust;
	
	public	GameObject	audioSources;
  public	DBM0	dbEngineSounds;

  public	DBM0	dbTraffic;
  
  public  Sprite[]      memberIcons;
	public	byte			mapMin;
	public	byte[]		levels;

  public  Sprite      defaultSprite;
  public  Texture2D   defaultTexture;
  public  bool        isGameAdShown;

  void Awake()
  {
    base.Awake();
  }
  
	public	void	LoadSaves()
  {
		assetSave.Load();
	}
  
	/// <summary>
	/// Draws one roll from 0 to 99, then makes up to five tries at a random index from mapMin up
	/// to, but not including, levels.Length, and accepts the first whose weight exceeds the roll.
	/// For example, with a roll of 60, a level weighted 50 is rejected and one weighted 80 is
	/// accepted. If all five tries miss, mapMin is returned.
	/// </summary>
	public	byte		SelectMap()
  {
		int randomNumber	= Random.Range(0,100);
    
		byte levelNo;
    for(byte i = 0; i < 5; i++)
    {
      levelNo	= (byte)Random.Range(mapMin, levels.Length);
      if(randomNumber < levels[levelNo]) return levelNo;
    }
    
		return mapMin;
	}

}
