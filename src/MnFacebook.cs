/*
 * Handles Facebook sign-in through SPFacebook as a chain of callbacks. Login leads to OnAuth,
 * which on success calls LoadUserData; OnUserDataLoaded copies the name and requests the square
 * profile image, which ProfileImageLoaded stores. Each handler unsubscribes itself when it fires.
 * The FacebookLogin flag saved in PlayerPrefs is what the main menu reads to log in automatically
 * on later runs.
 */
using UnityEngine;
using SA.Common.Models;

public class MnFacebook : Singleton<MnFacebook>
{
	void Start()
	{
		SA_Singleton<SPFacebook>.instance.Init();
	}
	
	public	void	Login()
	{
		// Removing the handler before adding it keeps repeated Login calls from stacking duplicate
		// OnAuth subscriptions.
		SPFacebook.OnAuthCompleteAction  -= OnAuth;
		SPFacebook.OnAuthCompleteAction  += OnAuth;
		SA_Singleton<SPFacebook>.instance.Login();
	}
  public  void Logout()
  {
    SA_Singleton<SPFacebook>.instance.Logout();
		PlayerPrefs.SetInt("FacebookLogin", 0);
  }
	
  void OnAuth(FB_LoginResult result) 
  {
    SPFacebook.OnAuthCompleteAction -= OnAuth;

    if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) 
    {
      SA_StatusBar.text       = "user Login -> true";
      LoadUserData();
			PlayerPrefs.SetInt("FacebookLogin", 1);
    } 
    else 
    {
			Debug.Log("Failed to log in");
    }
    // Mirrors the result into the profile on both success and failure.
    Singleton<MnPlayer>.ins.profile.fbLog	= SA_Singleton<SPFacebook>.instance.IsLoggedIn;
  }
	
  public void LoadUserData() 
  {
    SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
    SA_Singleton<SPFacebook>.instance.LoadUserData();
  }
	
  private void OnUserDataLoaded(FB_Result result) 
  {
    SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;

    if (result.Error == null)
    {
      SA_StatusBar.text       = "User data loaded";
			Singleton<MnPlayer>.ins.playerSave.pName	= SA_Singleton<SPFacebook>.Instance.userInfo.Name;
      SA_Singleton<SPFacebook>.instance.userInfo.OnProfileImageLoaded += ProfileImageLoaded;
      SA_Singleton<SPFacebook>.instance.userInfo.LoadProfileImage(FB_ProfileImageSize.square);
			
			// Saving and refreshing the UI happen only while the main menu exists; elsewhere the
			// name stays in memory only.
			if(MnMainMenu.ins)
      {
				Singleton<MnPlayer>.ins.Save();
				Singleton<MnMainMenu>.ins.UpdateAll();
			}
			
    }
    else 
    {
      SA_StatusBar.text       = "Opps, user data load failed, something was wrong";
      Debug.Log("Opps, user data load failed, something was wrong");
    }
  }
  
  private void ProfileImageLoaded(FB_UserInfo userInfo) 
  {
    SA_Singleton<SPFacebook>.instance.userInfo.OnProfileImageLoaded -= ProfileImageLoaded;
    Singleton<MnPlayer>.ins.profile.SetProfilePicture(userInfo.GetProfileImage(FB_ProfileImageSize.square));
    
    if(MnMainMenu.ins)
    {
      Singleton<MnPlayer>.ins.Save();
      Singleton<MnMainMenu>.ins.UpdateAll();
    }
  }
}
