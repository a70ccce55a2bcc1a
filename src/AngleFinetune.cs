/*
 * Fine-aim wheel beside the table: dragging it turns the cue by a small angle through
 * NewCueController.SetCueAngle and scrolls the wheel's texture. While it is held, touches do not
 * aim the cue directly. It slides in and out like the power bar.
 */
using UnityEngine;

public class AngleFinetune : BaseUI
{
	public UITexture icon;
	public TweenPosition ShowInTween;

	/// <summary>
	/// Degrees the cue turns per logical unit dragged along the wheel.
	/// </summary>
	const float DegreesPerUnit = 0.02f;
	/// <summary>
	/// Texture scroll per logical unit, so the wheel seems to roll under the finger.
	/// </summary>
	const float ScrollPerUnit = 0.0035f;

	public void ShowIn()
	{
		ShowInTween.PlayReverse();
	}

	public void HideOut()
	{
		ShowInTween.PlayForward();
	}

	public void OnPress(bool isPressed)
	{
		NewGameManager.Instance.m_kTableController.CueController.IsShotButton = isPressed;
	}

	/// <summary>
	/// Only the player on turn, before the shot, turns the cue.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (!DataManager.Instance.IsMyTurn || NewGameManager.Instance.Shoted || !NewGameManager.Instance.CanControlCue)
			return;
		NewGameManager.Instance.m_kTableController.CueController.SetCueAngle(delta.y * DegreesPerUnit);
		icon.uvRect = new Rect(icon.uvRect.x + delta.y * ScrollPerUnit, 0, 1, 1);
	}
}
