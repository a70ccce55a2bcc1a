/*
 * Builds a list of ball table positions (x and z, with y fixed at 0) from a float array or a
 * network message. handler then either resets the table or applies the positions, forcing them in
 * games against the AI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocol;

namespace Protocol
{
    public class RltBallPos : RltProtocolBase
    {
        /// <summary>
        /// Index 0 is the cue ball; handler reads indexes 0 to 3, so at least four entries are
        /// needed.
        /// </summary>
        private List<Vector3> BallsPosition;

        public RltBallPos(float[] f)
        {
            BallsPosition = new List<Vector3>();
            // The array holds x then z for each ball, so its length must be even.
            for (int i = 0; i < f.Length; i += 2)
            {
                BallsPosition.Add(new Vector3(f[i], 0, f[i + 1]));
            }
        }

        /// <summary>
        /// A trailing odd value is ignored, since the count is halved with integer division.
        /// </summary>
        public RltBallPos(PlayerIOClient.Message f)
        {
            uint _i_m = f.Count / 2;
            BallsPosition = new List<Vector3>();
            for (uint _i = 0; _i < _i_m; _i++)
            {
                BallsPosition.Add(new Vector3(f.GetFloat(_i * 2), 0, f.GetFloat(_i * 2 + 1)));
            }
        }

        public override void handler()
        {
            Vector3[] balls = new Vector3[BallsPosition.Count];
            // Balls 1, 2 and 3 all at the origin mark a reset message rather than real positions.
            if (BallsPosition[1].x == 0 && BallsPosition[2].x == 0 && BallsPosition[3].x == 0 && BallsPosition[1].z == 0 && BallsPosition[2].z == 0 && BallsPosition[3].z == 0)
            {
                for (int i = 1; i < NewGameManager.Instance.m_kTableController.AllBallsList.Count; i++)
                {
                    // In rooms 100 and 101, balls 7 to 15 are left out of the reset.
                    if ((SnookerClientServer.Instance.RoomID == 100 || SnookerClientServer.Instance.RoomID == 101) && (i >= 7 && i <= 15))
                    {
                        continue;
                    }

                    NewGameManager.Instance.m_kTableController.AllBallsList[i].Reuse();
                    // The Contains check keeps NotInHoleBallsList free of duplicates when a ball
                    // was never potted.
                    if (!NewGameManager.Instance.m_kTableController.NotInHoleBallsList.Contains(
                                           NewGameManager.Instance.m_kTableController.AllBallsList[i]))
                    {
                        NewGameManager.Instance.m_kTableController.NotInHoleBallsList.Add(NewGameManager.Instance.m_kTableController.AllBallsList[i]);
                    }
                }
                // A cue ball at the origin is reset too; otherwise it is placed at the sent x and
                // z.
                if (BallsPosition[0].x == 0 && BallsPosition[0].z == 0)
                {
                    NewGameManager.Instance.m_kTableController.AllBallsList[0].Reuse();
                }
                else
                {
                    // The cue ball keeps its current physics height; only x and z come from the
                    // message.
                    NewGameManager.Instance.m_kTableController.AllBallsList[0].
                                            PhysicsPosition = new Vector3(BallsPosition[0].x,
                                                                           NewGameManager.Instance.m_kTableController.
                                                                                     AllBallsList[0].PhysicsPosition.y,
                                                                           BallsPosition[0].z);
                    // Velocity and spin are zeroed so the moved cue ball starts at rest.
                    NewGameManager.Instance.m_kTableController.AllBallsList[0].v =
                    NewGameManager.Instance.m_kTableController.AllBallsList[0].w = Vector3.zero;
                    // Syncs the drawn ball with the new physics position.
                    NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(
                        NewGameManager.Instance.m_kTableController.AllBallsList[0]);
                }
                // A reset message never reaches the normal position update below.
                return;
            }
            for (int i = 0; i < balls.Length; i++)
            {
                balls[i] = BallsPosition[i];
            }
            if (NewGameManager.Instance.m_kTableController != null)
            {
                // Against the AI the positions are forced; in multiplayer they go through
                // SetBallsPosition.
                if (NewGameManager.Instance.PlayWithAI)//single
                {
                    NewGameManager.Instance.m_kTableController.ForceSetBallsPosition(balls);
                }
                else//multiplayer
                {
                    NewGameManager.Instance.m_kTableController.SetBallsPosition(balls);
                }
            }
        }
    }
}
