// Stand-in for NGUI: UITweener and its tweens; a played tween ends on the next frame (after its delay).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public AnimationCurve animationCurve;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mForward = true;
	bool mPlaying;
	float mStartTime;

	/// Applies the tweened value: 0 is `from`, 1 is `to`.
	protected abstract void Sample(float factor);

	public void Play(bool forward)
	{
		mForward = forward;
		mPlaying = true;
		mStartTime = Time.time;
		enabled = true;
	}

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// Goes back to the start of the current direction.
	public void ResetToBeginning()
	{
		mStartTime = Time.time;
		Sample(mForward ? 0f : 1f);
	}

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		EventDelegate.Add(onFinished, del);
	}

	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	void Update()
	{
		if (!mPlaying || Time.time <= mStartTime + delay) return;
		mPlaying = false;
		Sample(mForward ? 1f : 0f);
		EventDelegate.Execute(onFinished);
		if (!mPlaying) enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

	public void SetEndToCurrentValue() { to = transform.localPosition; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

/// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from;
	public float to = 1f;
	float mValue = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mValue; }
		set { mValue = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}

namespace UnityEngine
{
	/// The engine's easing curve, as a tween carries it; tweens here end at once, so it is never evaluated.
	public class AnimationCurve { }
}
