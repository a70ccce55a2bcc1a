/*
 * Closes the hole-selection tip and, on the opponent's side, tells the rod UI that the shot was
 * handed over.
 */
using Protocol;
using PlayerIOClient;

namespace Protocol
{
    /// <summary>
    /// 服务器端（第一个击球的玩家），第一次击球后未选择袋口，则服务器返回此条指令
    /// </summary>
    public class RltGiveShot : RltProtocolBase
    {
        public RltGiveShot()
        {
        }

        public override void handler()
        {
            if(UIManager.Instance.ContainsUI("TipsInfoUI"))
            {
                UIManager.Instance.DestroyUI("TipsInfoUI");
            }

            if (UIManager.Instance.ContainsUI("GameSceneLetrodUI"))
            {
                // Only the player who is not currently on turn calls GiveShot on the rod UI.
                if (!DataManager.Instance.IsMyTurn)
                {
                    (UIManager.Instance.GetUI("GameSceneLetrodUI") as GameSceneLetrodUI).GiveShot();
                }
            }
        }
    }
}
