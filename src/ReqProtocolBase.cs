/// <summary>
/// 客户端发送消息基类
/// </summary>
public abstract class ReqProtocolBase 
{
    /// <summary>
    /// Each request decides for itself whether and how to send over connection.
    /// </summary>
    public abstract void SendMsg(PlayerIOClient.Connection connection);
}
