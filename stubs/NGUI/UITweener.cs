// Stand-in for NGUI UITweener: a linear tween on the clock (scaled, or unscaled with ignoreTimeScale) that samples
// its subclass each Update; a Once tween disables itself at its end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public void Update ()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += duration > 0f ? mDirection * delta / duration : mDirection * 1000f;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// A finished Once tween stops silently here, while NGUI also runs its onFinished
			// delegates at this point.
			enabled = false;
		}
		else Sample(mFactor, false);
	}

	void OnDisable ()
	{
		mStarted = false;
	}

	public void Sample (float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void PlayForward () { Play(true); }

	public void PlayReverse () { Play(false); }

	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);
}
