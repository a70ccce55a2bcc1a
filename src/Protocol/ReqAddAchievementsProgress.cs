/*
 * Reports progress on one achievement by id and amount. Nothing is sent while the login state is
 * Offline, and there is no throttle otherwise.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqAddAchievementsProgress : ReqProtocolBase
    {
        string id;
        int value;
        public ReqAddAchievementsProgress(string id,int value)
        {
            this.id=id;
            this.value=value;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if(DataManager.Instance.LoginState == LoginType.Offline)
            {
                return;
            }
            connection.Send(MsgType.ReqAddAchievementsProgress.ToString(), id,value);
            
        }
    }
}
