/*
 * Ball-in-hand marker that TableController keeps on the cue ball: a hand inviting the drag, a
 * ring round the ball while it is dragged, and a forbid sign while the drop place overlaps a ball.
 */
using UnityEngine;

public class DragWhiteBallShowUI : BaseUI
{
	public GameObject Hand;
	public GameObject WhiteBall;
	public GameObject Forbid;

	public override void Show()
	{
		base.Show();
		HideHand();
		HideWhiteBallUI();
		HideforbidUI();
	}

	public void ShowHand()
	{
		NGUITools.SetActive(Hand, true);
	}

	public void HideHand()
	{
		NGUITools.SetActive(Hand, false);
	}

	public void ShowWhiteBallUI()
	{
		NGUITools.SetActive(WhiteBall, true);
	}

	public void HideWhiteBallUI()
	{
		NGUITools.SetActive(WhiteBall, false);
	}

	public void ShowforbidUI()
	{
		NGUITools.SetActive(Forbid, true);
	}

	public void HideforbidUI()
	{
		NGUITools.SetActive(Forbid, false);
	}
}
