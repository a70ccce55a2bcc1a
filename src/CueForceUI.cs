/*
 * Power slider for the cue shot. On the player's turn, a touch that starts inside the rectangle
 * computed by SetUIShowPos is tracked, and dragging changes the bar fill, which a three-part curve
 * turns into DataManager.Instance.CueForceValue. Releasing the touch shoots unless a separate shot
 * button is required. On the opponent's turn, SetCueForceFromServer starts an interpolation that
 * Update draws by inverting the curve with RateFromForce.
 */
using UnityEngine;

public class CueForceUI : BaseUI
{
	public TweenPosition CueForceTweenPos;
	public BoxCollider Collider;
	public UISprite BarBG;

    private float defaultBarH;
    private float defaultBarY;
	public UISprite BarSpr;
	/// <summary>
	/// Bar length runs from MinLength to MaxLength + MinLength, that is 50 to 405, and the fill is
	/// length / MaxLength.
	/// </summary>
	public const int MinLength = 50;
	public const int MaxLength = 355;
	private Vector2 leftBottom;
	private Vector2 RightTop;
	private float TouchDownY;
	private float TouchDownX;
	private float TouchDownHeght;
	private bool OnPress = false;
	private float temp;
	private Vector3 position;

	private bool IsSyncing = false;
	private float SyncForceValue;
	private float lastTime;
	private Vector3 checkCuePosition = Vector3.zero;

	private float TempFloat;

	public GameObject PauseObj;

	public GameObject ShotObj;

	private bool inPauseRect = false;
	//是否需要按shot_key
    private bool needPressShotButton = false;

    public GameObject Tutorial3Obj;

    //力度区间
    const float x1 = 0.4286f;
    const float x2 = 0.7143f;
    const float y1 = 0.2f;
    const float y2 = 0.5f;

    /// <summary>
    /// Static, so it is shared by every instance. It holds the slider rate from the latest drag.
    /// </summary>
    public static float rate;

	void Start()
	{
        SetUIShowPos();
        HidePauseUI();
        if (NGUITools.GetActive(ShotObj))
        {
            NGUITools.SetActive(ShotObj, false);
        }
        needPressShotButton = false;

        // The bar's height and y position are captured once, so later code can shift the bar down
        // by (1 - fill) * height as it empties.
        defaultBarH = BarSpr.height;
        defaultBarY = BarSpr.transform.localPosition.y;
    }
    public override void Show()
    {
		HideOut();
        base.Show();

        NGUITools.SetActive(Tutorial3Obj, false);
    }

	void Update () 
	{
        if (NewGameManager.Instance.GamePause)
            return;

        if (DataManager.Instance.CueForceValue > 0.0002f)
        {
            NewGameManager.Instance.IsDragWhiteBall = true;
        }

        if (!DataManager.Instance.IsMyTurn && IsSyncing == true)
		{
            // Fraction of SyncTime elapsed since the server value arrived. Each frame lerps from
            // the already-updated force, so the approach is not linear in time, and syncing ends
            // once the fraction reaches 1.
            temp = (Time.time - lastTime) / DataManager.Instance.SyncTime;

            DataManager.Instance.SetForceValueFromServer(Mathf.Lerp(DataManager.Instance.CueForceValue,SyncForceValue,temp));
			// Inverts the drag mapping: fill = (405 - rate * 355) / 355. A force of 0.5 gives a
			// rate of 0.7143 and a fill of about 0.4265.
			BarSpr.fillAmount = (MaxLength + MinLength - ((RateFromForce(DataManager.Instance.CueForceValue) * MaxLength)))/ MaxLength;
            BarSpr.transform.localPosition = new Vector3(BarSpr.transform.localPosition.x, defaultBarY - (1-BarSpr.fillAmount) * defaultBarH,
                                                        BarSpr.transform.localPosition.z);
            if (temp >= 1.0f)
                IsSyncing = false;
            return;
        }

		// No touch handling on the opponent's turn, after the shot, or once the game is over.
		if(DataManager.Instance.IsMyTurn == false || NewGameManager.Instance.Shoted == true || NewGameManager.Instance.GameOver == true)
		{
			return;
		}

		if(Input.touchCount>0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				position = UIManager.Instance.GetLogicPositionFromScreenPosition(Input.GetTouch(0).position);
				
				if(position.x <= RightTop.x && position.x >= leftBottom.x && position.y <= RightTop.y && position.y >= leftBottom.y)
				{
					NewGameManager.Instance.IsDragWhiteBall = true;
					// The wide layout keeps the slider vertical, so it tracks touch y. The rotated
					// layout tracks touch x.
					if(CheckWidth())
					{
						TouchDownY = position.y;
					}
					else
					{
						TouchDownX = position.x;
					}
					// Storing the current bar length makes a new drag continue from where the bar
					// is rather than jump.
					TouchDownHeght=(this.BarSpr.fillAmount * MaxLength);
					OnPress = true;
					NewGameManager.Instance.CanControlCue = false;
				}
			}
		}

