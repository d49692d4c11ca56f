/*
 * Drives an online Photon match through its RPCs. When the room fills, AllConnected resets the
 * ready count and sends this player's name, picture and premium tier to the others. Only the
 * master client picks the map, so that every client loads the same one. Each client then announces
 * ReadyCall, and the countdown starts once readyCount reaches playerCount. Avatars get shared view
 * IDs and serialized builder data. Win and lose RPCs compare an ID with myID to set the score
 * panel's result, and they are ignored once the race has ended.
 */
using UnityEngine;

public class MnClient : SingletonP<MnClient> 
{
	public	int		myID;
	public	int		myIndex;
	public	int		playerCount;
	
	public	int		readyCount;
	
	public	void	PlayerConnected()
	{
    Singleton<MnDebug>.ins.Log("PlayerConnected");
		playerCount	= PhotonNetwork.playerList.Length;
		if(playerCount == Singleton<MnPhoton>.ins.maxPlayers)
    {
			AllConnected();
		}
	}

	public	void	AllConnected()
	{
    Singleton<MnDebug>.ins.Log("AllConnected");
    
		// Reset before ReadyCall messages arrive; otherwise a count left over from an earlier
		// match would make the equality in ReadyCall never hit.
		readyCount	= 0;
		
		if(PhotonNetwork.inRoom)	photonView.RPC("OpInfo", PhotonTargets.Others, Singleton<MnPlayer>.ins.playerSave.pName, Singleton<MnPlayer>.ins.profile.pPic.EncodeToJPG(), Singleton<MnPlayer>.ins.playerSave.premium);
		
		Singleton<MnRoom>.ins.GameFound();
		
		if(PhotonNetwork.isMasterClient)
    {

			// SelectMap is random, so letting only the master choose keeps every client on the
			// same level number.
			photonView.RPC("LoadLevel", PhotonTargets.All, Singleton<MnAssets>.ins.SelectMap());
		}
    
	}
	
	public	void	ClientReady()
  {
    Singleton<MnDebug>.ins.Log("ClientReady");
		// AllBuffered also runs the call locally and keeps it in the room buffer, so this client
		// counts its own ready signal too.
		photonView.RPC("ReadyCall", PhotonTargets.AllBuffered);
	}
	
	[PunRPC]
	private	void	ReadyCall()
	{
    if(Singleton<MnRoom>.ins.raceMode == RaceModes.ONLINE)
    {
      Singleton<MnDebug>.ins.Log("ReadyCall");
      readyCount++;
      // An exact match fires AllReady once; calls past playerCount do not restart the countdown.
      // Counting happens only in ONLINE race mode.
      if(readyCount == playerCount)
      {
        AllReady();
      }
      
    }

	}
	
	public	void	AllReady()
  {
    Singleton<MnDebug>.ins.Log("AllReady");
    
		Singleton<MnRace>.ins.StartCounter();
	}
	
	public	void	SpawnAvatar()
	{
		// The master takes slot 0 and every other client takes slot 1.
		myIndex		= 0;
		if(!PhotonNetwork.isMasterClient)	myIndex	= 1;
		myID		= PhotonNetwork.AllocateViewID();
		
		photonView.RPC("SpawnAvatar", PhotonTargets.AllBuffered, myIndex, myID);
	}

	[PunRPC]
	private	void	SpawnAvatar(int index, int playerID)
	{
		Singleton<MnDebug>.ins.Log("SpawnAvatar: " + playerID + "_index: " + index);
		
		GameObject avatar	= Singleton<MnRace>.ins.SpawnCar(index);
		
		PhotonView pView	= avatar.GetComponent<PhotonView>();
		// The car spawns with a locally allocated view ID. That ID is released and replaced with
		// the sender's allocated ID, so every client refers to this avatar by the same ID.
		PhotonNetwork.UnAllocateViewID(pView.viewID);
		
		pView.viewID		= playerID;
	}

	public	void	AvatarBuilder()
	{
		AssetSave assetSave		= Singleton<MnAssets>.ins.assetSave;
		BuilderData builderData	= new BuilderData(assetSave);
		
		photonView.RPC("AvatarBuilder", PhotonTargets.AllBuffered, myIndex, StSerializer.SerializeObj(builderData));
	}
	
	[PunRPC]
	private	void	AvatarBuilder(int index, byte[] data)
	{
		BuilderData builderData		= (BuilderData)StSerializer.DeserializeObj(data);
		Singleton<MnRace>.ins.BuildCar(index, builderData);
	}

	public	void	DestroyAvatar(int ID)
	{
    
    // Runs LoseCall locally with the departed player's ID; since that ID differs from myID, the
    // remaining player is shown as the winner.
    LoseCall(ID);

    Singleton<MnDebug>.ins.Log("Destroy ID: " + ID);
    Singleton<MnRace>.ins.DestroyOpponent();
	}
	
	public	void	ClientWin()
  {
		// myID is the view ID allocated in SpawnAvatar, so receivers can tell whose win this is.
		photonView.RPC("WinCall", PhotonTargets.All, myID);
	}

	public	void	ClientLose()
  {
		photonView.RPC("LoseCall", PhotonTargets.All, myID);
	}
	
	public	void	ClientCrash()
  {
		Singleton<MnScorePanel>.ins.CrashEnd();
	}

	[PunRPC]
	public	void	WinCall(int ID = -1)
	{
		Singleton<MnDebug>.ins.Log("WinCall ID: " + ID);
    if(Singleton<MnRace>.ins == null) return;
		if(!Singleton<MnRace>.ins.isEnded)
    {
			// The sender of the winning ID sees a win, and every other client sees a loss.
			if(ID == myID)
      {
        Singleton<MnDebug>.ins.Log("WIN");
				Singleton<MnScorePanel>.ins.Status(true);
			}
      else
      {
        Singleton<MnDebug>.ins.Log("LOSE");
				Singleton<MnScorePanel>.ins.Status(false);
			}
		}
	}
	
	[PunRPC]
	private	void	LoseCall(int ID = -1)
	{
    Singleton<MnDebug>.ins.Log("LoseCall ID: " + ID);
    if(Singleton<MnRace>.ins == null) return;
		if(!Singleton<MnRace>.ins.isEnded)
    {
			// The reverse of WinCall: the named ID lost, so every client whose myID differs sees a
			// win.
			if(ID != myID)
      {
        Singleton<MnDebug>.ins.Log("WIN");
				Singleton<MnScorePanel>.ins.Status(true);
			}
      else
      {
        Singleton<MnDebug>.ins.Log("LOSE");
				Singleton<MnScorePanel>.ins.Status(false);
			}
		}
	}
	
	[PunRPC]
	private	void	OpInfo(string opName, byte[] opSprite, int premType)
	{
		Singleton<MnRoom>.ins.SetOpponentInfo(opName, opSprite, premType);
	}

	[PunRPC]
	private	void	LoadLevel(byte levelNo)
	{
		StartCoroutine(RoomSelection.ins.StartLoad(levelNo));
	}
	
	[PunRPC]
	private	void	SetEffect(byte efNo)
  {
		Singleton<MnMainCam>.ins.SetEffect(efNo);
	}
}
