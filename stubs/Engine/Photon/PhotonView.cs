// Stand-in for PUN 1.x classic's Photon.MonoBehaviour, PhotonView (ids, owner, RPC run locally at once) and the global Extensions class.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	// plain fields, so that Object.Instantiate copies them into a clone before its Awake
	internal int id;
	internal PhotonPlayer ownerPlayer;
	internal object[] data;

	public int viewID {
		get { return id; }
		set { PhotonNetwork.Register(this, value); }
	}
	public PhotonPlayer owner { get { return ownerPlayer; } }
	public int ownerId { get { return ownerPlayer == null ? 0 : ownerPlayer.ID; } }
	// a view nobody owns (scene object, or a plain clone) is the master client's
	public bool isMine { get { return ownerPlayer != null ? ownerPlayer.isLocal : PhotonNetwork.isMasterClient; } }
	public object[] instantiationData { get { return data; } }

	public static PhotonView Find(int viewID) { return PhotonNetwork.FindView(viewID); }
	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }
	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> rpcMethods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

	// Everyone is in this process and the peers run no scripts, so the call is made here and now.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		object[] args = parameters ?? new object[0];
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>()) {
			foreach (MethodInfo m in Methods(mb.GetType(), methodName)) {
				object[] call = Fit(m, args, info);
				if (call == null) continue;
				found = true;
				try { m.Invoke(mb, call); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				break;
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + id + " has no method \"" + methodName + "\" marked with [PunRPC] that takes " + args.Length + " argument(s)");
	}

	static List<MethodInfo> Methods(Type type, string name)
	{
		Dictionary<string, List<MethodInfo>> byName;
		if (!rpcMethods.TryGetValue(type, out byName)) rpcMethods[type] = byName = new Dictionary<string, List<MethodInfo>>();
		List<MethodInfo> list;
		if (byName.TryGetValue(name, out list)) return list;
		list = new List<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.IsDefined(typeof(PunRPC), true)) list.Add(m);
		return byName[name] = list;
	}

	// The arguments for m (a trailing PhotonMessageInfo parameter is filled in), or null when they do not fit.
	static object[] Fit(MethodInfo m, object[] args, PhotonMessageInfo info)
	{
		ParameterInfo[] ps = m.GetParameters();
		bool withInfo = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != args.Length && !withInfo) return null;
		for (int i = 0; i < args.Length; i++) {
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i])) return null;
		}
		if (!withInfo) return args;
		object[] call = new object[ps.Length];
		args.CopyTo(call, 0);
		call[args.Length] = info;
		return call;
	}
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
