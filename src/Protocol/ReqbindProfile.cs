/*
 * Asks the server to bind the profile to the given uid, at most once per
 * DataManager.Instance.SyncTime seconds.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqBindProfile : ReqProtocolBase
    {
        string uid;
        
        public ReqBindProfile(string uid)
        {
            this.uid=uid;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqBindProfile] < DataManager.Instance.SyncTime)
            {
                return;
            }
            
            // The stamp is written before sending, so the SyncTime window starts even if the send
            // throws.
            MsgType.lastTime[MsgType.ReqBindProfile] = Time.time;
            
            connection.Send(MsgType.ReqBindProfile.ToString(),uid);
            
        }
    }
}
