/*
 * Keeps one lazily created shared clock that estimates the current server time from the last
 * server value plus local real time elapsed since it was set. It also keeps a free-coins start
 * time and how long ago it was, measured on that estimated clock.
 */
using UnityEngine;

public class TimeManager {
	private static TimeManager instance = null;

	private System.DateTime serverTime;
	private float clientTime;
	private System.DateTime freeTime;

	public bool FreeTimeIsInited;

	private TimeManager() {
		this.FreeTimeIsInited = false;
	}

	public static TimeManager Instance {
		get {
			if(instance == null) {
				instance = new TimeManager();
			}
			return instance;
		}
	}

	public System.DateTime ServerTime {
		get {
			// Server time plus the local seconds between now and the last set.
			return this.serverTime.AddSeconds(Time.realtimeSinceStartup - clientTime);
		}
		set {
			// Recording the local clock here is what lets the getter extrapolate; before the first
			// set, both fields hold defaults.
			clientTime = Time.realtimeSinceStartup;
			this.serverTime = value;
		}
	}

	public System.DateTime FreeTime {
		get {
			return this.freeTime;
		}
		set {
			FreeTimeIsInited = true;
			this.freeTime = value;
		}
	}

	/// <summary>
	/// If FreeTime was never set, freeTime is DateTime's default value; FreeTimeIsInited tells
	/// which case applies.
	/// </summary>
	public System.TimeSpan GetFreeCoinsDeltaTime() {
		return this.ServerTime - this.freeTime;
	}
}
