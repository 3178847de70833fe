// Helper of the plugin stand-ins (PUN, Facebook, Android billing): runs their answers in a later simulated frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Deferred
	{
		struct Item { public int frame; public float at; public Action action; }

		static readonly List<Item> queue = new List<Item>();
		static int frame;

		// Runs action at the start of a later frame, once delay simulated seconds have passed.
		public static void Run(float delay, Action action)
		{
			queue.Add(new Item { frame = frame, at = Time.time + delay, action = action });
			Engine.onFrame -= Tick;   // (re)subscribes exactly once
			Engine.onFrame += Tick;
		}

		static void Tick()
		{
			frame++;
			float now = Time.time;
			List<Item> ready = queue.FindAll(i => i.frame < frame && i.at <= now);
			queue.RemoveAll(i => i.frame < frame && i.at <= now);
			foreach (Item i in ready) {
				try { i.action(); }
				catch (Exception e) { Debug.LogError(e.ToString()); }
			}
		}

		// Tests: forgets pending answers, the PUN state and the Facebook login.
		internal static void Reset()
		{
			queue.Clear();
			PhotonNetwork.ResetState();
			FB.ResetState();
		}
	}
}
