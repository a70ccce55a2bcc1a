/*
 * Asks the server for rings info by sending the bare code, with no throttle.
 */
namespace Protocol
{
    public class ReqRingsInfo : ReqProtocolBase
    {
        public ReqRingsInfo()
        {
            
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection) {
            connection.Send(string.Empty + MsgType.ReqRingsInfo);
        }
    }
}
