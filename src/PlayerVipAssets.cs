/*
 * Stores a player's VIP points as an unsigned 32-bit count that starts at zero.
 */
using PlayerIOClient;
using System;

public class PlayerVipAssets : TableBase {

    private UInt32 vipPoint;
    public PlayerVipAssets()
    {
        vipPoint = 0;
    }

    public UInt32 VipPoint
    {
        get
        {
            return vipPoint;
        }
        set
        {
            vipPoint = value;
        }
    }
}
