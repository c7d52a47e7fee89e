// Replacement for NGUI (Tasharen), written from the game's callers.
using UnityEngine;

// Plays once from 'from' to 'to' (or back) over 'duration' after 'delay', then disables itself.
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	[SerializeField] bool mInit;
	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	// As NGUI does when the tween is added: start and end at the current value.
	protected virtual void Awake()
	{
		if (mInit) return;
		mInit = true;
		SetToCurrentValue();
	}

	protected virtual void Start() { Update(); }

	protected void OnDisable() { mStarted = false; }

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted) { delta = 0f; mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		// The factor goes to OnUpdate as a straight linear value; NGUI's UITweener first shapes it
		// with the tween's method and animationCurve.
		mFactor += duration == 0f ? 1f : amountPerDelta * delta;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			// Stops here without any callback; NGUI also calls the tween's onFinished delegates at
			// this point, and in its Loop and PingPong styles keeps running instead.
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled) { enabled = true; mStarted = false; }
		Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void SetToCurrentValue();
	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void SetToCurrentValue() { from = to = transform.localPosition; }
	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void SetToCurrentValue() { from = to = transform.localScale; }
	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void SetToCurrentValue() { from = to = transform.localEulerAngles; }
	protected override void OnUpdate(float f)
	{
		transform.localRotation = Quaternion.Euler(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f));
	}
}

// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect mRect;
	UIRect rect { get { if (mRect == null) mRect = GetComponent<UIRect>(); return mRect; } }
	protected override void SetToCurrentValue() { if (rect != null) from = to = rect.alpha; }
	protected override void OnUpdate(float f) { if (rect != null) rect.alpha = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	UIWidget mWidget;
	UIWidget widget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }
	protected override void SetToCurrentValue() { if (widget != null) from = to = widget.color; }
	protected override void OnUpdate(float f) { if (widget != null) widget.color = Color.Lerp(from, to, f); }
}
