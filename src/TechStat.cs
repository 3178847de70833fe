/*
 * Keeps static ping and frame-rate statistics, fed one sample at a time by calcPing and calcFps,
 * plus a clock counting whole seconds since setGameStartTime.
 */
using System;

public class TechStat {
	private static int maxPing;
	private static int minPing = Int32.MaxValue;
	private static int avgPing;	
	private static int maxFps;
	private static int minFps = Int32.MaxValue;
	private static int avgFps;	
	
	public static int maxPingVal {
		get {
			return TechStat.maxPing;
		}	
	}
	public static int minPingVal {
		get {
			return TechStat.minPing;
		}	
	}
	public static int avgPingVal {
		get {
			return TechStat.avgPing;
		}	
	}	
	public static int maxFpsVal {
		get {
			return TechStat.maxFps;
		}	
	}
	public static int minFpsVal {
		get {
			return TechStat.minFps;
		}	
	}
	public static int avgFpsVal {
		get {
			return TechStat.avgFps;
		}	
	}		
	
	/// <summary>
	/// Each sample updates at most one of max, min or average, checked in that order, and the
	/// average is a halving blend starting from 0. Pings 100, 80, 90 give max 100, min 80, then avg
	/// (0+90)/2 = 45. A ping of 0 is never taken as the min.
	/// </summary>
	public static bool calcPing(int ping) {
		currentPing = ping;
		if (ping > maxPing) {
			maxPing = ping;
			return true;
		}
		if (ping < minPing && ping != 0) {
			minPing = ping;
			return true;
		}
		avgPing = (avgPing + ping) / 2;	
		return true;
	}
	
	/// <summary>
	/// Same scheme as calcPing, except that a frame rate of 0 can become the minimum.
	/// </summary>
	public static bool calcFps(int fps) {
		currentFps = fps;
		if (fps > maxFps) {
			maxFps = fps;
			return true;
		}
		if (fps < minFps) {
			minFps = fps;
			return true;
		}
		avgFps = (avgFps + fps) / 2;
		return true;
	}
	
	public static int currentPing;
	public static int currentFps;
	
	private static DateTime startTime;
	
	//call this in the very beginning of game!
	public static bool setGameStartTime() {
		startTime = DateTime.Now;
		return true;
	}
	
	/// <summary>
	/// Truncates to whole seconds. Before setGameStartTime is called, startTime holds DateTime's
	/// default value.
	/// </summary>
	public static int gameTime() {
		TimeSpan diff = DateTime.Now - startTime;
		return (int) diff.TotalSeconds;
	}	
}
