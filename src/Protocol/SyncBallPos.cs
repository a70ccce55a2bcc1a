/*
 * Reports ball positions together with the first ball hit, the wall-hit count and a randNow value.
 * The constructor flattens positions into x,z pairs, and SendMsg appends the three extra values.
 * In AI games the list goes, with the flag !IsMyTurn, to the local server object for the current
 * game type instead of over the connection.
 */
using UnityEngine;
using PlayerIOClient;

namespace Protocol
{
    public class SyncBallPos : ReqProtocolBase
    {
        private float[] data;
        private int firstHitBallID;

        private int hitWallCount;

        private int count;
        private long randNow;

        public SyncBallPos(Vector3[] BallsPosition,int firstHitBallID, int hitWallCount, long randNow)
        {
            count = BallsPosition.Length;
            // Only x and z are kept per ball, so 16 balls give 32 floats at indices 0..31.
            data = new float[count * 2];
            for (int i = 0; i < count; i++)
            {
                data[i * 2] = BallsPosition[i].x;
                data[i * 2 + 1] = BallsPosition[i].z;
            }
            // From here on, count means the number of floats. SendMsg relies on this to size the
            // array and place the trailing values.
            count *= 2;
            this.firstHitBallID = firstHitBallID;
            this.hitWallCount = hitWallCount;
            this.randNow = randNow;
        }

        public override void SendMsg(Connection connection)
        {
            // Layout is count floats, then firstHitBallID, hitWallCount and randNow. With 32
            // floats these sit at indices 32, 33 and 34 of a 35-element array.
            object[] parameters = new object[count + 3];
            for(int i=0;i<count;i++)
                parameters[i] = data[i];

            LogHelper.Instance.Log("firstHitBallID：" + firstHitBallID);
            parameters[count] = firstHitBallID;
            parameters[count + 1] = hitWallCount;
            parameters[count + 2] = randNow;
            // In AI games the connection is never used. A game type outside the three listed pairs
            // returns without sending anything.
            if (NewGameManager.Instance.PlayWithAI)
            {
                if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || 
                    DataManager.Instance.GameType == GameType.Offline8Ball)
                {
                    ClientServer.Instance.SyncBallPosHandler(!DataManager.Instance.IsMyTurn, parameters);
                }
                else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || 
                    DataManager.Instance.GameType == GameType.OfflineSnooker)
                {
                    SnookerClientServer.Instance.SyncBallPosHandler(!DataManager.Instance.IsMyTurn, parameters);
                }
                else if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket ||
                    DataManager.Instance.GameType == GameType.OffLineSidePocket)
                {
                    SideClientServer.Instance.SyncBallPosHandler(!DataManager.Instance.IsMyTurn, parameters);
                }
                return;
            }
            // Unlike most syncs here, this send does not update MsgType.lastTime.
            connection.Send("" + MsgType.SyncBallPos, parameters);
        }
    }
}
