/*
 * Scores every target-ball and pocket pair, then tries the pairs best-first to find a curved
 * cue-ball path to the ghost-ball point behind the target. Solve packs each pair's score and
 * indices into one long, sorts the list and walks it from the largest value down, running
 * TryHitBallInhole for each pair. TryHitBallInhole tests a few curve shapes through assembly and
 * CheckQuadraticCrossBalls. On the first curve that misses the rails and the other balls, it
 * writes the shot into data.MaxAISolve and sets the slope UI. Solve does nothing when a pocket is
 * already selected, AiLevel is under 4, the shot is the first one or a result of 2500 already
 * exists.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using AIAssembly;
using UnityEngine;
using Protocol; 

namespace AI
{
    public class AdvancedLogicSolver : AiLogicSolverBase
    {
        public static Quadratic quadratic_pub = new Quadratic();

        /// <summary>
        /// Loop indices are kept as fields so their values survive across the yields in Solve; k
        /// holds the decoded target index.
        /// </summary>
        private int i, j, k;

        private List<long> BallHolePair = new List<long>();
        private Vector3 tempV1, tempV2;
        
        /// <summary>
        /// Magnitudes are tried in ascending order, each multiplied by the side sign before it goes
        /// to assembly.Quadratic, so the smallest one that gives a clear curve is used.
        /// </summary>
        private int[] h = new int[] { 30, 50, 100, 200, 250, 300, 350 };

        private AIAssembly.AIAssembly assembly;
        private Quadratic quadratic = new Quadratic();

        public static Vector3 f;

        public AdvancedLogicSolver(AIBase data) : base(data) {
            assembly = new AIAssembly.AIAssembly();
        }

        public override IEnumerator Solve() {
            if (data.SelectHoleId != -1 || data.AiLevel < 4)
            {
                yield break;
            }
            if (!NewGameManager.Instance.IsFirstShot && data.MaxAISolve.score < 2500)
            {
                BallHolePair.Clear();

                for (i = 0; i < data.TargetList.Count; i++)
                {
                    for (j = 0; j < data.TableController.holes.Length; j++)
                    {
                        // The low digits hold i*10+j, so decoding assumes fewer than 10 pockets
                        // and fewer than 100 targets; every term added below is a multiple of 1000
                        // and leaves these digits intact.
                        long temp = i * 10 + j;
                        if (!data.FindAnyBallInRect2(data.TargetList[i].PhysicsPosition, data.TableController.holes[j].P24CenterPoint3, data.TargetList[i].ID))
                        {
                            assembly.v_1 = data.TableController.holes[j].P24CenterPoint3 - data.TargetList[i].PhysicsPosition;
                            assembly.v_2 = data.TableController.holes[j].P2 - data.TableController.holes[j].P4;
                            assembly.v_3 = data.TargetList[i].PhysicsPosition - data.TableController.AllBallsList[0].PhysicsPosition;
                            assembly.tempf = Vector3.Dot(assembly.v_1, assembly.v_2);
                            assembly.tempf2 = Vector3.Dot(assembly.v_1, assembly.v_3);
                            // Adds a clear-path weight in units of 10^12. The weight is 10 times
                            // sin² of the angle between the ball-to-pocket line and the pocket
                            // mouth, times cos² of the angle between that line and the cue-to-ball
                            // line, truncated to int. A line square to the mouth and straight from
                            // the cue gives 10; a product under 0.1 truncates to 0.
                            temp += 1000000000000L * (int)(10 * (1- assembly.tempf * assembly.tempf / (assembly.v_1.sqrMagnitude * assembly.v_2.sqrMagnitude))
                                * assembly.tempf2 * assembly.tempf2 / (assembly.v_1.sqrMagnitude * assembly.v_3.sqrMagnitude));
                        }
                        assembly.tempf = (data.TargetList[i].PhysicsPosition.x - data.TableController.holes[j].P24CenterPoint3.x) * (data.TargetList[i].PhysicsPosition.x - data.TableController.holes[j].P24CenterPoint3.x)
                        + (data.TargetList[i].PhysicsPosition.z - data.TableController.holes[j].P24CenterPoint3.z) * (data.TargetList[i].PhysicsPosition.z - data.TableController.holes[j].P24CenterPoint3.z);
                        // Closer pairs rank higher: 10^11 minus 1000 times the squared xz
                        // distance. Example: i=2, j=3, weight 10 and distance² 2500 give 10^13 +
                        // 10^11 − 2,500,000 + 23.
                        temp += 100000000000L - 1000L * (long)assembly.tempf;
                        BallHolePair.Add(temp);
                    }
                }
                // The sort is ascending, so the loop below starts from the best pair.
                BallHolePair.Sort();

                for (i = BallHolePair.Count - 1; i >= 0; i--)
                {
                    // The last digit is the pocket and the next two digits are the target index,
                    // so the example 23 gives j=3, k=2. The flag passed on is true when the value
                    // exceeds 10^12. That needs a nonzero clear-path weight, since the distance
                    // term plus the indices stays below 10^12.
                    j = (int)(BallHolePair[i] % 10);
                    k = (int)((BallHolePair[i] / 10) % 100);
                    yield return TryHitBallInhole(data.TargetList[k], data.TableController.holes[j], BallHolePair[i] > 1000000000000);
                }
            }
        }

        private IEnumerator TryHitBallInhole(NewBallController ball, Hole hole, bool canInHole)
        {
            // A potting candidate is skipped once a 2500 result exists, and a non-potting one once
            // any result of 2 or more exists; both are the scores this method records below.
            if (canInHole && data.MaxAISolve.score >= 2500)
            {
                yield break;
            }
            if (!canInHole && data.MaxAISolve.score >= 2)
            {
                yield break;
            }
            tempV1 = (ball.PhysicsPosition - hole.P24CenterPoint3);
            tempV2 = ball.PhysicsPosition - data.TableController.AllBallsList[0].PhysicsPosition;
            // tempV1 points pocket-to-ball and tempV2 points cue-to-ball; the cue ball must come
            // from the far side of the pocket, so a non-negative dot product rejects the pair.
            if (Vector3.Dot(tempV1, tempV2) >= 0)
            {
                yield break;
            }

            tempV2 = -tempV2;
            // tempV2 now points ball-to-cue, and its y component is reused to hold a ±1 side sign
            // taken from the xz cross product of the two vectors.
            tempV2.y = tempV1.x * tempV2.z - tempV1.z * tempV2.x > 0 ? -1 : 1;
            // Ghost-ball point: two radii from the target on the side away from the pocket, where
            // the cue ball must arrive.
            tempV1 = tempV1.normalized * NewBallController.radius * 2 + ball.PhysicsPosition;

            for (int a = 0; a < h.Length; a++)
            {
                assembly.Quadratic(quadratic,
                    data.TableController.AllBallsList[0].PhysicsPosition,
                    tempV2.y * h[a], tempV1, 30, 9.8f);
                // Rail bounds come from pocket corner points, each narrowed by a quarter radius;
                // the curve must cross neither them nor any ball other than the target.
                if (!assembly.CheckQuadraticCrossWall(quadratic,
                    data.TableController.holes[0].P4.x + NewBallController.radius / 4,
                    data.TableController.holes[2].P2.x - NewBallController.radius / 4,
                    data.TableController.holes[1].P2.y + NewBallController.radius / 4,
                    data.TableController.holes[4].P2.y - NewBallController.radius / 4) &&
                    !CheckQuadraticCrossBalls(quadratic, ball.ID))
                {
                    if (canInHole)
                    {
                        data.MaxAISolve.score = 2500;
                    }
                    else
                    {
                        data.MaxAISolve.score = 2;
                    }
                    data.SelectHoleId = hole.id;
                    data.MaxAISolve.holeId = hole.id;
                    quadratic_pub = quadratic;
                    f = -294 * assembly.v_4.normalized;
                    data.MaxAISolve.targetBall = ball;
                    // Recomputes launch values for the accepted curve; the r, theta1, theta2,
                    // v_start and w_start it leaves in assembly are read below.
                    assembly.GetVW(data.TableController.AllBallsList[0].PhysicsPosition, tempV1, tempV2.y * h[a], 30, 9.8f, NewBallController.radius);
                    // The horizontal pivot takes the side sign, while the vertical pivot is always
                    // non-negative.
                    data.ChangeBallPivot(Mathf.Abs(assembly.r * Mathf.Sin(assembly.theta2)) * tempV2.y, Mathf.Abs(assembly.r * Mathf.Cos(assembly.theta2)));
                    if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
                    {
                        (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).
                                            SetSlopFromServer(assembly.theta1);
                        if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker ||
			                DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                        {
                            (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive(true);
                        }
                    }
                    data.MaxAISolve.power = -1;
                    data.MaxAISolve.v = assembly.v_start;
                    data.MaxAISolve.w = assembly.w_start;
                    data.MaxAISolve.cuePivot = assembly.v_start;
                    yield break;
                }
            }
        }

        private bool CheckQuadraticCrossBalls(Quadratic Qua, int banId)
        {
            // Qua.t is raised by 3 for the ball checks and lowered again before both returns, so
            // the caller's value is left as it was.
            Qua.t += 3;
            for (int i = 0; i < data.TableController.NotInHoleBallsList.Count; i++)
            {
                // Skips ID 0 and the target itself; the first other ball that the curve crosses
                // ends the scan.
                if (data.TableController.NotInHoleBallsList[i].ID != 0 && data.TableController.NotInHoleBallsList[i].ID != banId &&
                assembly.SolveQuadraticCrossBall(Qua, data.TableController.NotInHoleBallsList[i].PhysicsPosition, NewBallController.d_2))
                {
                    Qua.t -= 3;
                    return true;
                }
            }
            Qua.t -= 3;
            return false;
        }
    }
}
