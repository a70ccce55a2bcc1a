/*
 * Places the cue ball when NewGameManager.IsObeyRules is false, then plays the move out as a
 * stream of position messages. The pocket order is shuffled first. MoveWhiteBall then tries
 * pockets with index 0, 2, 3 or 5 before 1 and 4, asking FindWhiteBallPos for a spot lined up
 * behind each target. If none is found, it picks a random SelectHoleId. It then leaves the ball
 * where it is when any target is directly hittable, or else places it beside a target at the first
 * free spot on a ring. PerformanceWhiteBallMove sets findedWhiteBallMovePos, which tells the
 * search loops to stop.
 */
using System;
using System.Collections;
using Protocol;
using UnityEngine;

namespace AI
{
    public class MoveWhiteBallSolver : AiLogicSolverBase
    {
        /// <summary>
        /// Permutation of pocket indices 0–5, reshuffled in place before each placement.
        /// </summary>
        int[] randHoleIDIndex = new int[6] { 0, 1, 2, 3, 4, 5 };
        bool findedWhiteBallMovePos = false;

        public MoveWhiteBallSolver(AIBase data)
            : base(data)
        { 
        }

        public override IEnumerator Solve()
        {
            if (!NewGameManager.Instance.IsObeyRules)
            {
                ReSetRandomHoleID();
                yield return data.WaitForSecond_10;
                yield return MoveWhiteBall();
                data.FackPerformanceTimes = 0;
                yield return data.WaitForSecond_10;
            }
            else
            {
                yield return data.WaitForSecond_5;
            }
        }

        private IEnumerator MoveWhiteBall()
        {
            findedWhiteBallMovePos = false;
            for (int i = 0; i < 6; i++)
            {
                if (randHoleIDIndex[i] == 0 || randHoleIDIndex[i] == 2 || randHoleIDIndex[i] == 3 || randHoleIDIndex[i] == 5)
                {
                    for (int j = 0; j < data.TargetList.Count; j++)
                    {
                        yield return FindWhiteBallPos(data.TargetList[j], data.TableController.holes[randHoleIDIndex[i]]);
                        if (findedWhiteBallMovePos)
                            yield break;
                    }
                }
            }
            for (int i = 0; i < 6; i++)
            {
                if (randHoleIDIndex[i] == 1 || randHoleIDIndex[i] == 4)
                {
                    for (int j = 0; j < data.TargetList.Count; j++)
                    {
                        yield return FindWhiteBallPos(data.TargetList[j], data.TableController.holes[randHoleIDIndex[i]]);
                        if (findedWhiteBallMovePos)
                            yield break;
                    }
                }
            }


            // Reached only when no lined-up spot was found.
            data.SelectHoleId = UnityEngine.Random.Range(0, 6);
            bool canHit = false;
            for (int j = 0; j < data.TargetList.Count; j++)
            {
                if (!data.FindAnyBallInRect(data.TableController.AllBallsList[0].PhysicsPosition, data.TargetList[j].PhysicsPosition, data.TargetList[j].ID))
                {
                    canHit = true;
                    break;
                }
            }
            if (canHit)
            {
                yield break;
            }

            // The ring radius is just over two ball radii, stepped in 5° increments around each
            // target in turn.
            Vector3 movePos = new Vector3(0, 0, NewBallController.radius * 2 + 1);

            for (int j = 0; j < data.TargetList.Count; j++)
            {
                for (int i = 0; i < 360; i += 5)
                {
                    Vector3 newPos = data.TargetList[j].PhysicsPosition + MathHelper.Instance.RotateV3WithY(movePos, i * Mathf.PI / 180.0f);
                    if (!data.CheckWhiteBallOutOutWalls(newPos) && data.CheckPlaceCanPutABall(newPos))
                    {
                        yield return PerformanceWhiteBallMove(newPos);
                        yield break;
                    }
                }
                yield return data.WaitForEndOfFrame;
            }
        }

