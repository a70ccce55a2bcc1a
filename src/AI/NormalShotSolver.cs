/*
 * Scores straight pots for each target ball and writes the best shot into data.MaxAISolve.
 * CalculateMaxScore first takes a high-scoring shot when the ball sits close to a pocket and the
 * cue line is clear. Then, while nothing scores 3 or more, it stores a low-value fallback shot. It
 * then calls CalculateIfCanInHole for three aim points per pocket, or only for the selected pocket
 * when SelectHoleId is set. CalculateIfCanInHole grades each aim point by entry angle, cut angle
 * and distance, and replaces the stored shot only when it beats the current score. Fields i, j and
 * the temporaries are shared between the two methods.
 */
using System.Collections;
using System.Collections.Generic;
using Protocol; 
using UnityEngine;

namespace AI
{
    public class NormalShotSolver : AiLogicSolverBase
    {
        public NormalShotSolver(AIBase data) : base(data)
        {
        }
        
        private int i;
        private Vector3 tempV, targetPos;
        private int j;
        private Vector3 holeCenter;
        private Vector2 tempBall;
        private float beta, alpha;
        private float tempf;
        private bool needBackBall;

        public override IEnumerator Solve()
        {
            for (int i = 0; i < data.TargetList.Count; i++)
            {
                yield return CalculateMaxScore(data.TargetList[i]);
            }
        }

