using System.Collections;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// Gets out of a snooker: when no earlier solver found even a contact shot, plays a one-cushion
	/// kick. The target is mirrored across the line a radius inside a cushion, and both legs (cue
	/// ball to the cushion, cushion to the target) must be clear.
	/// </summary>
	public class UnlockSnookerSolver : AiLogicSolverBase
	{
		public UnlockSnookerSolver(AIBase data) : base(data)
		{
		}

		public override IEnumerator Solve()
		{
			if (data.MaxAISolve.score >= 2f || NewGameManager.Instance.IsFirstShot)
				yield break;
			Vector3 white = data.TableController.AllBallsList[0].PhysicsPosition;
			float bestLength = float.MaxValue;
			for (int i = 0; i < data.TargetList.Count; i++)
			{
				NewBallController ball = data.TargetList[i];
				if (ball.ballIsOut)
					continue;
				for (int k = 0; k < data.TableController.edges.Length; k++)
				{
					Vector2 p1 = data.TableController.edges[k].P1, p2 = data.TableController.edges[k].P2;
					Vector3 a = new Vector3(p1.x, 0f, p1.y), along = new Vector3(p2.x - p1.x, 0f, p2.y - p1.y);
					// The table lies on the right of P1->P2; the centre bounces a radius inside.
					Vector3 n = new Vector3(along.z, 0f, -along.x).normalized;
					a += n * NewBallController.radius;
					Vector3 target = ball.PhysicsPosition;
					target.y = 0f;
					Vector3 mirror = target - 2f * Vector3.Dot(target - a, n) * n;
					float hw = Vector3.Dot(white - a, n), hm = Vector3.Dot(mirror - a, n);
					if (hw <= 0f || hm >= 0f)
						continue;
					Vector3 bank = white + (mirror - white) * (hw / (hw - hm));
					float s = Vector3.Dot(bank - a, along) / along.sqrMagnitude;
					if (s < 0.05f || s > 0.95f)
						continue;
					float length = (bank - white).magnitude + (target - bank).magnitude;
					if (length < bestLength && !data.FindAnyBallInRect(white, bank, ball.ID) && !data.FindAnyBallInRect(bank, target, ball.ID))
					{
						bestLength = length;
						data.MaxAISolve.targetBall = ball;
						data.MaxAISolve.cuePivot = data.CalculateCuePivot(mirror);
						data.MaxAISolve.power = length * 10f;
						data.MaxAISolve.score = 1f;
					}
				}
				yield return data.WaitForEndOfFrame;
			}
		}
	}
}
