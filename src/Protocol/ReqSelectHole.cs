/*
 * Chooses a hole by holeId, throttled to one call per SyncTime seconds.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqSelectHole : ReqProtocolBase
    {
        int holeId;
        public ReqSelectHole(int holeId)
        {
            this.holeId = holeId;
        }

        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            if (Time.time - MsgType.lastTime[MsgType.ReqSelectHole] < DataManager.Instance.SyncTime)
            {
                return;
            }

            // Because the stamp is written before the branch, the throttle applies to AI matches
            // as well.
            MsgType.lastTime[MsgType.ReqSelectHole] = Time.time;

            if (NewGameManager.Instance.PlayWithAI)
            {
                // Against the AI, the 8-ball simulator ClientServer handles the choice and nothing
                // is sent.
                ClientServer.Instance.ReqSelectHoleHandler(holeId);
            }
            else
            {
                connection.Send(MsgType.ReqSelectHole.ToString(), holeId);
            }
        }
    }
}