        private IEnumerator CalculateMaxScore(NewBallController ball)
        {
            // ID 0 is skipped here, as are balls already out.
            if (ball.ID == 0 || ball.ballIsOut)
            {
                yield break;
            }
            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.SingleOnline8Ball)
            {
                // In eight-ball, only the ball with ID 1 is considered on the first shot.
                if (NewGameManager.Instance.IsFirstShot && ball.ID != 1)
                {
                    yield break;
                }
            }
            for (j = -1, i = 0; i < 6; i++)
            {
                // Contact point two radii from the ball on the cue-ball side; it does not depend
                // on the pocket index.
                targetPos = ball.PhysicsPosition + (data.TableController.AllBallsList[0].PhysicsPosition - ball.PhysicsPosition).normalized * NewBallController.radius * 2;
                if (!data.FindAnyBallInRect2(data.TableController.AllBallsList[0].PhysicsPosition, targetPos, ball.ID))
                {
                    // A squared distance under 700, about 26.5 units, from the pocket centre
                    // counts as close.
                    if ((data.TableController.holes[i].P24CenterPoint3 - ball.PhysicsPosition).sqrMagnitude < 700)
                    {
                        data.MaxAISolve.holeId = i;
                        data.ChangeBallPivot(0, NewBallController.radius * 0.2f);
                        data.MaxAISolve.score = 10086;
                        data.MaxAISolve.power = 12000f;
                        data.MaxAISolve.cuePivot = data.CalculateCuePivot(targetPos);
                        data.MaxAISolve.targetBall = ball;
                        break;
                    }
                }
            }	
            // Fallbacks score between 2.4 and 3.6 and are set only while the best score is under
            // 3.
            if (data.MaxAISolve.score < 3)
            {
                tempV = (data.TableController.AllBallsList[0].PhysicsPosition - ball.PhysicsPosition).normalized;
                if (NewGameManager.Instance.IsFirstShot)
                {
                    if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.SingleOnline8Ball)
                    {
                        data.MaxAISolve.holeId = Random.Range(0, 6);
                        data.MaxAISolve.score = 3.6f;
                        data.MaxAISolve.power = 0;
                        data.MaxAISolve.cuePivot = data.CalculateCuePivot(ball.PhysicsPosition);
                        data.MaxAISolve.targetBall = ball;
                    }
                    else if (ball.ID == 6)
                    {
                        if (DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                        {
                            data.MaxAISolve.holeId = Random.Range(0, 6);
                            data.MaxAISolve.score = 3.6f;
                            data.MaxAISolve.power = 12000f;
                            data.MaxAISolve.cuePivot = data.CalculateCuePivot(ball.PhysicsPosition);
                            data.MaxAISolve.targetBall = ball;
                        }
                    }
                }
                else
                {
                    for (i = 0; i < data.AngleList.Length; i++)
                    {
                        // Tries each AngleList rotation of the approach direction and takes the
                        // first contact point the cue can reach without passing a non-target ball.
                        targetPos = ball.PhysicsPosition + MathHelper.Instance.RotateV3WithY(tempV, data.AngleList[i]) * NewBallController.radius * 2;
                        if (!data.FindAnyNotTargetBallInRect(data.TableController.AllBallsList[0].PhysicsPosition, targetPos))
                        {
                            data.MaxAISolve.holeId = UnityEngine.Random.Range(0, 6);
                            data.MaxAISolve.score = 3 * UnityEngine.Random.Range(0.8f, 1.2f);
                            data.MaxAISolve.power = 0;
                            data.MaxAISolve.cuePivot = data.CalculateCuePivot(targetPos);
                            data.MaxAISolve.targetBall = ball;
                            break;
                        }
                    }
                }
            }
            yield return data.WaitForEndOfFrame;
            #region // Calculate
            // With a pocket already selected, only that pocket is graded; otherwise every pocket
            // is graded, with a frame wait after each.
            if (data.SelectHoleId >= 0)
            {
                // Three aim points per pocket: the centre point worth 10086, and two points one
                // radius plus 1 in from each mouth corner worth 5000.
                CalculateIfCanInHole(ball, data.TableController.holes[data.SelectHoleId], data.TableController.holes[data.SelectHoleId].P24CenterPoint2, 10086);
                CalculateIfCanInHole(ball, data.TableController.holes[data.SelectHoleId],
                    (data.TableController.holes[data.SelectHoleId].P2 - data.TableController.holes[data.SelectHoleId].P4).normalized * (NewBallController.radius + 1)
                    + data.TableController.holes[data.SelectHoleId].P4, 5000);
                CalculateIfCanInHole(ball, data.TableController.holes[data.SelectHoleId],
                    (data.TableController.holes[data.SelectHoleId].P4 - data.TableController.holes[data.SelectHoleId].P2).normalized * (NewBallController.radius + 1)
                    + data.TableController.holes[data.SelectHoleId].P2, 5000);
            }
            else
            {
                // CalculateIfCanInHole loops on field j, not i, so this index survives the calls.
                for (i = 0; i < data.TableController.holes.Length; i++)
                {
                    CalculateIfCanInHole(ball, data.TableController.holes[i], data.TableController.holes[i].P24CenterPoint2, 10086);
                    CalculateIfCanInHole(ball, data.TableController.holes[i],
                        (data.TableController.holes[i].P2 - data.TableController.holes[i].P4).normalized * (NewBallController.radius + 1)
                        + data.TableController.holes[i].P4, 5000);
                    CalculateIfCanInHole(ball, data.TableController.holes[i],
                        (data.TableController.holes[i].P4 - data.TableController.holes[i].P2).normalized * (NewBallController.radius + 1)
                        + data.TableController.holes[i].P2, 5000);
                    yield return data.WaitForEndOfFrame;
                }
            }
            #endregion
        }

