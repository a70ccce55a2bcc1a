using System.Collections;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// Last resort: when no solver left a shot, aim straight at the nearest target ball so the shot
	/// data are always valid. The low score makes AIBase hit at full power.
	/// </summary>
	public class WorstSolver : AiLogicSolverBase
	{
		public WorstSolver(AIBase data) : base(data)
		{
		}

		public override IEnumerator Solve()
		{
			if (data.MaxAISolve.targetBall != null && data.MaxAISolve.cuePivot != Vector3.zero)
				yield break;
			NewBallController best = null;
			for (int i = 0; i < data.TargetList.Count; i++)
			{
				NewBallController ball = data.TargetList[i];
				if (ball.ballIsOut || ball.ID == 0)
					continue;
				if (best == null || data.CalculateCuePivot(ball.PhysicsPosition).sqrMagnitude < data.CalculateCuePivot(best.PhysicsPosition).sqrMagnitude)
					best = ball;
			}
			Vector3 pivot = best != null ? data.CalculateCuePivot(best.PhysicsPosition) : Vector3.zero;
			if (pivot == Vector3.zero)
				pivot = Vector3.right;
			data.MaxAISolve.targetBall = best;
			data.MaxAISolve.cuePivot = pivot;
			data.MaxAISolve.power = 0f;
			data.MaxAISolve.score = 0f;
		}
	}
}
