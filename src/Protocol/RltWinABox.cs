/*
 * Reacts to a won box. It shows the box on the battle-end screen if that screen is open, and logs
 * an analytics resource event with the current single room's type for single online 8-ball or
 * snooker only.
 */
using P31;
using PlayerIOClient;

namespace Protocol
{
    public class RltWinABox : RltProtocolBase
    {
        public RltWinABox() { }

        public override void handler()
        {
            // When BattleEndUI is not open, the UI call is skipped but the analytics event below
            // is still logged.
            if (UIManager.Instance.ContainsUI("BattleEndUI"))
                (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).ShowGetBox();

            if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
            {
                // The room type comes from the configuration list for this game type, indexed by
                // SingleRoomIndex. Other game types log nothing.
                AnalyticsManager.Instance.ResourceGotEvent(4, 1,
                    "win",
                    JsonManager.Instance.singleRoomConfigure8Ball[NewGameManager.Instance.SingleRoomIndex].RoomType);
            }
            else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
            {
                AnalyticsManager.Instance.ResourceGotEvent(4, 1,
                                  "win",
                                  JsonManager.Instance.singleRoomConfigureSnooker[NewGameManager.Instance.SingleRoomIndex].RoomType);
            }
        }
    }
}