        private void CalculateIfCanInHole(NewBallController ball, Hole hole, Vector2 targetPos, int value)
        {
            // The highest reachable score is value × 1 × 1 × 1.5, so a current score above that
            // cannot be beaten.
            if (data.MaxAISolve.score > value * 1.5f)
            {
                return;
            }
            holeCenter = targetPos;
            holeCenter.z = holeCenter.y;
            holeCenter.y = ball.PhysicsPosition.y;
            needBackBall = false;
            tempV = holeCenter;
            tempV = tempV - ball.PhysicsPosition;
            tempBall.x = ball.PhysicsPosition.x;
            tempBall.y = ball.PhysicsPosition.z;
            // tempV points ball-to-aim, flipped when the ball lies on the positive side of the
            // P2→P4 mouth line.
            if (data.CrossV2(hole.P4 - hole.P2, tempBall - hole.P2) > 0)
            {
                tempV = -tempV;
            }
            beta = Vector2.Angle(hole.P4 - hole.P2, targetPos - tempBall);
            // tempBall is reused here. Its x becomes the xz dot product of the centre offset with
            // tempV, and its y the squared distance from the aim point to the table centre.
            // ball.PhysicsPosition.y is borrowed as scratch and then restored from holeCenter.y,
            // which was copied from it above.
            tempBall.x = data.TableController.center.localPosition.x - targetPos.x;
            tempBall.y = -data.TableController.center.localPosition.y - targetPos.y;
            ball.PhysicsPosition.y = tempBall.sqrMagnitude;
            tempBall.x = tempBall.x * tempV.x + tempBall.y * tempV.z;
            tempBall.y = ball.PhysicsPosition.y;
            ball.PhysicsPosition.y = holeCenter.y;
            if (beta > 90)
            {
                beta = 180 - beta;
            }
            beta /= 90;
            beta = Mathf.Clamp01(beta);
            // beta is folded to 0–1, then squared below 0.5 so shallow entries drop faster: 30°
            // gives 0.33 → 0.11, while 60° stays 0.67.
            if (beta < 0.5f)
            {
                beta *= beta;
            }
            // The dot product must be negative, meaning the cue ball lies behind the ball relative
            // to the shot line; alpha then becomes the cosine, in −1 to 0.
            alpha = Vector3.Dot(tempV, data.TableController.AllBallsList[0].PhysicsPosition - ball.PhysicsPosition);
            if (alpha >= 0)
            {
                return;
            }
            tempf = tempV.magnitude * (data.TableController.AllBallsList[0].PhysicsPosition - ball.PhysicsPosition).magnitude;
            // Guards the division when either length is near zero.
            if (tempf < MathHelper.Instance.Eps)
            {
                return;
            }
            alpha /= tempf;
            // tempV becomes the ghost-ball point that the cue ball must reach.
            tempV = ball.PhysicsPosition - tempV.normalized * NewBallController.radius * 2;
            for (j = 0; j < data.Dv.Length; j++)
            {
                if (data.CheckOutOfWalls(tempV + data.Dv[j]))
                {
                    return;
                }
            }
            // Both legs must be clear: cue ball to ghost point, and ball to aim point.
            if (data.FindAnyBallInRect(data.TableController.AllBallsList[0].PhysicsPosition, tempV, ball.ID) ||
                data.FindAnyBallInRect2(ball.PhysicsPosition, holeCenter, ball.ID))
            {
                return;
            }

            // Example: alpha −0.9, beta 0.8 and value 5000 give tempf 3600; a squared distance of
            // 52500 gives factor 1.0, so score 3600 and power 3600.
            tempf = -alpha * beta * value;
            beta = tempf * (1.5f - (Mathf.Clamp((holeCenter - ball.PhysicsPosition).sqrMagnitude, 5000, 100000) - 5000) / 95000);
            if (data.MaxAISolve.score < beta)
            {
                // Pivot amount from the aim point's distance to the centre is sqrt/500 − 0.4,
                // clamped to 0–0.3. Distance 300 gives 0.2, the smallest value that applies a
                // pivot, and the sign follows tempBall.x.
                tempBall.y = Mathf.Clamp(Mathf.Sqrt(tempBall.y) / 500 - 0.4f, 0, 0.3f);
                if (tempBall.y >= 0.2f)
                {
                    if (tempBall.x < 0)
                    {
                        data.ChangeBallPivot(0, NewBallController.radius * tempBall.y);
                    }
                    else
                    {
                        data.ChangeBallPivot(0, -NewBallController.radius * tempBall.y);
                    }
                }
                else
                {
                    data.ChangeBallPivot(0, 0);
                }
                data.MaxAISolve.holeId = hole.id;
                data.MaxAISolve.targetBall = ball;
                data.MaxAISolve.score = beta;
                data.MaxAISolve.power = tempf;
                data.MaxAISolve.cuePivot = data.CalculateCuePivot(tempV);
            }
        }
    }
}
