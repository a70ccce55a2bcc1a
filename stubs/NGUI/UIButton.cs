// Stand-in for NGUI: buttons, toggles, inputs and progress bars, keeping their state and value; an input calls its onChange delegates when its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	protected State mState = State.Normal;

	public virtual void SetState(State state, bool instant) { mState = state; }
}

// a button is drawn by a sprite on its own object
[UnityEngine.RequireComponent(typeof(UISprite))]
public class UIButton : UIButtonColor
{
	string mNormalSprite;

	public bool isEnabled
	{
		get { return enabled && mState != State.Disabled; }
		set { SetState(value ? State.Normal : State.Disabled, true); }
	}

	/// Sprite shown in the normal state, on the button's own UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (mState == State.Normal) ShowNormal(); }
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal) ShowNormal();
	}

	void ShowNormal()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && mNormalSprite != null) sprite.spriteName = mNormalSprite;
	}
}

public class UIButtonScale : MonoBehaviour { }

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIInput : MonoBehaviour
{
	// the editor links these to the screen's handlers (Resources/PrefabValues)
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
