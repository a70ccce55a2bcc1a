/*
 * Sends the turntable reward data string to the server unchanged.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqGetTurntableReward : ReqProtocolBase
    {
        string rewardData;
        
        public ReqGetTurntableReward(string data)
        {
            rewardData=data;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // This is the same throttle as the other requests, written the other way round: the
            // call is dropped while lastTime plus SyncTime is still after the current time.
            if (MsgType.lastTime[MsgType.ReqGetTurntableReward] + DataManager.Instance.SyncTime > Time.time)
            {
                return;
            }
            
            MsgType.lastTime[MsgType.ReqGetTurntableReward] = Time.time;
            
            connection.Send(MsgType.ReqGetTurntableReward.ToString(),rewardData);
            
        }
        
    }
}
