// Replacement for the GoKit tween plug-in: tweens of a transform's rotation and scale, chains that
// run them in turn, and the Go registry that steps them each frame from a behaviour of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AbstractGoTween
{
	private Action<AbstractGoTween> mOnComplete;

	public bool autoRemoveOnComplete { get; set; } = true;

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		mOnComplete = onComplete;
	}

	public void play()
	{
		Go.addTween(this);
	}

	internal void complete()
	{
		mOnComplete?.Invoke(this);
	}

	// Steps the tween; true once it is done.
	internal abstract bool update(float deltaTime);
	internal abstract bool hasTarget(ICollection<object> targets);
}

// Goes from the value at its first step to its end, or by its end where relative, over duration.
public class GoTween : AbstractGoTween
{
	private readonly object mTarget;
	private readonly float mDuration;
	private readonly Func<Vector3> mGet;
	private readonly Action<Vector3> mSet;
	private readonly bool mIsRelative;
	private Vector3 mStart;
	private Vector3 mEnd;
	private float mElapsed = -1f;

	internal GoTween(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool isRelative)
	{
		mTarget = target;
		mDuration = duration;
		mGet = get;
		mSet = set;
		mEnd = end;
		mIsRelative = isRelative;
	}

	internal override bool update(float deltaTime)
	{
		if(mElapsed < 0f)
		{
			mStart = mGet();
			mEnd = mIsRelative ? mStart + mEnd : mEnd;
			mElapsed = 0f;
		}
		mElapsed += deltaTime;
		float t = mDuration > 0f ? mElapsed / mDuration : 1f;
		mSet(Vector3.Lerp(mStart, mEnd, t));
		return t >= 1f;
	}

	internal override bool hasTarget(ICollection<object> targets) => targets.Contains(mTarget);
}

public class GoTweenChain : AbstractGoTween
{
	private readonly List<AbstractGoTween> mTweens = new List<AbstractGoTween>();
	private int mCurrent;

	public GoTweenChain append(AbstractGoTween tween)
	{
		mTweens.Add(tween);
		return this;
	}

	internal override bool update(float deltaTime)
	{
		while(mCurrent < mTweens.Count)
		{
			if(!mTweens[mCurrent].update(deltaTime))
				return false;
			mCurrent++;
			deltaTime = 0f;
		}
		return true;
	}

	internal override bool hasTarget(ICollection<object> targets) => mTweens.Any(t => t.hasTarget(targets));
}

public class Go : MonoBehaviour
{
	private static readonly List<AbstractGoTween> sTweens = new List<AbstractGoTween>();
	private static Go sInstance;

	internal static void addTween(AbstractGoTween tween)
	{
		if(sInstance == null)
		{
			GameObject runner = new GameObject("GoKit");
			DontDestroyOnLoad(runner);
			sInstance = runner.AddComponent<Go>();
		}
		if(!sTweens.Contains(tween))
			sTweens.Add(tween);
	}

	/// <summary>
	/// The playing tweens and chains that act on target. With traverseCollections, a target that is
	/// a collection (a Transform holds its children) counts with all that it holds.
	/// </summary>
	public static List<AbstractGoTween> tweensWithTarget(object target, bool traverseCollections = false)
	{
		List<object> targets = new List<object> { target };
		for(int i = 0; traverseCollections && i < targets.Count; i++)
		{
			if(targets[i] is IEnumerable collection)
				targets.AddRange(collection.Cast<object>());
		}
		return sTweens.Where(t => t.hasTarget(targets)).ToList();
	}

	public static void killAllTweensWithTarget(object target)
	{
		sTweens.RemoveAll(t => t.hasTarget(new[] { target }));
	}

	void Update()
	{
		foreach(AbstractGoTween tween in sTweens.ToList())
		{
			if(sTweens.Contains(tween) && tween.update(Time.deltaTime))
			{
				if(tween.autoRemoveOnComplete)
					sTweens.Remove(tween);
				tween.complete();
			}
		}
	}
}

public static class GoKitTweenExtensions
{
	public static GoTween localRotationTo(this Transform self, float duration, Vector3 endValue)
	{
		return new GoTween(self, duration, () => self.localRotation.eulerAngles, v => self.localRotation = Quaternion.Euler(v), endValue, false);
	}

	public static GoTween scaleTo(this Transform self, float duration, float endValue, bool isRelative = false)
	{
		return self.scaleTo(duration, new Vector3(endValue, endValue, endValue), isRelative);
	}

	public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return new GoTween(self, duration, () => self.localScale, v => self.localScale = v, endValue, isRelative);
	}
}

