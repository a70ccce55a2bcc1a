/*
 * Keeps a set of player event flags as bits in one long value, combined and tested with bitwise
 * operations.
 */
using UnityEngine;

public class Eventmanager{
	
	///状态信息
	private long state;
	private static Eventmanager instance = null;
	
	///玩家游戏经历
	public int BattleCount;
	
	public static Eventmanager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Eventmanager();
            }
            return instance;
        }
    }
	
	public void AddState(long state) {
		this.state |= state;
    }

    public void RemoveState(long state) {
		if (OnState(state))
		{
			// Runs only when every requested bit is set, so the XOR clears exactly those bits; for
			// example, with state 6, removing 2 leaves 4.
			this.state ^= state;	
		}
    }

    public bool OnState(long state) {
        // Returns true only when all bits of the argument are set; for example, with state 6,
        // testing 2 returns true and testing 3 returns false.
        return (this.state & state) == state;
    }
}