        private IEnumerator PerformanceWhiteBallMove(Vector3 v)
        {
            findedWhiteBallMovePos = true;
            // Offset from the target spot to the cue ball's current position; each round shrinks
            // it until both axes are within 0.1.
            float evadeX = data.TableController.AllBallsList[0].PhysicsPosition.x - v.x, evadeZ = data.TableController.AllBallsList[0].PhysicsPosition.z - v.z;
            while (Mathf.Abs(evadeX) > 0.1f || Mathf.Abs(evadeZ) > 0.1f)
            {
                float oldX = evadeX, oldZ = evadeZ;
                // The new offset is drawn within ±old on each axis and redrawn up to 50 times
                // while the point falls outside the walls.
                evadeX = UnityEngine.Random.Range(-oldX, oldX);
                evadeZ = UnityEngine.Random.Range(-oldZ, oldZ);
                int stackDepth = 0;
                while (data.CheckWhiteBallOutOutWalls(new Vector3(v.x + evadeX, v.y, v.z + evadeZ)) && stackDepth < 50)
                {
                    evadeX = UnityEngine.Random.Range(-oldX, oldX);
                    evadeZ = UnityEngine.Random.Range(-oldZ, oldZ);
                    stackDepth++;
                }
                // The step count is the offset change divided by a random integer speed of 10–19.
                // Example: a change of 35 at speed 14 gives f = 2.5, so i runs 1 to 3, and
                // Mathf.Lerp clamps the last step's t of 1.2 to the new offset.
                float f = Mathf.Abs(evadeX - oldX) + Mathf.Abs(evadeZ - oldZ), moveV = UnityEngine.Random.Range(10, 20);
                f /= moveV;
                for (int i = 1; i < f + 1; i++)
                {
                    PlayerIORoomSessionManager.Instance.SendMsg(new SyncWhiteBallPosition(
                        new Vector3(v.x + Mathf.Lerp(oldX, evadeX, i / f), v.y, v.z + Mathf.Lerp(oldZ, evadeZ, i / f)), true));
                    // The integer Random.Range(0, 100) returns 0–99, so 99 in 100 steps wait
                    // WaitForSyncTime and the rest wait WaitForSecond_5.
                    if (UnityEngine.Random.Range(0, 100) > 0)
                    {
                        yield return data.WaitForSyncTime;
                    }
                    else
                    {
                        yield return data.WaitForSecond_5;
                    }
                }
            }
        }

        private IEnumerator FindWhiteBallPos(NewBallController ball, Hole hole)
        {
            // The mouth midpoint is moved into table space, as in MagicShotSolver.
            Vector3 TempV3 = (hole.P2 + hole.P4) / 2;
            TempV3.z = TempV3.y;
            TempV3.y = ball.PhysicsPosition.y;
            if (data.FindAnyBallInRect2(ball.PhysicsPosition, TempV3, ball.ID))
            {
                yield break;
            }
            // Points pocket-to-ball, flipped when the ball lies on the positive side of the P2→P4
            // mouth line.
            TempV3 = ball.PhysicsPosition - TempV3;
            if (data.CrossV2(hole.P4 - hole.P2, new Vector2(ball.PhysicsPosition.x, ball.PhysicsPosition.z) - hole.P2) > 0)
            {
                TempV3 = -TempV3;
            }
            if (TempV3 == Vector3.zero)
            {
                yield break;
            }
            // The spot lies behind the ball at two radii plus a random 5–10 units.
            TempV3 = ball.PhysicsPosition + TempV3.normalized * (NewBallController.radius * 2 + UnityEngine.Random.Range(5f, 10f));
            if (!data.CheckWhiteBallOutOutWalls(TempV3) && data.CheckPlaceCanPutABall(TempV3))
            {
                // The pocket is selected locally, sent to the session and stored before the move
                // is played.
                data.TableController.selectBags[hole.id].SelectIt();
                PlayerIORoomSessionManager.Instance.SendMsg(new ReqSelectHole(hole.id));
                data.SelectHoleId = hole.id;
                yield return PerformanceWhiteBallMove(TempV3);
                yield break;
            }
        }

        private void ReSetRandomHoleID()
        {
            int temp;
            for (int i = 0; i < 6; i++)
            {
                // Random.Range(i, 6) picks an index from i to 5, a Fisher–Yates shuffle applied on
                // top of the previous order.
                temp = UnityEngine.Random.Range(i, 6);
                // Swapping an entry with itself by add and subtract would zero it (a+a, then
                // 2a−2a), so equal indices are skipped.
                if (i == temp)
                {
                    continue;
                }
                else
                {
                    randHoleIDIndex[i] += randHoleIDIndex[temp];
                    randHoleIDIndex[temp] = randHoleIDIndex[i] - randHoleIDIndex[temp];
                    randHoleIDIndex[i] -= randHoleIDIndex[temp];
                }
            }
        }

    }
}
