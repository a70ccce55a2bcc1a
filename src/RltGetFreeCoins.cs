/*
 * Records a successful free-coin claim by stamping the claim time and closing the free-coins
 * popup. A failed claim changes nothing.
 */
using Protocol;
using PlayerIOClient;
using UnityEngine;

public class RltGetFreeCoins : RltProtocolBase
{
    #region 代码

    private bool success;
    public RltGetFreeCoins()
    {

    }



    public bool Success
    {
        set
        {
            success = value;
        }
        get
        {
            return success;
        }
    }

    public override void handler()
    {
        if(success)
        {
            // The claim time is the current server time, not device time.
            TimeManager.Instance.FreeTime = TimeManager.Instance.ServerTime;
            if (UIManager.Instance.ContainsUI("PopUpFreeCoinsUI")) 
            {
                (UIManager.Instance.GetUI("PopUpFreeCoinsUI") as PopUpFreeCoinsUI).OnPressCloseHandler();//玩家领取奖励后关掉免费领取金币界面
            }
        }
    }
    #endregion
}