		//松开Touch，发射
		if(OnPress == true && Input.touchCount > 0)
		{
			// On release the tutorial may advance and cue control returns. The shot fires here
			// only when no separate shot button is required.
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if (TutorialLogicHelper.Instance.ChangeToNextState())
				{
					UIManager.Instance.SetActive(Tutorial3Obj, false);
				}

				NewGameManager.Instance.IsDragWhiteBall = false;
				NewGameManager.Instance.CanControlCue = true;
				
				
				if (!needPressShotButton)
				{
					ShotHandler();
				}
				OnPress = false;
			}
			
		}
		
		// The release block clears OnPress first, so this block is skipped on the frame the touch
		// ends.
		if(OnPress == true && Input.touchCount > 0)
		{
			position = UIManager.Instance.GetLogicPositionFromScreenPosition(Input.GetTouch(0).position);

			if (NGUITools.GetActive(ShotObj))
			{
				NGUITools.SetActive(ShotObj, false);
			}
			//计算当前游标的值
			if(CheckWidth())
			{
				// Length = start length + drag distance, clamped to 50 to 405. For example, a
				// start of 200 and a drag of +100 give 300, a fill of 0.845, a rate of 0.296 and a
				// force of about 0.095. A longer bar means less force.
				temp = position.y - TouchDownY + TouchDownHeght;
			}
			else
			{
				temp = position.x - TouchDownX + TouchDownHeght;
			}
			if(temp > MaxLength + MinLength)
			{
				temp = MaxLength + MinLength;
			}
			if(temp < MinLength)
			{
				temp = MinLength;
			}
			BarSpr.fillAmount = temp / MaxLength;
			BarSpr.transform.localPosition = new Vector3(BarSpr.transform.localPosition.x, defaultBarY - (1-BarSpr.fillAmount) * defaultBarH,
				BarSpr.transform.localPosition.z);

            rate = 1 - (temp - 50) / 355;

            if (rate <= x1)
            {
                DataManager.Instance.CueForceValue = rate * rate * y1 / x1 / x1;
            }
            if(rate > x1 && rate <= x2)
            {
                DataManager.Instance.CueForceValue = (rate - x1) * (y2 - y1) / (x2 - x1) + y1;
            }
            if (rate > x2)
            {
                DataManager.Instance.CueForceValue = (rate - x2) * (rate - x2) * (1 - y2) / (1- x2) / (1 - x2) + y2;
            }
		}
	}
	/// <summary>
	/// Inverse of the force curve in Update, with one branch for each of the three parts.
	/// </summary>
	private float RateFromForce(float force)
	{
		if (force <= y1) return x1 * Mathf.Sqrt(force / y1);
		if (force <= y2) return (force - y1) * (x2 - x1) / (y2 - y1) + x1;
		return x2 + (1 - x2) * Mathf.Sqrt((force - y2) / (1 - y2));
	}
	/// <summary>
	/// Resets to a full bar at the fixed y of -205.
	/// </summary>
	public void Reuse()
	{
		BarSpr.fillAmount = 1;
		BarSpr.transform.localPosition = new Vector3(BarSpr.transform.localPosition.x, -205,BarSpr.transform.localPosition.z);
	}
	/// <summary>
	/// Update uses the stored value only while it is not this player's turn.
	/// </summary>
	public void SetCueForceFromServer(float value)
	{
		IsSyncing = true;
		SyncForceValue = value;
		lastTime = Time.time;
	}
	
	public void SetUIShowPos()
	{
		// The tween runs from the shown position to an off-screen one. HideOut plays it forward
		// and ShowIn plays it in reverse.
		if(CheckWidth())
		{
			// The touch rectangle is taken after the slider is moved, so it uses the new
			// position, in the same units as GetLogicPositionFromScreenPosition.
			base.transform.localPosition = new Vector3(38, base.transform.localPosition.y, -50);
			leftBottom = new Vector2(base.transform.localPosition.x - Collider.size.x / 2, base.transform.localPosition.y - Collider.size.y / 2);
			RightTop = new Vector2(base.transform.localPosition.x + Collider.size.x / 2, base.transform.localPosition.y + Collider.size.y / 2);

			PauseObj.transform.localPosition = new Vector3(Collider.size.x / 2 + 50, 0, 0);

			CueForceTweenPos.from = base.transform.localPosition;
			CueForceTweenPos.to = new Vector3(-100, base.transform.localPosition.y, base.transform.localPosition.z);
			OnPress = false;
		}
		else
		{
			PauseObj.transform.localPosition = new Vector3(-Collider.size.x / 2, 0, 0);
			base.transform.localPosition = new Vector3(300, 34, -50);
            // The rotated layout mirrors the background and turns the slider -90 degrees. Because
            // of that turn, the touch rectangle below swaps the collider's x and y sizes.
            BarBG.transform.localScale = new Vector3(-1, 1, 1);
			base.transform.localEulerAngles = new Vector3(0, 0, -90);
			CueForceTweenPos.from = base.transform.localPosition;
			CueForceTweenPos.to = new Vector3(base.transform.localPosition.x, -100, base.transform.localPosition.z);
			leftBottom = new Vector2(base.transform.localPosition.x - Collider.size.y / 2, base.transform.localPosition.y - Collider.size.x / 2);
			RightTop = new Vector2(base.transform.localPosition.x + Collider.size.y / 2, base.transform.localPosition.y + Collider.size.x / 2);
			OnPress = false;
		}
        
	}
	
	

	//检测是否为暂停按钮按下
	public bool CheckInPauseRect(Vector3 v3)
	{
		// True when the point lies more than 10 units past the slider's far edge along its own
		// axis: x in the wide layout, y in the rotated one.
		if(CheckWidth())
		{
			if(v3.x > RightTop.x + 10)
			{
				return true;
			}
		}
		else
		{
			if(v3.y > RightTop.y + 10)
			{
				return true;
			}
		}
		return false;
	}


	
	private void HidePauseUI()
	{
		if (NGUITools.GetActive(PauseObj))
		{
			NGUITools.SetActive(PauseObj, false);
		}
	}
	


    public void OnPressPauseHandler()
	{
		// The shot button takes the pause button's place, and the pause button is hidden.
		ShotObj.transform.localPosition = PauseObj.transform.localPosition;
		if (NGUITools.GetActive(PauseObj))
		{
			NGUITools.SetActive(PauseObj, false);
		}
		//移动至暂停
		if (!NGUITools.GetActive(ShotObj))
		{ 
			NGUITools.SetActive(ShotObj, true);
		}
	}

	public void ShotHandler()
	{
		HidePauseUI();
		//击球
		if (NGUITools.GetActive(ShotObj))
		{
			NGUITools.SetActive(ShotObj, false);
		}
        // A shot is made only while cue control is allowed, no shot has been taken and it is this
        // player's turn.
        if (NewGameManager.Instance.CanControlCue && NewGameManager.Instance.Shoted == false	&& DataManager.Instance.IsMyTurn)
			NewGameManager.Instance.m_kTableController.CueController.Shot();
	}

    public bool CheckWidth()
    {
		// The wide layout is chosen only when logicWidth exceeds defaultWidth by more than 1.
		return UIManager.Instance.logicWidth > UIManager.defaultWidth + 1;
    }

	public void ChangeShotButtonState(bool state)
	{
		if (state)
		{
			UIManager.Instance.CreateUI("ShotButtonUI", UIManager.Instance.LeftTop, true);
			if (!CheckWidth())
			{
				(UIManager.Instance.GetUI("ShotButtonUI") as ShotButtonUI).transform.localPosition = new Vector3(159, -132, 0);
			}
			// While this flag is set, lifting the finger no longer fires the shot.
			needPressShotButton = true;
		}
		else
		{
			UIManager.Instance.Hide("ShotButtonUI");
			needPressShotButton = false;
		}
	}

	public void ShowIn()
	{
		CueForceTweenPos.PlayReverse();
	}

	public void HideOut()
	{
		CueForceTweenPos.PlayForward();
	}

	public void SetUIShow()
	{
        // On the player's own turn, or in tutorial mode, the bar is reset to full and slides in.
        // Otherwise it slides out.
        if (DataManager.Instance.IsMyTurn 
            || DataManager.Instance.GameType == GameType.TutorialMode)
		{
			Reuse();
			ShowIn();
		}
		else
		{
			HideOut();
		}
	}
}
