/*
 * Searches chain shots into each pocket for every target ball and records the best one in
 * data.MaxAISolve. For each pocket with a clear path, MagicShot picks the ghost point behind the
 * target and an entry-angle factor alpha. It then calls MagicShotPosToPos once for each chain
 * depth that AiLevel allows. MagicShotPosToPos works backward from the pocketed ball, adding one
 * ball per level and multiplying in an angle factor; at the last level the cue ball must reach the
 * ghost point directly. The pocket, target and pocket centre it scores against are fields set by
 * MagicShot. In snooker the search runs only when NewGameManager's TargetBall is 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

namespace AI
{
    public class MagicShotSolver : AiLogicSolverBase
    {
        public MagicShotSolver(AIBase data) : base(data)
        {
        }

        private int magicShotTempHoleId;
        private NewBallController MagicShotTempBall;
        private float alpha;
        private float beta;
        private Vector3 tempV3;
        private Vector3 holeCenter;

        public override IEnumerator Solve()
        {
            if (data.SelectHoleId == -1)
            {
                if (DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                {
                    if (NewGameManager.Instance.TargetBall != 1)
                    {
                        yield break;
                    }
                }
                for (int i = 0; i < data.TargetList.Count; i++)
                {
                    yield return MagicShot(data.TargetList[i]);
                }
            }
        }

        /// <summary>
        /// Folds the angle to 0–90°, scales it to 0–1 and squares it: 0 when parallel, 1 when
        /// perpendicular, and 45° gives 0.25.
        /// </summary>
        private float CalculateAlphaValueV2(Vector2 v1, Vector2 v2)
        {
            float angle = Vector2.Angle(v1, v2);
            if (angle > 90)
            {
                angle = 180 - angle;
            }
            angle /= 90;
            Mathf.Clamp01(angle);
            return angle * angle;
        }

        /// <summary>
        /// Angle divided by 180: 0 for the same direction, 1 for opposite, and 90° gives 0.5.
        /// </summary>
        private float CalculateAlphaValueV3(Vector3 v1, Vector3 v2)
        {
            float angle = Vector3.Angle(v1, v2);
            if (angle > 180)
            {
                angle = 360 - angle;
            }
            angle /= 180;
            return angle;
        }

        private IEnumerator MagicShot(NewBallController ball)
        {
            MagicShotTempBall = ball;

            for (int i = 0; i < 6; i++)
            {
                // The mouth midpoint in 2D (x, y) is moved into table space: y moves to z, and y
                // takes the ball's height.
                holeCenter = (data.TableController.holes[i].P2 + data.TableController.holes[i].P4) / 2;
                holeCenter.z = holeCenter.y;
                holeCenter.y = ball.PhysicsPosition.y;
                if (data.FindAnyBallInRect2(ball.PhysicsPosition, holeCenter, ball.ID))
                {
                    continue;
                }

                Vector3 holeCenterToBall = ball.PhysicsPosition - holeCenter;
                // The direction is flipped when the ball lies on the positive side of the P2→P4
                // mouth line.
                if (data.CrossV2(data.TableController.holes[i].P4 - data.TableController.holes[i].P2,
                    new Vector2(ball.PhysicsPosition.x, ball.PhysicsPosition.z) - data.TableController.holes[i].P2) > 0)
                {
                    holeCenterToBall = -holeCenterToBall;
                }
                if (holeCenterToBall == Vector3.zero)
                {
                    continue;
                }

                alpha = CalculateAlphaValueV2(data.TableController.holes[i].P4 - data.TableController.holes[i].P2,
                    (data.TableController.holes[i].P2 + data.TableController.holes[i].P4) / 2 - new Vector2(ball.PhysicsPosition.x, ball.PhysicsPosition.z));
                tempV3 = ball.PhysicsPosition + holeCenterToBall.normalized * NewBallController.radius * 2;
                magicShotTempHoleId = data.TableController.holes[i].id;
                // Chain depths run from 1 to AiLevel/2 − 2, so AiLevel 8 tries depths 1 and 2,
                // while AiLevel 5 or below tries none.
                for (int j = 1; j < data.AiLevel / 2 - 1; j++)
                {
                    // The visited mask starts with bit 0 and the target's bit set, so neither can
                    // join the chain.
                    yield return MagicShotPosToPos(ball.PhysicsPosition, tempV3, (1 << ball.ID) + 1, alpha, 0, j);
                }
            }
        }

        /// <summary>
        /// 魔术球，可以吃透。做魔法球的时候，不走障碍物。
        /// </summary>
        private IEnumerator MagicShotPosToPos(Vector3 p1, Vector3 p2, int visited, float alpha, int deep, int maxDeep)
        {
            // alpha*12000*1.5 bounds any score this branch can reach, so a branch that cannot beat the
            // best result is pruned.
            if (alpha * 12000 * 1.5f < data.MaxAISolve.score)
            {
                yield break;
            }
            // Rejects the ghost point if any Dv offset around it lies outside the walls.
            for (int i = 0; i < data.Dv.Length; i++)
            {
                if (data.CheckOutOfWalls(p2 + data.Dv[i]))
                {
                    yield break;
                }
            }
            if (deep == maxDeep)
            {
                if (!data.FindAnyBallInRect(data.TableController.AllBallsList[0].PhysicsPosition, p2, 0))
                {
                    // beta is 1 when the cue ball sits directly opposite the ball across p2, and 0
                    // when both lie on the same side.
                    beta = CalculateAlphaValueV3(p1 - p2, data.TableController.AllBallsList[0].PhysicsPosition - p2);
                    float scoreV1 = beta * alpha * 12000;
                    // Distance factor from the original target to the pocket: the squared
                    // distance, clamped to 5000–100000, maps linearly from 1.5 down to 0.5, so
                    // 52500 gives 1.0.
                    beta = scoreV1 * (1.5f - (Mathf.Clamp((holeCenter - MagicShotTempBall.PhysicsPosition).sqrMagnitude, 5000, 100000) - 5000) / 95000);
                    if (beta > data.MaxAISolve.score)
                    {
                        data.MaxAISolve.holeId = magicShotTempHoleId;
                        data.MaxAISolve.power = scoreV1 / 2;
                        data.MaxAISolve.score = beta;
                        data.BallPivotX = 0;
                        data.BallPivotZ = 0;
                        data.MaxAISolve.targetBall = MagicShotTempBall;
                        data.MaxAISolve.cuePivot = data.CalculateCuePivot(p2);
                    }
                }
            }
            else
            {
                List<NewBallController> balls = data.TargetList;
                deep++;
                // Only the final level, the ball the cue hits first, must come from TargetList;
                // the middle links may be any ball still on the table.
                if (deep != maxDeep)
                {
                    balls = data.TableController.NotInHoleBallsList;
                }
                for (int i = 0; i < balls.Count; i++)
                {
                    // The bit test against visited keeps a ball from being used twice; since the
                    // bit is unset, adding it equals OR-ing it in.
                    if ((1 << balls[i].ID & visited) == 0 && !data.FindAnyBallInRect(balls[i].PhysicsPosition, p2, balls[i].ID))
                    {
                        tempV3 = balls[i].PhysicsPosition - p2;
                        beta = CalculateAlphaValueV3(p1 - p2, tempV3);
                        // Passing beta*alpha makes the running factor shrink with each link, which
                        // drives the pruning check at the top. Example: alpha 0.81 and beta 0.9
                        // give 0.729.
                        yield return MagicShotPosToPos(balls[i].PhysicsPosition,
                            balls[i].PhysicsPosition + tempV3.normalized * NewBallController.radius * 2,
                            visited + (1 << balls[i].ID), beta * alpha, deep, maxDeep);
                    }
                }
            }
        }
    }

}
