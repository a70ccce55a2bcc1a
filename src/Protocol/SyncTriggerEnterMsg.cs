/*
 * Builds outgoing game messages and sends them over a Player.IO connection. SyncTriggerEnter
 * always sends and then stamps its send time in the shared MsgType.lastTime table.
 * SyncWhiteBallPosition is throttled by that table and DataManager.Instance.SyncTime. In games
 * against the AI it skips the network and hands the position to a locally built
 * RltWhiteBallPosition.
 */
using UnityEngine;
using PlayerIOClient;
using GoogleMobileAds.Api;

namespace Protocol
{
    public class SyncTriggerEnter : ReqProtocolBase
    {
        private int ballId;
        private float audioVolume;
        private float currentLungth;
        private int holleId;
        public SyncTriggerEnter(int ballId,float audioVolume,float currentLungth,int holleId)
        {
            this. ballId =  ballId;
            this.audioVolume = audioVolume;
            this.currentLungth = currentLungth;
            this.holleId = holleId;
        }
        public override void SendMsg(Connection connection)
        {
            connection.Send(MsgType.SyncTriggerEnter + "",ballId,audioVolume,currentLungth,holleId);
            MsgType.lastTime[MsgType.SyncTriggerEnter] = Time.time;
        }
    }
    public class SyncWhiteBallPosition : ReqProtocolBase
    {
        private STv3 WhiteBallPosition;
        bool IsImmediately;
        public SyncWhiteBallPosition(Vector3 WhiteBallPosition, bool IsImmediately = false)
        {
            this.WhiteBallPosition = new STv3(WhiteBallPosition);
            this.IsImmediately = IsImmediately;
        }
        public override void SendMsg(Connection connection)
        {
            // Unless IsImmediately is set, the update is dropped when fewer than SyncTime seconds
            // have passed since the last sent position. For example, with SyncTime 0.1, a last
            // send at 5.00 and now 5.05, 0.05 < 0.1, so nothing is sent.
            if (!IsImmediately&&Time.time - MsgType.lastTime[MsgType.SyncWhiteBallPosition] < DataManager.Instance.SyncTime) return;
            // Against the AI there is no server. When it is not the local player's turn, the
            // position goes straight into the receive-side handler, as if it had arrived from the
            // network.
            if (NewGameManager.Instance.PlayWithAI)
            {
                if (!DataManager.Instance.IsMyTurn)
                {
                    RltWhiteBallPosition msg = new RltWhiteBallPosition();
                    msg.Wx = WhiteBallPosition.x;
                    msg.Wy = WhiteBallPosition.y;
                    msg.Wz = WhiteBallPosition.z;
                    msg.handler();
                }
            }
            else
            {
                connection.Send(MsgType.SyncWhiteBallPosition + "", WhiteBallPosition.x, WhiteBallPosition.y, WhiteBallPosition.z);
                MsgType.lastTime[MsgType.SyncWhiteBallPosition] = Time.time;
            }
        }
    }
   
}
