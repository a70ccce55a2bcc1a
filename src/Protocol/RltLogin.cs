namespace Protocol
{
	/// <summary>
	/// 表示玩家登录操作执行成功
	/// </summary>
	public class RltLogin : RltProtocolBase
	{
		public string suid;
		/// <summary>
		/// 逻辑处理部分
		/// </summary>
		public override void handler()
		{
			// Only logs the suid; nothing else is stored here.
			LogHelper.Instance.Log(suid);
		}
	}
}
