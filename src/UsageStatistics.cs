/// <summary>
/// Times calls in milliseconds and keeps shared statistics for all of them: the last duration, the
/// running max and min, and an average over the five most recent samples. Synchronous timing uses
/// start() and then finish(), and records its state in single static fields and the reqCompleted
/// flag. Asynchronous timing calls startAsync() for a tick-based key and later passes that key to
/// finishAsync(). Both finish paths feed the same ring buffer and max/min values. All state is
/// static and unsynchronized, so overlapping callers share one set of figures.
/// </summary>
internal class UsageStatistics
{
	private static System.DateTime startTime;

	private static System.DateTime endTime;

	private static System.DateTime execTime;

	private static int maxCallTime;

	private static int minCallTime;

	private static int lastExecTime;

	/// <summary>
	/// Ring of the last five durations in milliseconds; a slot still at zero has never been filled.
	/// </summary>
	private static int[] averValues;

	private static int currentIndexTobeUpdated;

	public static string stringWSResponseBuffer;

	public static int intWSResponseBuffer;

	private static bool reqCompleted;

	public static System.Collections.Hashtable reqCompletedBuffer;

	private static System.Collections.Hashtable startTimeBuffer;

	public static System.Collections.Hashtable wsResponseBuffer;

	public static int execTimeSecVal
	{
		get
		{
			UsageStatistics.execTime = System.DateTime.Now;
			return (int)(UsageStatistics.execTime - UsageStatistics.startTime).TotalSeconds;
		}
	}

	public static int execTimeSecBuffer(long timestamp)
	{
		System.DateTime now = System.DateTime.Now;
		// Unboxing a missing key's null value to DateTime throws, so this works only between
		// startAsync and finishAsync for that key.
		return (int)(now - (System.DateTime)UsageStatistics.startTimeBuffer[timestamp]).TotalSeconds;
	}

	public static int maxCallTimeVal
	{
		get
		{
			return UsageStatistics.maxCallTime;
		}
	}

	public static int minCallTimeVal
	{
		get
		{
			return UsageStatistics.minCallTime;
		}
	}

	public static int lastExecTimeVal
	{
		get
		{
			return UsageStatistics.lastExecTime;
		}
	}

	public static bool reqCompletedVal
	{
		get
		{
			return UsageStatistics.reqCompleted;
		}
	}

	public static int averExecTime
	{
		get
		{
			int average = 0;
			int sum = 0;
			int count = 0;
			int i = 0;
			while (i < UsageStatistics.averValues.Length)
			{
				// Skips unfilled zero slots and any sample equal to the current max or min, e.g.
				// samples {10, 20, 30, 0, 0} with min 10 and max 30 average to 20.
				if (UsageStatistics.averValues[i] != UsageStatistics.maxCallTime && UsageStatistics.averValues[i] != UsageStatistics.minCallTime && UsageStatistics.averValues[i] > 0)
				{
					sum += UsageStatistics.averValues[i];
					count++;
				}
				i++;
			}
			if (count != 0)
			{
				average = sum / count;
			}
			else
			{
				// Used when every sample is excluded; before any finish this gives (Int32.MaxValue
				// + 0) / 2 = 1073741823.
				average = (UsageStatistics.minCallTime + UsageStatistics.maxCallTime) / 2;
			}
			return average;
		}
	}

	static UsageStatistics()
	{
		// Starting at Int32.MaxValue lets the first finished call set the minimum; maxCallTime
		// starts at 0.
		UsageStatistics.minCallTime = System.Int32.MaxValue;
		UsageStatistics.averValues = new int[5];
		UsageStatistics.currentIndexTobeUpdated = 0;
		UsageStatistics.reqCompleted = false;
		UsageStatistics.reqCompletedBuffer = new System.Collections.Hashtable();
		UsageStatistics.startTimeBuffer = new System.Collections.Hashtable();
		UsageStatistics.wsResponseBuffer = new System.Collections.Hashtable();
	}

	public static void start()
	{
		UsageStatistics.reqCompleted = false;
		UsageStatistics.startTime = System.DateTime.Now;
	}

	public static long startAsync()
	{
		System.DateTime now = System.DateTime.Now;
		long ticks = now.Ticks;
		// Ticks serve as the request key; a call in the same tick as a request still held takes the
		// next free tick.
		while (UsageStatistics.reqCompletedBuffer.ContainsKey(ticks) || UsageStatistics.startTimeBuffer.ContainsKey(ticks))
		{
			ticks++;
		}
		// reqCompletedBuffer holds false for this key until finishAsync marks it done.
		UsageStatistics.reqCompletedBuffer.Add(ticks, false);
		UsageStatistics.startTimeBuffer.Add(ticks, now);
		return ticks;
	}

	public static void finish()
	{
		UsageStatistics.endTime = System.DateTime.Now;
		System.TimeSpan timeSpan = UsageStatistics.endTime - UsageStatistics.startTime;
		int milliseconds = (int)timeSpan.TotalMilliseconds;
		UsageStatistics.lastExecTime = milliseconds;
		// Overwrites the oldest slot, and the index wraps to 0 after the fifth sample.
		UsageStatistics.averValues[UsageStatistics.currentIndexTobeUpdated] = milliseconds;
		UsageStatistics.currentIndexTobeUpdated++;
		if (UsageStatistics.currentIndexTobeUpdated >= UsageStatistics.averValues.Length)
		{
			UsageStatistics.currentIndexTobeUpdated = 0;
		}
		if (milliseconds > UsageStatistics.maxCallTime)
		{
			UsageStatistics.maxCallTime = milliseconds;
		}
		if (milliseconds < UsageStatistics.minCallTime)
		{
			UsageStatistics.minCallTime = milliseconds;
		}
		UsageStatistics.reqCompleted = true;
	}

	public static void finishAsync(long timestamp)
	{
		System.DateTime now = System.DateTime.Now;
		System.TimeSpan timeSpan = now - (System.DateTime)UsageStatistics.startTimeBuffer[timestamp];
		// Only the start time is dropped; the reqCompletedBuffer entry stays, so startAsync still
		// skips this key.
		UsageStatistics.startTimeBuffer.Remove(timestamp);
		int milliseconds = (int)timeSpan.TotalMilliseconds;
		UsageStatistics.lastExecTime = milliseconds;
		UsageStatistics.averValues[UsageStatistics.currentIndexTobeUpdated] = milliseconds;
		UsageStatistics.currentIndexTobeUpdated++;
		if (UsageStatistics.currentIndexTobeUpdated >= UsageStatistics.averValues.Length)
		{
			UsageStatistics.currentIndexTobeUpdated = 0;
		}
		if (milliseconds > UsageStatistics.maxCallTime)
		{
			UsageStatistics.maxCallTime = milliseconds;
		}
		if (milliseconds < UsageStatistics.minCallTime)
		{
			UsageStatistics.minCallTime = milliseconds;
		}
		// Marks only this key as done and leaves the shared reqCompleted flag as it was.
		UsageStatistics.reqCompletedBuffer[timestamp] = true;
	}

	public static void resetReqStatus()
	{
		UsageStatistics.reqCompleted = false;
	}
}
