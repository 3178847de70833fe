// Stand-in for PUN 1.x classic's plain types (PhotonPlayer, RoomInfo, Room, CloudRegionCode, PhotonMessageInfo, PhotonStream, PhotonTargets, PunRPC) and ExitGames.Client.Photon.Hashtable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key] {
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, none = 4, au = 5 }

/// <summary>
/// Only All exists here, while PUN also has targets such as Others and MasterClient.
/// </summary>
public enum PhotonTargets { All = 0 }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
	public readonly int ID;
	public readonly bool isLocal;
	public string name { get; set; }
	/// <summary>
	/// A peer is never master here, because the local player masters every room it is in.
	/// </summary>
	public bool isMasterClient { get { return isLocal && PhotonNetwork.isMasterClient; } }

	internal PhotonPlayer(int id, string name, bool isLocal)
	{
		ID = id;
		this.name = name;
		this.isLocal = isLocal;
	}

	public override string ToString() { return "#" + ID + " '" + name + "'"; }
}

public class RoomInfo
{
	protected string roomName;
	protected Hashtable props;
	protected bool isOpen, isVisible;
	protected int count, max;

	public string name { get { return roomName; } }
	public Hashtable customProperties { get { return props; } }
	public bool open { get { return isOpen; } }
	public bool visible { get { return isVisible; } }
	public virtual int playerCount { get { return count; } }
	public int maxPlayers { get { return max; } }

	internal RoomInfo(string name, Hashtable props, bool open, bool visible, int playerCount, int maxPlayers)
	{
		roomName = name;
		this.props = props;
		isOpen = open;
		isVisible = visible;
		count = playerCount;
		max = maxPlayers;
	}
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	readonly string[] listedProps;

	public new bool open { get { return isOpen; } set { isOpen = value; } }
	public new bool visible { get { return isVisible; } set { isVisible = value; } }
	public override int playerCount { get { return players.Count; } }

	internal Room(string name, Hashtable props, bool open, bool visible, int maxPlayers, string[] propsToListInLobby)
		: base(name, Copy(props, null), open, visible, 0, maxPlayers)
	{
		listedProps = propsToListInLobby ?? new string[0];
	}

	// What the lobby shows of the room: only the properties named to be listed there.
	internal RoomInfo Listed()
	{
		return new RoomInfo(roomName, Copy(props, listedProps), isOpen, isVisible, playerCount, max);
	}

	static Hashtable Copy(Hashtable from, string[] keys)
	{
		Hashtable to = new Hashtable();
		if (from != null)
			foreach (KeyValuePair<object, object> kv in from)
				if (keys == null || keys.Contains(kv.Key as string)) to[kv.Key] = kv.Value;
		return to;
	}
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;
	readonly double sentTime;

	public double timestamp { get { return sentTime; } }

	internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		sentTime = timestamp;
		photonView = view;
	}
}

// Writes values into a list, or reads them back in the same order.
public class PhotonStream
{
	readonly bool writing;
	readonly List<object> data;
	int next;

	public bool isWriting { get { return writing; } }

	internal PhotonStream(bool write, List<object> data)
	{
		writing = write;
		this.data = data;
	}

	/// <summary>
	/// Only Vector3 and Quaternion can be serialized in this stub, while PUN's stream takes many
	/// more types.
	/// </summary>
	public void Serialize(ref Vector3 obj) { Pass(ref obj); }
	public void Serialize(ref Quaternion obj) { Pass(ref obj); }

	void Pass<T>(ref T obj)
	{
		if (writing) data.Add(obj);
		else obj = (T)data[next++];
	}
}
