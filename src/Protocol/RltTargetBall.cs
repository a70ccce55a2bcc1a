/*
 * Turns the server's target-ball assignment into the sign of TargetBall (1 or -1) and shows the
 * matching tip.
 */
using System;

namespace Protocol
{
    public class RltTargetBall : RltProtocolBase
    {
        private string sID;
        public string SID
        {
            get { return sID; }
            set { sID = value; }
        }

        private bool isSmallNumberBall;
        public bool IsSmallNumberBall
        {
            get { return isSmallNumberBall; }
            set { isSmallNumberBall = value; }
        }

        public RltTargetBall() { }

        public override void handler()
        {
            // When sID is the local ID and isSmallNumberBall is true, true ^ true is false, so
            // TargetBall becomes -1. The same flag with the other player's sID gives 1.
            NewGameManager.Instance.TargetBall = (sID.Equals(PlayerDataManager.Instance.currRoledata.serverID) ^ isSmallNumberBall) ? 1 : -1;
            GameTips1UI.ShowYouAre(NewGameManager.Instance.TargetBall > 0);
        }
    }
}
