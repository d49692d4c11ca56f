// Stand-in for Photon PUN (classic API) and, in this process, its game server: no network; the host plays the far rider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object> { }
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others, AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
	public readonly int ID;
	public PhotonPlayer(int id) { ID = id; }
}

public class RoomOptions
{
	public byte maxPlayers;
	public ExitGames.Client.Photon.Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class Room
{
	public bool visible = true, open = true;
	public byte maxPlayers;
}

public class PhotonMessageInfo
{
	public PhotonPlayer sender;
}

/// <summary>Reads back, in order, the values a far rider's view sent.</summary>
public class PhotonStream
{
	internal Queue<object> values = new Queue<object>();
	public bool isWriting { get { return false; } }
	public void Serialize(ref float value) { value = (float)values.Dequeue(); }
	public void Serialize(ref Vector3 value) { value = (Vector3)values.Dequeue(); }
}

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;

	/// <summary>Scene views (below 1000) belong to the master client, others to player viewID / 1000.</summary>
	public bool isMine
	{
		get
		{
			return PhotonNetwork.offlineMode || !PhotonNetwork.inRoom
				|| (viewID < 1000 ? PhotonNetwork.isMasterClient : viewID / 1000 == PhotonNetwork.player.ID);
		}
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target != PhotonTargets.Others)
			PhotonNetwork.Run(this, methodName, parameters);
		if (!PhotonNetwork.offlineMode && PhotonNetwork.inRoom && PhotonNetwork.playerList.Length > 1)
			PhotonNetwork.sentToFar.Add(methodName);
	}
}

public static class PhotonNetwork
{
	public static bool InstantiateInRoomOnly, autoJoinLobby, connected;
	public static int sendRate, sendRateOnSerialize;
	public static Room room;
	static List<string> sent;
	static bool offline;
	static PhotonPlayer local, far;
	static ExitGames.Client.Photon.Hashtable farRoom;
	static bool farMaster;
	static int lastViewID;

	/// <summary>The RPCs this client sent to the far rider, by name.</summary>
	public static List<string> sentToFar { get { return sent ?? (sent = new List<string>()); } }
	public static PhotonPlayer player { get { return local ?? (local = new PhotonPlayer(1)); } }
	public static bool inRoom { get { return room != null; } }
	public static bool connectedAndReady { get { return connected; } }
	public static bool isMasterClient { get { return inRoom && !farMaster; } }
	public static PhotonPlayer[] playerList { get { return !inRoom ? new PhotonPlayer[0] : far == null ? new[] { player } : new[] { player, far }; } }

	/// <summary>Turning it on connects at once, as PUN's offline mode does (OnConnectedToMaster).</summary>
	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			offline = connected = value;
			if (value)
				Engine.BroadcastAll("OnConnectedToMaster", null, false);
		}
	}

	/// <summary>Reaches the in-process server: OnConnectedToMaster on the next frame.</summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		Engine.Later(() =>
		{
			connected = true;
			Engine.BroadcastAll("OnConnectedToMaster", null, false);
		});
		return true;
	}

	public static void Disconnect()
	{
		LeaveRoom();
		connected = offline = false;
	}

	/// <summary>Joins the far rider's open room when its properties hold every expected one (OnJoinedRoom); else it fails.</summary>
	public static bool JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		ExitGames.Client.Photon.Hashtable open = farRoom;
		if (open == null || expectedCustomRoomProperties.Any(p => !open.TryGetValue(p.Key, out object value) || !Equals(value, p.Value)))
		{
			Answer(() => Engine.BroadcastAll("OnPhotonRandomJoinFailed", null, false));
			return true;
		}
		farRoom = null;
		Answer(() =>
		{
			room = new Room();
			far = new PhotonPlayer(2);
			farMaster = true;
			Engine.BroadcastAll("OnJoinedRoom", null, false);
		});
		return true;
	}

	/// <summary>A room with this rider as its master client (OnCreatedRoom, OnJoinedRoom).</summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		Answer(() =>
		{
			room = new Room { maxPlayers = roomOptions.maxPlayers };
			Engine.BroadcastAll("OnCreatedRoom", null, false);
			Engine.BroadcastAll("OnJoinedRoom", null, false);
		});
		return true;
	}

	static void Answer(Action answer)
	{
		if (offline)
			answer();
		else
			Engine.Later(answer);
	}

	public static bool LeaveRoom()
	{
		room = null;
		far = null;
		farMaster = false;
		return true;
	}

	/// <summary>No object here was made through PhotonNetwork.Instantiate: nothing to remove.</summary>
	public static void DestroyAll() { }

	public static int AllocateViewID() { return player.ID * 1000 + ++lastViewID; }
	public static void UnAllocateViewID(int viewID) { }

	internal static void Run(PhotonView view, string methodName, object[] parameters)
	{
		foreach (Component c in view.gameObject.components.ToArray())
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && Fits(m.GetParameters(), parameters))
				{
					object[] args = m.GetParameters().Select((p, i) => i < parameters.Length ? parameters[i] : p.DefaultValue).ToArray();
					try { m.Invoke(c, args); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					return;
				}
		Debug.LogError("RPC method '" + methodName + "' not found on " + view.name);
	}

	static bool Fits(ParameterInfo[] ps, object[] args)
	{
		if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue))
			return false;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
				return false;
		return true;
	}

	static PhotonView View(int viewID)
	{
		foreach (GameObject go in Engine.objects)
			foreach (Component c in go.components)
				if (c is PhotonView view && view.viewID == viewID && Engine.Live(go))
					return view;
		return null;
	}

	// --- the far rider, played by the host ---

	/// <summary>The far rider opens a room with these custom properties, as its master client, for a random join to find.</summary>
	public static void FarCreateRoom(ExitGames.Client.Photon.Hashtable customRoomProperties) { farRoom = customRoomProperties; }

	/// <summary>A second rider joins this client's room (OnPhotonPlayerConnected).</summary>
	public static void FarJoin()
	{
		far = new PhotonPlayer(2);
		Engine.BroadcastAll("OnPhotonPlayerConnected", far, true);
	}

	/// <summary>The far rider leaves (OnPhotonPlayerDisconnected).</summary>
	public static void FarLeave()
	{
		PhotonPlayer leaving = far;
		far = null;
		Engine.BroadcastAll("OnPhotonPlayerDisconnected", leaving, true);
	}

	/// <summary>The far rider calls an RPC on the view with that ID here.</summary>
	public static void FarRPC(int viewID, string methodName, params object[] parameters) { Run(View(viewID), methodName, parameters); }

	/// <summary>The far rider's view sends its state: OnPhotonSerializeView reads the values in order.</summary>
	public static void FarSerialize(int viewID, params object[] values)
	{
		PhotonView view = View(viewID);
		PhotonStream stream = new PhotonStream();
		foreach (object value in values)
			stream.values.Enqueue(value);
		foreach (Component c in view.gameObject.components.ToArray())
			c.GetType().GetMethod("OnPhotonSerializeView")?.Invoke(c, new object[] { stream, new PhotonMessageInfo { sender = far } });
	}
}
