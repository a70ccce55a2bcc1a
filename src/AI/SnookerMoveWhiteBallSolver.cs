using System.Collections;
using Protocol;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// Ball in hand for snooker (inside the D only) and 9-ball (anywhere): puts the cue ball on the
	/// line from a pocket through a target, behind the target, where the line to the target is clear.
	/// </summary>
	public class SnookerMoveWhiteBallSolver : AiLogicSolverBase
	{
		public SnookerMoveWhiteBallSolver(AIBase data) : base(data)
		{
		}

		bool Snooker
		{
			get { return DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker; }
		}

		// Centre of the D in physics coordinates; the D is the half circle on its low-x side.
		Vector3 DCentre
		{
			get { return new Vector3(data.TableController.limitedPos.y_CenterPos.localPosition.x, 0f, -data.TableController.center.localPosition.y); }
		}

		bool CanPlace(Vector3 p)
		{
			if (data.CheckWhiteBallOutOutWalls(p) || !data.CheckPlaceCanPutABall(p))
				return false;
			if (!Snooker)
				return true;
			Vector3 d = p - DCentre;
			return d.x <= 0f && d.sqrMagnitude <= data.TableController.SnookerBreakRectRadius * data.TableController.SnookerBreakRectRadius;
		}

		public override IEnumerator Solve()
		{
			if (NewGameManager.Instance.IsObeyRules || (Snooker && !NewGameManager.Instance.canDragWhiteBallInSnooker))
				yield break;
			yield return data.WaitForSecond_10;
			for (int i = 0; i < data.TargetList.Count; i++)
			{
				NewBallController ball = data.TargetList[i];
				if (ball.ballIsOut)
					continue;
				for (int h = 0; h < data.TableController.holes.Length; h++)
				{
					Hole hole = data.TableController.holes[h];
					Vector3 mouth = hole.P24CenterPoint3;
					mouth.y = ball.PhysicsPosition.y;
					if (data.FindAnyBallInRect2(ball.PhysicsPosition, mouth, ball.ID))
						continue;
					Vector3 back = (ball.PhysicsPosition - mouth).normalized;
					Vector3 ghost = ball.PhysicsPosition + back * NewBallController.radius * 2f;
					for (float dist = NewBallController.radius * 2f + 5f; dist < 1000f; dist += NewBallController.radius)
					{
						Vector3 p = ball.PhysicsPosition + back * dist;
						if (CanPlace(p) && !data.FindAnyBallInRect(p, ghost, ball.ID))
						{
							if (data.TableController.selectBags.Length == 6)
								data.TableController.selectBags[hole.id].SelectIt();
							PlayerIORoomSessionManager.Instance.SendMsg(new ReqSelectHole(hole.id));
							data.SelectHoleId = hole.id;
							yield return Move(p);
							yield break;
						}
					}
				}
				yield return data.WaitForEndOfFrame;
			}
			// No line found: any free spot, searched as the table does (the D for snooker).
			Vector3 centre = Snooker ? DCentre : data.TableController.AllBallsList[0].PhysicsPosition;
			for (int a = 0; a < 360; a += 5)
			{
				for (float r = 0f; r <= data.TableController.SnookerBreakRectRadius; r += 5f)
				{
					Vector3 p = centre + MathHelper.Instance.RotateV3WithY(new Vector3(0f, 0f, r), a * Mathf.PI / 180f);
					if (CanPlace(p))
					{
						yield return Move(p);
						yield break;
					}
				}
			}
		}

		// Slides the cue ball to p in a few synced steps, as a player's drag would.
		IEnumerator Move(Vector3 p)
		{
			Vector3 from = data.TableController.AllBallsList[0].PhysicsPosition;
			for (int i = 1; i <= 10; i++)
			{
				PlayerIORoomSessionManager.Instance.SendMsg(new SyncWhiteBallPosition(Vector3.Lerp(from, p, i / 10f), true));
				yield return data.WaitForSyncTime;
			}
			data.FackPerformanceTimes = 0;
		}
	}
}
