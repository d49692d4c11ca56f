// Stand-in for Ultimate Mobile's game service (sign-in and leaderboards): signs in a local player and keeps its best score here.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }
public enum UM_TimeSpan { ALL_TIME, WEEK, TODAY }
public enum UM_CollectionType { GLOBAL, FRIENDS }

public class UM_PlayerTemplate
{
	public string Name;
	public Texture2D SmallPhoto;
}

public class UM_Score
{
	public float CurrencyScore;
	public int Rank;
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	Dictionary<string, long> best = new Dictionary<string, long>();
	public UM_ConnectionState ConnectionSate = UM_ConnectionState.UNDEFINED;
	public UM_PlayerTemplate Player;

	/// <summary>Signs in the machine's user, with a blank photo.</summary>
	public void Connect()
	{
		if (ConnectionSate == UM_ConnectionState.CONNECTED)
			return;
		Player = new UM_PlayerTemplate { Name = Environment.UserName, SmallPhoto = new Texture2D(64, 64) };
		ConnectionSate = UM_ConnectionState.CONNECTED;
		OnPlayerConnected?.Invoke();
	}

	/// <summary>Keeps the best score a leaderboard was sent.</summary>
	public void SubmitScore(string leaderboardId, long score)
	{
		long kept;
		if (!best.TryGetValue(leaderboardId, out kept) || score > kept)
			best[leaderboardId] = score;
	}

	/// <summary>The kept score, ranked first of the one player this service knows; Rank -1 while none is kept.</summary>
	public UM_Score GetCurrentPlayerScore(string leaderboardId, UM_TimeSpan span, UM_CollectionType collection)
	{
		long kept;
		bool has = best.TryGetValue(leaderboardId, out kept);
		return new UM_Score { CurrencyScore = kept, Rank = has ? 1 : -1 };
	}

	public void ShowLeaderBoardUI(string leaderboardId) { Debug.Log("Leaderboard: " + leaderboardId); }
}
