/*
 * Collects every string field of the incoming message, in order, as a list of completed
 * achievement IDs; handling the message takes no action.
 */
using PlayerIOClient;
using System.Collections.Generic;
using UnityEngine;

namespace Protocol
{
    public class RltOthersAchievements : RltProtocolBase
    {
        private List<string> compeletedAchievementsIdList;

        public RltOthersAchievements(Message msg)
        {
            compeletedAchievementsIdList = new List<string>();
            for (uint i = 0; i < msg.Count; i++)
            {
                compeletedAchievementsIdList.Add(msg.GetString(i));
            }
        }

        public override void handler()
        {
        }
    }
}
