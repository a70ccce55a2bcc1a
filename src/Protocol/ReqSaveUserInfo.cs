/*
 * Sends the nickname and icon URL to the server as given, on every call, with no throttle or
 * connection check.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqSaveUserInfo : ReqProtocolBase
    {
        string nickName;
        string iconUrl;
        
        public ReqSaveUserInfo(string nickName, string iconUrl)
        {
            this.nickName = nickName;
            this.iconUrl = iconUrl;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection) {
            
            connection.Send(string.Empty + MsgType.ReqSaveUserInfo,nickName,iconUrl);
            
        }
    }
}
