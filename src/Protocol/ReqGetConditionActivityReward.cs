/*
 * Claims the reward at index for activity id. Sends are limited to one per SyncTime seconds
 * through MsgType.lastTime.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqGetConditionActivityReward : ReqProtocolBase
    {
        int id;
        int index;

        public ReqGetConditionActivityReward(int id,int index)
        {
            this.id = id;
            this.index = index;
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqGetConditionActivityReward] < DataManager.Instance.SyncTime)
            {
                return;
            }

            // Because the stamp is written before sending, a double tap within SyncTime claims
            // only once from this client.
            MsgType.lastTime[MsgType.ReqGetConditionActivityReward] = Time.time;

            connection.Send(MsgType.ReqGetConditionActivityReward.ToString(), id, index);
        }
    }
}
