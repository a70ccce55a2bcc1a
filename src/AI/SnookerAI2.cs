/*
 * Snooker AI that registers its solver list, may leave the room after repeated give-shot requests,
 * and builds TargetList from the requested ball number.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Protocol;

namespace AI
{
	public class SnookerAI2 : AIBase
	{
		public SnookerAI2 ()
		{
		}

        /// <summary>
        /// 初始化SolverList
        /// </summary>
        protected override void InitAiLogicSolversList()
        {
            // Compared with EightBallAI, this list uses SnookerMoveWhiteBallSolver and leaves out
            // AdvancedLogicSolver.
            AiLogicSolvers.Add(new SnookerMoveWhiteBallSolver(this));
            AiLogicSolvers.Add(new NormalShotSolver(this));
            AiLogicSolvers.Add(new MagicShotSolver(this));
            AiLogicSolvers.Add(new UnlockSnookerSolver(this));
            AiLogicSolvers.Add(new WorstSolver(this));
        }

        protected override IEnumerator LogicUpdate()
        {
            // Once countReqGiveShot reaches 4, the AI waits and leaves the room instead of running
            // the base update.
            if (SnookerClientServer.Instance.countReqGiveShot == 4)
            {
                yield return WaitForSecond_20; 
                SnookerClientServer.Instance.AILeaveRoom();
                yield break;
            }
            yield return base.LogicUpdate();
        }

        public override void SetTargets(int targetBall, int redCount)
        {
            // Leaves TargetList unchanged when the table or its ball list is missing.
            if (TableController == null || TableController.AllBallsList == null)
            {
                return;
            }
            TargetList.Clear();
            // 1 targets indices 1–15 still on the table, and 0 targets indices 16–21 without
            // checking ballIsOut. Any other value maps to index targetBall + 14, so 2 gives 16.
            if (targetBall == 1)
            {
                for (int i = 1; i < 16; i++)
                {
                    if (!TableController.AllBallsList[i].ballIsOut)
                    {
                        TargetList.Add(TableController.AllBallsList[i]);
                    }
                }
            }
            else if (targetBall == 0)
            {
                for (int i = 16; i < 22; i++)
                {
                    TargetList.Add(TableController.AllBallsList[i]);
                }
            }
            else
            {
                TargetList.Add(TableController.AllBallsList[targetBall + 14]);
            }
        }

        /// <summary>
        /// Removes only the first entry with this ID and, unlike EightBallAI, adds nothing when the
        /// list empties.
        /// </summary>
        public void RemoveTargets(int ballID)
        {
            for (int i = 0; i < TargetList.Count; i++)
            {
                if (TargetList[i].ID == ballID)
                {
                    TargetList.Remove(TargetList[i]);
                    break;
                }
            }
        }
	}
}
