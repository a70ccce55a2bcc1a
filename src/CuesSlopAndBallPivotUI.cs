/*
 * The large spin and elevation popup opened from GameSceneRightTopUI: the player sets the strike
 * point on a big ball and the cue's elevation (0 to 90 degrees). Each change goes through
 * GameSceneRightTopUI, which stores it in DataManager (BallPivotTrans, CueSlopeValue) and so sends
 * it to the opponent; the cue drawing follows the elevation.
 */
using UnityEngine;

public class CuesSlopAndBallPivotUI : BaseUI
{
	public UISprite BallSpr;
	public Transform pointTrans;
	public UISprite lineSpr;

	float Radius;

	public const float MaxSlope = 90f;

	public override void Show()
	{
		base.Show();
		Radius = BallSpr.width / 2f;
	}

	/// <summary>
	/// Shows a point given on a ball of the given radius at the same place on this ball.
	/// </summary>
	public void SetPivot(Vector3 position, float radius)
	{
		pointTrans.localPosition = position * Radius / radius;
	}

	public void SetSlope(Vector3 eulerAngles)
	{
		lineSpr.transform.localEulerAngles = eulerAngles;
	}

	/// <summary>
	/// The player places the strike point at (x, y) on this ball; points outside are pulled to
	/// the rim.
	/// </summary>
	public void OnPivotChange(float x, float y)
	{
		if (!DataManager.Instance.IsMyTurn)
			return;
		Vector3 position = Vector3.ClampMagnitude(new Vector3(x, y, 0f), Radius);
		pointTrans.localPosition = position;
		RightTopUI().SetPivot(position, Radius);
	}

	public void OnSlopeChange(float angle)
	{
		if (!DataManager.Instance.IsMyTurn)
			return;
		angle = Mathf.Clamp(angle, 0f, MaxSlope);
		lineSpr.transform.localEulerAngles = new Vector3(0f, 0f, angle);
		RightTopUI().SetSlope(angle);
		NewGameManager.Instance.m_kTableController.CueController.SetCueSlope();
	}

	public void OnPressCloseHandler()
	{
		NewGameManager.Instance.m_kTableController.CueController.IsShotButton = false;
		UIManager.Instance.Hide("CuesSlopAndBallPivotUI");
	}

	GameSceneRightTopUI RightTopUI()
	{
		return UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI;
	}
}
