/*
 * Nine-ball computer opponent built on AIBase. It registers its shot solvers and gives up the room
 * once the give-shot request count reaches four. When told the target, it narrows its target list
 * to that single ball.
 */
using System.Collections;
using System.Collections.Generic;
using AI;
using UnityEngine;
using PoolGame;

namespace AI
{
    public class NineBallsAI : AIBase
    {
        protected override void InitAiLogicSolversList()
        {
            AiLogicSolvers.Add(new SnookerMoveWhiteBallSolver(this));
            AiLogicSolvers.Add(new NormalShotSolver(this));
            AiLogicSolvers.Add(new MagicShotSolver(this));
            AiLogicSolvers.Add(new UnlockSnookerSolver(this));
            AiLogicSolvers.Add(new WorstSolver(this));
        }

        protected override IEnumerator LogicUpdate()
        {
            // At exactly four, waits WaitForSecond_20 and then leaves the room, which ends the
            // match with player index 0, the local player, as the winner.
            if ((SnookerClientServer.Instance.countReqGiveShot) == 4)
            {
                yield return WaitForSecond_20;
                SnookerClientServer.Instance.AILeaveRoom();
                yield break;
            }
            yield return base.LogicUpdate();
            yield break;

        }
		
		/// <summary>
		/// The list is cleared first, so it holds at most one ball afterwards; an ID above 9 throws
		/// instead of indexing AllBallsList.
		/// </summary>
		public override void RemoveTargets(int ballID)
        {
            TargetList.Clear();
            if (ballID <= 9)
            {
                TargetList.Add(NewGameManager.Instance.m_kTableController.AllBallsList[ballID]);
            }
            else
            {
                throw new OutOfRangeException();
            }
        }
    }
}
public class OutOfRangeException : System.Exception
{
    public OutOfRangeException() : base()
    {

    }

    public override string Message
    {
        get
        {
            return "maxvalue == 9, paramater had overflowed";
        }
    }
}
