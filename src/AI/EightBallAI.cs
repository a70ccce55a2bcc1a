/*
 * Eight-ball AI that registers its six solvers and keeps TargetList limited to the AI's own group
 * of balls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI
{
	public class EightBallAI : AIBase
	{
		public EightBallAI ()
		{
		}
		
		/// <summary>
		/// 初始化SolverList
		/// </summary>
		protected override void InitAiLogicSolversList() {
			// Later solvers in this list read the SelectHoleId and MaxAISolve.score values that
			// earlier ones write.
			AiLogicSolvers.Add(new MoveWhiteBallSolver(this));
			AiLogicSolvers.Add(new NormalShotSolver(this));
			AiLogicSolvers.Add(new MagicShotSolver(this));
            AiLogicSolvers.Add(new AdvancedLogicSolver(this));
			AiLogicSolvers.Add(new UnlockSnookerSolver(this));
			AiLogicSolvers.Add(new WorstSolver(this));
		}

        public override void SetTargets(bool littleBall)
        {
            bool l_littleBall = true;
            for (int i = 0; i < TargetList.Count; i++)
            {
                // Since l_littleBall is always true, this removes balls whose ID<8 test differs
                // from littleBall; the i-- revisits the index that the next ball shifted into.
                if ((TargetList[i].ID < 8) != (littleBall == l_littleBall))
                {
                    TargetList.Remove(TargetList[i]);
                    i--;
                }
            }
        }


        public override void RemoveTargets(int ballID)
        {
            for (int i = 0; i < TargetList.Count; i++)
            {
                if (TargetList[i].ID == ballID)
                {
                    TargetList.Remove(TargetList[i]);
                    break;
                }
            }
            // When the last target is removed, the ball at index 8 of AllBallsList becomes the
            // only target, so the list is never left empty.
            if (TargetList.Count == 0) {
                TargetList.Add(TableController.AllBallsList[8]);
            }
        }
	}
}
