// Stand-in for Stan's Assets' Facebook plug-in (SPFacebook): signs in a local user with the machine's user name and a blank picture.
using System;
using SA.Common.Models;
using UnityEngine;

/// <summary>
/// Login, LoadUserData and LoadProfileImage raise their events within the call, unlike the real
/// plug-in, which answers after network requests.
/// </summary>
public enum FB_ProfileImageSize { square, small, normal, large }

public class FB_Result
{
	public string Error;
}

public class FB_LoginResult : FB_Result { }

public class FB_UserInfo
{
	public string Name;
	Texture2D picture;
	public event Action<FB_UserInfo> OnProfileImageLoaded;

	public void LoadProfileImage(FB_ProfileImageSize size)
	{
		picture = new Texture2D(50, 50);
		OnProfileImageLoaded?.Invoke(this);
	}

	public Texture2D GetProfileImage(FB_ProfileImageSize size) { return picture; }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	public static event Action<FB_LoginResult> OnAuthCompleteAction;
	public static event Action<FB_Result> OnUserDataRequestCompleteAction;

	public bool IsLoggedIn;
	public FB_UserInfo userInfo;

	public void Init() { }

	public void Login()
	{
		IsLoggedIn = true;
		OnAuthCompleteAction?.Invoke(new FB_LoginResult());
	}

	public void Logout()
	{
		IsLoggedIn = false;
		userInfo = null;
	}

	public void LoadUserData()
	{
		userInfo = new FB_UserInfo { Name = Environment.UserName };
		OnUserDataRequestCompleteAction?.Invoke(new FB_Result());
	}
}
