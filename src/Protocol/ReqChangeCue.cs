/*
 * Tells the server which cue the player now uses. Calls arriving within SyncTime seconds of the
 * last accepted one are dropped.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqChangeCue : ReqProtocolBase
    {
        int cueID;
        public ReqChangeCue(int cueID)
        {
            this.cueID=cueID;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqChangeCue] < DataManager.Instance.SyncTime)
            {
                return;
            }
            
            // Only accepted calls move the stamp, so repeated rejected taps do not extend the
            // wait.
            MsgType.lastTime[MsgType.ReqChangeCue] = Time.time;
            
            connection.Send(MsgType.ReqChangeCue.ToString(), cueID);
        }
    }
}
