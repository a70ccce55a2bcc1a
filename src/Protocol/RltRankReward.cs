/*
 * Applies the result of claiming a rank reward. On success it records the current week number as
 * the claimed week, for the world rank when rankType is 0 or the country rank when it is 1, and
 * then refreshes and closes an open reward popup. A failed claim is only logged.
 */
using UnityEngine;

namespace Protocol
{
    public class RltRankReward : RltProtocolBase
    {
        private bool success;
        private int rankType;
        public bool Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }

        public int RankType
        {
            get
            {
                return rankType;
            }
            set
            {
                rankType = value;
            }
        }

        public override void handler()
        {
            Debug.Log("RltRankReward:" + success);
            if (success)
            {
                int currWeeknum = WorldRankManager.Instance.GetThisWeekNumber();
                if (rankType == 0)
                {
                    PlayerDataManager.Instance.currRoledata.userbase.GotWeek = currWeeknum;
                }
                else if (rankType == 1)
                {
                    PlayerDataManager.Instance.currRoledata.userbase.GotCountryWeek = currWeeknum;
                }
                // The popup is refreshed and closed even for a rankType other than 0 or 1, which
                // records no week.
                if (UIManager.Instance.ContainsUI("PopupRankRewardUI"))
                {
                    (UIManager.Instance.GetUI("PopupRankRewardUI") as PopupRankRewardUI).RefresCliamBtn();
                    (UIManager.Instance.GetUI("PopupRankRewardUI") as PopupRankRewardUI).OnPressCloseHandler();
                }
            }
        }
    }
}
