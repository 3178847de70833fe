// Stand-in for PUN 1.x classic's PhotonNetwork: one client in one process, a local lobby, passive peers named by PHOTON_PEERS; callbacks reach every active MonoBehaviour in a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	static readonly PhotonPlayer local = new PhotonPlayer(1, "", true);
	static List<PhotonPlayer> peers;       // every passive peer
	static Room peerRoom;                   // the peers' own room, while they are not with the local player
	static Room current;                    // the local player's room
	static bool isConnected, connecting, busy;
	static RoomInfo[] roomList = new RoomInfo[0];
	static int lastViewNumber, lobbyVisit;
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly HashSet<PhotonView> spawned = new HashSet<PhotonView>(ReferenceEqualityComparer.Instance);
	internal static CloudRegionCode region = CloudRegionCode.none;

	public static bool connected { get { return isConnected; } }
	public static PhotonPlayer player { get { return local; } }
	public static string playerName { get { return local.name; } set { local.name = value; } }
	public static Room room { get { return current; } }
	// the local player is master of every room it is in
	public static bool isMasterClient { get { return current != null; } }
	public static PhotonPlayer[] otherPlayers {
		get { return current == null ? new PhotonPlayer[0] : current.players.Where(p => !p.isLocal).ToArray(); }
	}
	public static int countOfPlayers { get { return isConnected ? 1 + Peers.Count : 0; } }
	public static int countOfRooms {
		get { return !isConnected ? 0 : (current != null ? 1 : 0) + (peerRoom != null ? 1 : 0); }
	}
	/// <summary>
	/// Gives Unity's local Time.time in this stub, while PUN's PhotonNetwork.time is the server's
	/// clock, shared by all clients in a room.
	/// </summary>
	public static double time { get { return Time.time; } }

	/// <summary>
	/// Reads the milliseconds from the PHOTON_PING environment variable, or 40 when it is missing
	/// or not a whole number, unlike PUN, which measures the round trip to the server.
	/// </summary>
	public static int GetPing()
	{
		int ms;
		return int.TryParse(Environment.GetEnvironmentVariable("PHOTON_PING"), out ms) ? ms : 40;
	}

	// the rooms of the lobby, as last sent with OnReceivedRoomListUpdate
	public static RoomInfo[] GetRoomList() { return roomList; }

	public static void OverrideBestCloudServer(CloudRegionCode region) { PhotonNetwork.region = region; }

	/// <summary>
	/// The game version is ignored here, unlike PUN, which sends it so that only clients of the
	/// same version meet; no region is pinged, and the client counts as connected a frame later.
	/// </summary>
	public static bool ConnectToBestCloudServer(string gameVersion)
	{
		if (isConnected || connecting) return false;
		connecting = true;
		Deferred.Run(0, () => {
			if (!connecting) return;   // disconnected meanwhile
			connecting = false;
			isConnected = true;
			if (peers == null) ReadPeers();
			JoinLobby();
		});
		return true;
	}

	public static void Disconnect()
	{
		if (!isConnected && !connecting) return;
		connecting = isConnected = busy = false;
		if (current != null) Leave();
		roomList = new RoomInfo[0];
		Deferred.Run(0, () => Engine.Broadcast("OnDisconnectedFromPhoton"));
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!Ready("CreateRoom")) return false;
		busy = true;
		Deferred.Run(0, () => {
			if (!busy) return;
			busy = false;
			string name = roomName ?? Guid.NewGuid().ToString("N");
			if (peerRoom != null && peerRoom.name == name) {
				Engine.Broadcast("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with the specified id already exist." } });
				return;
			}
			Room created = current = new Room(name, customRoomProperties, isOpen, isVisible, maxPlayers, propsToListInLobby);
			created.players.Add(local);
			Engine.Broadcast("OnCreatedRoom");
			Engine.Broadcast("OnJoinedRoom");
			foreach (PhotonPlayer peer in Peers)
				Deferred.Run(1f, () => PeerJoins(peer, created));
		});
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!Ready("JoinRandomRoom")) return false;
		busy = true;
		Deferred.Run(0, () => {
			if (!busy) return;
			busy = false;
			// the peers' room is the only other room on the server
			if (peerRoom == null || !Fits(peerRoom, expectedCustomRoomProperties, expectedMaxPlayers)) {
				Engine.Broadcast("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
				return;
			}
			current = peerRoom;
			peerRoom = null;
			current.players.Add(local);
			Engine.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (current == null) {
			Debug.LogError("PhotonNetwork.LeaveRoom() failed: not in a room.");
			return false;
		}
		Leave();
		Deferred.Run(0, () => {
			Engine.Broadcast("OnLeftRoom");
			if (isConnected) JoinLobby();
		});
		return true;
	}

	/// <summary>
	/// The group is ignored, and nothing checks for being connected or in a room, unlike PUN, which
	/// logs an error and returns null when not in a room.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Spawn(prefabName, position, rotation, data, local);
	}

	/// <summary>
	/// Not being the master client (here, not being in a room) is not checked, unlike PUN, which
	/// logs an error and returns null then.
	/// </summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Spawn(prefabName, position, rotation, data, null);
	}

	public static void Destroy(PhotonView targetView)
	{
		if (targetView != null) Destroy(targetView.gameObject);
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (view == null || !spawned.Contains(view)) {
			Debug.LogError("PhotonNetwork.Destroy: " + targetGo.name + " was not made by PhotonNetwork.Instantiate.");
			return;
		}
		if (!view.isMine && !isMasterClient) {
			Debug.LogError("PhotonNetwork.Destroy: " + targetGo.name + " is not yours to destroy.");
			return;
		}
		Remove(view);
	}

	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
	{
		foreach (PhotonView view in spawned.ToArray())
			if (view == null || view.owner == targetPlayer) Remove(view);
	}

	// nothing is ever buffered
	public static void RemoveRPCs(PhotonPlayer targetPlayer) { }

	internal static PhotonView FindView(int viewID)
	{
		PhotonView view;
		if (!views.TryGetValue(viewID, out view)) return null;
		if (view == null) views.Remove(viewID);   // destroyed
		return view;
	}

	internal static void Register(PhotonView view, int viewID)
	{
		PhotonView known;
		if (view.id != 0 && views.TryGetValue(view.id, out known) && (object)known == view) views.Remove(view.id);
		view.id = viewID;
		if (viewID != 0) views[viewID] = view;
	}

	// Tests: a peer leaves the game (its room, or the local player's).
	internal static void PeerLeaves(string name)
	{
		PhotonPlayer peer = Peers.Find(p => p.name == name);
		if (peer == null) return;
		peers.Remove(peer);
		if (peerRoom != null && peerRoom.players.Remove(peer) && peerRoom.playerCount == 0) peerRoom = null;
		if (current != null && current.players.Remove(peer))
			Deferred.Run(0, () => Engine.Broadcast("OnPhotonPlayerDisconnected", peer));
	}

	internal static void ResetState()
	{
		peers = null;
		peerRoom = current = null;
		isConnected = connecting = busy = false;
		roomList = new RoomInfo[0];
		views.Clear();
		spawned.Clear();
		lastViewNumber = 0;
		region = CloudRegionCode.none;
		local.name = "";
	}

	static List<PhotonPlayer> Peers {
		get {
			if (peers == null) ReadPeers();
			return peers;
		}
	}

	static void ReadPeers()
	{
		peers = new List<PhotonPlayer>();
		foreach (string name in (Environment.GetEnvironmentVariable("PHOTON_PEERS") ?? "").Split(','))
			if (name.Trim() != "") peers.Add(new PhotonPlayer(peers.Count + 2, name.Trim(), false));
		PeersOwnRoom();
	}

	// Every peer not with the local player waits in one open room of theirs.
	static void PeersOwnRoom()
	{
		peerRoom = null;
		List<PhotonPlayer> alone = peers.Where(p => current == null || !current.players.Contains(p)).ToList();
		if (alone.Count == 0) return;
		peerRoom = new Room("room of " + alone[0].name, new Hashtable { { "type", "all" }, { "level", "e4" } }, true, true, 0, new[] { "type", "level" });
		peerRoom.players.AddRange(alone);
	}

	static bool Ready(string operation)
	{
		if (isConnected && current == null && !busy) return true;
		Debug.LogError("PhotonNetwork." + operation + "() failed: " + (!isConnected ? "not connected." : current != null ? "already in a room." : "another operation is pending."));
		return false;
	}

	static bool Fits(Room r, Hashtable expected, byte expectedMax)
	{
		if (!r.open || !r.visible || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers)) return false;
		if (expectedMax != 0 && r.maxPlayers != 0 && r.maxPlayers != expectedMax) return false;
		Hashtable listed = r.Listed().customProperties;
		return expected == null || expected.All(kv => listed.ContainsKey(kv.Key) && Equals(listed[kv.Key], kv.Value));
	}

	static void PeerJoins(PhotonPlayer peer, Room r)
	{
		if (current != r || peerRoom == null || !peerRoom.players.Contains(peer)) return;
		if (!r.open || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers)) return;
		peerRoom.players.Remove(peer);
		if (peerRoom.playerCount == 0) peerRoom = null;
		r.players.Add(peer);
		Engine.Broadcast("OnPhotonPlayerConnected", peer);
	}

	// Leaving a room drops the objects made in it; the peers go back to a room of their own.
	static void Leave()
	{
		foreach (PhotonView view in spawned.ToArray()) Remove(view);
		current.players.Remove(local);
		current = null;
		PeersOwnRoom();
	}

	static void JoinLobby()
	{
		ListRooms();
		Engine.Broadcast("OnJoinedLobby");
		Engine.Broadcast("OnReceivedRoomListUpdate");
		RefreshLobby(++lobbyVisit);
	}

	static void ListRooms() { roomList = peerRoom != null && peerRoom.visible ? new[] { peerRoom.Listed() } : new RoomInfo[0]; }

	// The lobby sends its room list again every few seconds while the player stays in it.
	static void RefreshLobby(int visit)
	{
		Deferred.Run(5, () => {
			if (visit != lobbyVisit || !isConnected || current != null) return;
			ListRooms();
			Engine.Broadcast("OnReceivedRoomListUpdate");
			RefreshLobby(visit);
		});
	}

	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner)
	{
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		PhotonView pv = prefab == null ? null : prefab.GetComponent<PhotonView>();
		if (pv == null) {
			Debug.LogError("PhotonNetwork.Instantiate: " + prefabName + " is no prefab with a PhotonView in Resources.");
			return null;
		}
		int viewID = NewViewID(owner);
		// the prefab's view carries the network identity while it is cloned, so the clone has it already in Awake
		int oldID = pv.id;
		PhotonPlayer oldOwner = pv.ownerPlayer;
		object[] oldData = pv.data;
		pv.id = viewID;
		pv.ownerPlayer = owner;
		pv.data = data;
		GameObject go;
		try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally {
			pv.id = oldID;
			pv.ownerPlayer = oldOwner;
			pv.data = oldData;
		}
		PhotonView view = go.GetComponent<PhotonView>();
		views[viewID] = view;
		spawned.Add(view);
		Engine.SendMessage(go, "OnPhotonInstantiate", new PhotonMessageInfo(local, time, view));
		return go;
	}

	// PUN's numbering: the owner's id times 1000 plus a number from 1 to 999 (scene objects: owner 0)
	static int NewViewID(PhotonPlayer owner)
	{
		int baseID = (owner == null ? 0 : owner.ID) * 1000;
		for (int i = 0; i < 999; i++) {
			lastViewNumber = lastViewNumber % 999 + 1;
			if (FindView(baseID + lastViewNumber) == null) return baseID + lastViewNumber;
		}
		throw new InvalidOperationException("PhotonNetwork: all 999 view ids of " + (owner == null ? "the scene" : owner.name) + " are in use.");
	}

	static void Remove(PhotonView view)
	{
		spawned.Remove(view);
		if (view == null) return;
		PhotonView known;
		if (views.TryGetValue(view.id, out known) && (object)known == view) views.Remove(view.id);
		UnityEngine.Object.Destroy(view.gameObject);
	}
}
