/// <summary>
/// 客户端接收消息基类
/// </summary>
public abstract class RltProtocolBase {
    /// <summary>
    /// Each received message applies its own effects when handler is called.
    /// </summary>
    public abstract void handler();
}
