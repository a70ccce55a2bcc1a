/*
 * Shows where the cue hits the ball and the cue's slope. It draws them in two indicators, each
 * built from a point, a ball sprite and a line with its own radius. Pivot positions arrive in the
 * radius of another widget and are rescaled to each indicator's radius, then stored in
 * DataManager. PointMask covers the controls whenever it is not the player's turn. The point
 * button opens CuesSlopAndBallPivotUI seeded with the current pivot and slope, and the server
 * variants also update that popup while it is open.
 */
using UnityEngine;

public class GameSceneRightTopUI : BaseUI
{
    public Transform pointTrans;
    public GameObject PointMask;
    public UISprite BallSpr;
    public UISprite lineSpr;
	public float Radius;
    public GameObject CueNode;
    public GameObject PointNode;
    public Transform pointTrans2;
    public UISprite BallSpr2;
    public UISprite lineSpr2;
	public float Radius2;
    #region UnityEngine
    void Start()
    {

    }

    public override void Show()
    {
        PointNode.gameObject.SetActive(false);
        if (DataManager.Instance.LoginState == LoginType.Offline)
        {
            NGUITools.SetActive(CueNode, false);

        }
        else
        {
            NGUITools.SetActive(CueNode, true);
        }
        base.Show();
        HidePointMask();
		// Radius is half the ball sprite width; for example, a width of 80 gives 40. It is
		// published as BallPivotRadius so other code can scale pivots to it.
		Radius = BallSpr.width / 2f;
        Radius2 = BallSpr2.width / 2f;

        DataManager.Instance.BallPivotRadius = Radius;
    }

    public void Update()
    {
        // The condition is true only when the mask's state is wrong. For example, it is the
        // player's turn while the mask is active, so the mask is flipped to the opposite of
        // IsMyTurn.
        if (DataManager.Instance.IsMyTurn == NGUITools.GetActive(PointMask))
        {
            NGUITools.SetActive(PointMask, !DataManager.Instance.IsMyTurn);
        }
    }
    public void ShowPointMask()
    {
        NGUITools.SetActive(PointMask, true);
    }

    public void HidePointMask()
    {
        NGUITools.SetActive(PointMask, false);
    }
    #endregion

    #region handler
    public void OnPressPointButtonHandler()
    {
        AnalyticsManager.Instance.CustomEvent("ingame", "angle", "all", 1);
        Eventmanager.Instance.AddState(EventState.ANGLE_SLOP);

        if(Eventmanager.Instance.OnState(EventState.FIRST_IN)){
            AnalyticsManager.Instance.CustomEvent("ingame", "angle", "firstin", 1);
        }
        // Set before opening the popup.
        NewGameManager.Instance.m_kTableController.CueController.IsShotButton = true;
        UIManager.Instance.CreateUI("CuesSlopAndBallPivotUI", UIManager.Instance.RightTop, true);
        (UIManager.Instance.GetUI("CuesSlopAndBallPivotUI") as CuesSlopAndBallPivotUI).SetPivot(pointTrans.localPosition, Radius);
        (UIManager.Instance.GetUI("CuesSlopAndBallPivotUI") as CuesSlopAndBallPivotUI).SetSlope(lineSpr.transform.localEulerAngles);
    }

    /// <summary>
    /// Takes a position measured against the caller's radius and rescales it into both indicators.
    /// Only the first indicator's position is stored.
    /// </summary>
    public void SetPivot(Vector3 position, float radius)
    {
		pointTrans.localPosition = GetPivotByPositionAndRadius(position, radius);
        pointTrans2.localPosition = GetPivotByPositionAndRadius2(position, radius);

        DataManager.Instance.BallPivotTrans = pointTrans.localPosition;
    }

    public void SetSlope(float angle)
    {
        lineSpr.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        lineSpr2.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        // Written directly here, whereas the server path goes through SetSlopeValueFromServer.
        DataManager.Instance.CueSlopeValue = angle;
    }
	
    #endregion

	private Vector3 GetPivotByPositionAndRadius(Vector3 position, float radius)
	{
		// Scales by Radius/radius. For example, (20,10,0) given with radius 50 and Radius 40
		// becomes (16,8,0). A radius of zero gives infinite or NaN coordinates.
		return position * Radius / radius;
	}

	private Vector3 GetPivotByPositionAndRadius2(Vector3 position, float radius)
	{
        return position * Radius2 / radius;
	}

	/// <summary>
	/// Puts both hit points back at the ball centre and stores that through the server setter.
	/// </summary>
	public void ResetPivot()
    {
        pointTrans.localPosition = Vector3.zero;
        pointTrans2.localPosition = Vector3.zero;
        DataManager.Instance.SetBallPivotTransFromServer(pointTrans.localPosition);
    }

    public void RestSlop()
    {
        lineSpr.transform.localEulerAngles = Vector3.zero;
        lineSpr2.transform.localEulerAngles = Vector3.zero;
        DataManager.Instance.SetSlopeValueFromServer(pointTrans.localEulerAngles.z);
        // Makes the cue controller apply the slope again after the stored value changes.
        NewGameManager.Instance.m_kTableController.CueController.SetCueSlope();
    }

    public void SetPivotFromServer(Vector3 position, float radius)
    {
		pointTrans.localPosition = GetPivotByPositionAndRadius(position, radius);
        pointTrans2.localPosition = GetPivotByPositionAndRadius2(position, radius);

		// The popup is updated only if it is currently open.
		if (UIManager.Instance.ContainsUI("CuesSlopAndBallPivotUI"))
        {
			(UIManager.Instance.GetUI("CuesSlopAndBallPivotUI") as CuesSlopAndBallPivotUI).SetPivot(pointTrans.localPosition, Radius);
        }
        DataManager.Instance.SetBallPivotTransFromServer(pointTrans.localPosition);
    }

    public void SetSlopFromServer(float angle)
    {
        lineSpr.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        lineSpr2.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        if (UIManager.Instance.ContainsUI("CuesSlopAndBallPivotUI"))
        {
            (UIManager.Instance.GetUI("CuesSlopAndBallPivotUI") as CuesSlopAndBallPivotUI).SetSlope(lineSpr.transform.localEulerAngles);
        }
        // The line sprites are rotated before the value is stored.
        DataManager.Instance.SetSlopeValueFromServer(angle);
    }

    public void OnPressOpenCuesUIHandler()
    {
        AnalyticsManager.Instance.CustomEvent("ingame", "changecue", "all", 1);

        if(Eventmanager.Instance.OnState(EventState.FIRST_IN)){
            AnalyticsManager.Instance.CustomEvent("ingame", "changecue", "firstin", 1);
        }
		// Set before the cue list opens; GameSceneToCuesUI.OnpressClose clears it again.
		NewGameManager.Instance.m_kTableController.CueController.IsShotButton = true;
        UIManager.Instance.CreateUI("GameSceneToCuesUI");
    }
}
