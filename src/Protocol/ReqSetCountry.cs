/*
 * Saves the player's country string on the server. Calls within SyncTime seconds of the last
 * accepted one are dropped, and the stamp is written before sending.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqSetCountry : ReqProtocolBase
    {
        string country;
        
        public ReqSetCountry(string str)
        {
            country = str;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqSetCountry] < DataManager.Instance.SyncTime)
            {
            return;
            }
            
            MsgType.lastTime[MsgType.ReqSetCountry] = Time.time;
            
            connection.Send(MsgType.ReqSetCountry.ToString(),country);
            
        }
    }
}
