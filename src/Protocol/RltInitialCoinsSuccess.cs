/*
 * Handles the server's reply after initial coins and cash are granted. It reloads the current
 * role's coin assets by its server ID, then logs on success or logs the PlayerIO error on failure.
 */
using PlayerIOClient;

namespace Protocol
{
    
    /// <summary>
    /// 表示服务器已经为玩家赠送了初始金币和现金
    /// </summary>
    public class RltInitialCoinsSuccess : RltProtocolBase
    {
        public override void handler()
        {
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Load(
                PlayerDataManager.Instance.currRoledata.serverID,
                delegate
                {
                    LogHelper.Instance.Log("---------------");
                },
                delegate(PlayerIOError value)
                {
                    LogHelper.Instance.Log("---------------"+value);
                });
        }
    }
}
