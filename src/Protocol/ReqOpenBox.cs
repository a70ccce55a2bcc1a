/*
 * Asks the server to open a box, at most once per SyncTime seconds. The stamp is written before
 * sending, so a rejected call leaves it unchanged.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqOpenBox : ReqProtocolBase
    {
        public ReqOpenBox()
        {
            
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqOpenBox] < DataManager.Instance.SyncTime)
            {
                return;
            }
            MsgType.lastTime[MsgType.ReqOpenBox] = Time.time;
            connection.Send(MsgType.ReqOpenBox.ToString());
        }
    }
}
