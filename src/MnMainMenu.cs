/*
 * Controls the main menu. Start hides store entry points on Amazon, clears expired premium, grants
 * the daily reward, and starts a one-second refresh loop. It also schedules game-service and
 * Facebook auto-login and shows the game-ad popup once. Game-service connect and disconnect events
 * sync the player name, picture, leaderboard score and rank. Update runs a countdown for a timed
 * special offer, and purchase restore routes its results through callback lists installed on
 * MnPurchase. Player data lives in MnPlayer.playerSave and is saved after each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MnMainMenu : Singleton<MnMainMenu> 
{
  
	public	UILabel		moneyLabel;
	public	UILabel		playerName;
  
  public  UI2DSprite  memberSprite;
	public	UI2DSprite	avatarIcon;
	
	public  GameObject	fbConnect;
  public  GameObject  gConnect;
  public  GameObject  rankboard;
  
	public	GameObject  spOffer;
	public	UILabel		spOfferTimer;
  
  public  GameObject  premPanel;
  
  public	GameObject  googlePlayButton;

  public  UILabel     rankLabel;
  public  UILabel     scoreLabel;

  public  GameObject  shopButton;
	public	GameObject	shopWindow;

  public  GameObject gameAdPopup;

  private System.DateTime offerT;
  private System.TimeSpan offerR;
  	
	void Start()
  {
    IsAmazon();

    CheckPremium();
    CheckDaily();
    Singleton<MnPlayer>.ins.Save();
    
    UpdateInterval();
    
    StartCoroutine(AutoLogin());

    Invoke("AutoLoginSocial", 0.5f);
    Invoke("AutoLoginFacebook", 1.5f);
    
    TryShowGameAd();
  }

  private void TryShowGameAd()
  {
    // The flag lives on MnAssets and is set right after the check, so the popup appears only while
    // it is still false.
    gameAdPopup.SetActive(!Singleton<MnAssets>.ins.isGameAdShown);
    Singleton<MnAssets>.ins.isGameAdShown = true;
  }

  private void IsAmazon() 
  {
    if(MnPurchase.isAmazon)
    {
      googlePlayButton.SetActive(false);
      shopButton.SetActive(false);
    } 
  }

	void Update()
	{
		OfferTimer();
	}
	
	void UpdateInterval()
	{
		UpdateAll();
		// Reschedules itself, so the labels refresh every second for as long as the component
		// lives.
		Invoke("UpdateInterval", 1f);
	}
	
  public void GarageButton()
  {
    Singleton<MnLoader>.ins.LoadLevel((byte)SceneNo.GARAGE_LEVEL, true);
  }

	public	void UpdateAll()
	{
		moneyLabel.text  = "$" + Singleton<MnPlayer>.ins.playerSave.money;
		playerName.text  = Singleton<MnPlayer>.ins.playerSave.pName;
    
		avatarIcon.sprite2D      = Singleton<MnPlayer>.ins.profile.pPicS;
    // The premium tier is used directly as an index into memberIcons, so every tier value needs a
    // matching icon.
    memberSprite.sprite2D    = Singleton<MnAssets>.ins.memberIcons[Singleton<MnPlayer>.ins.playerSave.premium];
    
    bool g = SA.Common.Models.SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED;
    gConnect.SetActive(!g);
    rankboard.SetActive(g);
    
    CheckScores();
	}
	
	/// <summary>
	/// Tries game services at 0.5 seconds whatever flag is stored, then tries Facebook one second
	/// later only if the stored flag is 1.
	/// </summary>
	IEnumerator AutoLogin()
  {
		yield return new WaitForSeconds(0.5f);
    SocialLogin();
    yield return new WaitForSeconds(1f);
		int fb	= PlayerPrefs.GetInt("FacebookLogin", 0);
		if(fb == 1)	FacebookLogin();
	}
  
	void AutoLoginSocial()
  {
		int s	= PlayerPrefs.GetInt("SocialLogin", 0);
		if(s == 1)	SocialLogin();
	}
	
  void AutoLoginFacebook()
  {
    int fb	= PlayerPrefs.GetInt("FacebookLogin", 0);
    if(fb == 1)	FacebookLogin();
  }

  public	void FacebookLogin()
	{
    Singleton<MnDebug>.ins.Log("FacebookLogin");
    
		Singleton<MnFacebook>.ins.Login();
	}
  
  public  void SocialLogin()
  {
    Singleton<MnDebug>.ins.Log("SocialLogin");
    
    // Removing before adding keeps each handler subscribed once, however many times SocialLogin
    // runs.
    UM_GameServiceManager.OnPlayerConnected     -= OnPlayerConnected;
    UM_GameServiceManager.OnPlayerDisconnected  -= OnPlayerDisconnected;
    UM_GameServiceManager.OnPlayerConnected     += OnPlayerConnected;
    UM_GameServiceManager.OnPlayerDisconnected  += OnPlayerDisconnected;
    
    UM_GameServiceManager.instance.Connect();
  }
  
  void OnDestroy()
  {
    UM_GameServiceManager.OnPlayerConnected     -= OnPlayerConnected;
    UM_GameServiceManager.OnPlayerDisconnected  -= OnPlayerDisconnected;
  }
  
  void OnPlayerConnected()
  {
    Debug.Log("Player Connected");
		PlayerPrefs.SetInt("SocialLogin", 1);
    
    CheckScores();
    
    // The game-service name and photo are applied only when Facebook login is off, so a Facebook
    // profile takes precedence.
    if(PlayerPrefs.GetInt("FacebookLogin", 0) == 0)
    {
      Singleton<MnPlayer>.ins.playerSave.pName  = UM_GameServiceManager.instance.Player.Name;
      Singleton<MnPlayer>.ins.profile.SetProfilePicture(UM_GameServiceManager.instance.Player.SmallPhoto);
    }
    
    Singleton<MnPlayer>.ins.Save();
    UpdateAll();
  }
  
  void OnPlayerDisconnected()
  {
    Debug.Log("Player Disconnected");
    PlayerPrefs.SetInt("SocialLogin", 0);
    UpdateAll();
  }
  
  private void CheckScores()
  {
    Singleton<MnDebug>.ins.Log("CheckScores");
    
    if(SA.Common.Models.SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
    {
      // The leaderboard score is rounded up, and the local total is only ever raised. For example,
      // a local 120 and a board value of 150.2 become 151.
      int s = Mathf.CeilToInt     (UM_GameServiceManager.Instance.GetCurrentPlayerScore("leaderboardWorldScore", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).CurrencyScore);
      if(Singleton<MnPlayer>.ins.playerSave.tScore < s) Singleton<MnPlayer>.ins.playerSave.tScore = s;
      Singleton<MnPlayer>.ins.AddScore(0);
      rankLabel.text  = (UM_GameServiceManager.Instance.GetCurrentPlayerScore("leaderboardWorldScore", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).Rank).ToString();
      // A rank of -1 from the service is shown as 0.
      if(rankLabel.text == "-1") rankLabel.text       = "0";
      scoreLabel.text = (Singleton<MnPlayer>.ins.playerSave.tScore).ToString();
      Singleton<MnDebug>.ins.Log("CurrencyScore: " + UM_GameServiceManager.Instance.GetCurrentPlayerScore("leaderboardWorldScore", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).CurrencyScore);
      Singleton<MnDebug>.ins.Log("Rank: " + UM_GameServiceManager.Instance.GetCurrentPlayerScore("leaderboardWorldScore", UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).Rank);
    }
  }

  public  void CheckLeaderBoard()
  {
    if(SA.Common.Models.SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
    {
      UM_GameServiceManager.Instance.ShowLeaderBoardUI("leaderboardWorldScore");
    }
    else
    {
      // When not connected, this starts a connection instead of showing the board.
      SocialLogin();
    }
  }
  
	void CheckPremium()
  {
		
		if(Singleton<MnPlayer>.ins.playerSave.premium > 0)
    {
			// pTime holds a DateTime in ToBinary form. Days truncates toward zero, so premium is
			// cleared only after a full day past expiry: 10 hours past gives Days 0 and keeps it,
			// while 25 hours past gives -1 and clears it.
			System.DateTime dateT	= System.DateTime.FromBinary(Singleton<MnPlayer>.ins.playerSave.pTime);
			System.TimeSpan pT		= dateT - UnbiasedTime.Instance.Now();
			if(pT.Days < 0) 
      {
				Singleton<MnPlayer>.ins.playerSave.premium	= 0;
        Singleton<MnPopup>.ins.Show("premiumEnded");
			}
		}
	}
  
	public	void CheckDaily()
  {
    
		if(Singleton<MnPlayer>.ins.playerSave.premium > 0)
    {
			System.DateTime dateT	= System.DateTime.FromBinary(Singleton<MnPlayer>.ins.playerSave.dailyT);
			System.TimeSpan dQ		= dateT - UnbiasedTime.Instance.Now();
      Singleton<MnDebug>.ins.Log("DailyHours: " + dQ.Hours);
			// Only premium players qualify. Once dailyT has passed, fRace becomes 20 and the next
			// reward is set 22 hours from now.
			if(dQ.TotalHours <= 0)
      {
        Singleton<MnDebug>.ins.Log("DailyReward");
        Singleton<MnPlayer>.ins.playerSave.fRace  = 20;
				Singleton<MnPlayer>.ins.playerSave.dailyT	= UnbiasedTime.Instance.Now().AddHours(22).ToBinary();
			}
		}
    
    // Runs for every player, premium or not.
    OfferRefresh();
	}

  public  void WatchVideo()
  {
    Singleton<MnUnity>.ins.TryShowRewarded(200);
    UpdateAll();
  }

  void OfferTimer()
  {
    if(MnPurchase.isAmazon)
    {
      spOffer.SetActive(false);
      return;
    }

    if(Singleton<MnPlayer>.ins.playerSave.uCars)
    {
      spOffer.SetActive(false);
      return;
    }
    // offerT marks the end of a 40-hour cycle, and the label counts down to offerT minus 35 hours.
    // For example, 38 hours before offerT the label reads 3:0:0. Once 35 hours or fewer remain the
    // offer is hidden, and after offerT passes OfferRefresh begins a new cycle.
    offerR      = offerT - UnbiasedTime.Instance.Now();
    if(offerR.TotalHours > 35)
    {
      offerR      = offerT.AddHours(-35) - UnbiasedTime.Instance.Now();
      spOfferTimer.text  = ((int)(offerR.TotalHours)) + ":" + offerR.Minutes + ":" + offerR.Seconds;
    }  
    else
    {
      spOffer.SetActive(false);
      if(offerR.TotalSeconds < 0) OfferRefresh();
    }
  }

  void OfferRefresh()
  {
    if(Singleton<MnPlayer>.ins.playerSave.uCars)
    {
      spOffer.SetActive(false);
      return;
    }

    offerT      = System.DateTime.FromBinary(Singleton<MnPlayer>.ins.playerSave.offerT);
    offerR      = offerT - UnbiasedTime.Instance.Now();
    if(offerR.TotalSeconds < 0)
    {
      Singleton<MnDebug>.ins.Log("OfferRefresh");
      // A new 40-hour cycle is saved at once, so a restart keeps the same deadline.
      Singleton<MnPlayer>.ins.playerSave.offerT    = UnbiasedTime.Instance.Now().AddHours(40).ToBinary();
      offerT      = System.DateTime.FromBinary(Singleton<MnPlayer>.ins.playerSave.offerT);
      Singleton<MnPlayer>.ins.Save();
    }
  }

  /// <summary>
  /// Saves the unlock, then CheckDaily leads to OfferRefresh, which hides the offer because uCars
  /// is now set.
  /// </summary>
  public  void uCarsSuccess()
  {
    Singleton<MnPlayer>.ins.playerSave.uCars    = true;
    Singleton<MnPlayer>.ins.Save();
    CheckDaily();
  }  

  public  void RestorePurchase()
  {
    // Replaces MnPurchase's restore callbacks so that only this menu's handlers receive the
    // result.
    Singleton<MnPurchase>.ins.onRestoreSuccess.Clear();
    List<EventDelegate> onSuccessCB = new List<EventDelegate>();
    EventDelegate.Set(onSuccessCB, delegate()
     {
        RestoreSuccess();
     });
     Singleton<MnPurchase>.ins.onRestoreSuccess = onSuccessCB;

     Singleton<MnPurchase>.ins.onRestoreFail.Clear();
     List<EventDelegate> onFailCB = new List<EventDelegate>();
     EventDelegate.Set(onFailCB, delegate()
     {
       RestoreFailed();
     });
     Singleton<MnPurchase>.ins.onRestoreFail = onFailCB;


    Singleton<MnPurchase>.ins.RestorePuchases();
    Singleton<MnPopup>.ins.Show("waiting");
  }

  void RestoreSuccess()
  {
    // Takes the unlock from the store's record of "open_allcar", so a restore can also turn it
    // off.
    Singleton<MnPlayer>.ins.playerSave.uCars   = UM_InAppPurchaseManager.instance.IsProductPurchased("open_allcar");
    Singleton<MnPopup>.ins.Show("PURCHASES RESTORED");
    Singleton<MnPlayer>.ins.Save();
  }
   
  void RestoreFailed()
  {
    Singleton<MnPopup>.ins.Show("RESTORE FAILED");
  }
  
}
