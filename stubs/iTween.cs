// Replacement for the iTween plug-in: MoveBy moves an object by x/y/z over "time" seconds (1 by
// default), then sends "oncomplete" to "oncompletetarget" (the moved object where absent).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 mStart;
	private Vector3 mAmount;
	private float mTime;
	private float mElapsed;
	private string mOnComplete;
	private GameObject mOnCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mAmount = new Vector3(Get(args, "x", 0f), Get(args, "y", 0f), Get(args, "z", 0f));
		tween.mTime = Get(args, "time", 1f);
		tween.mOnComplete = args["oncomplete"] as string;
		tween.mOnCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
	}

	private static float Get(Hashtable args, string name, float fallback) => args.ContainsKey(name) ? Convert.ToSingle(args[name]) : fallback;

	void Start()
	{
		mStart = transform.position;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		// The move is linear here, while the iTween plug-in eases by default with easeOutExpo.
		transform.position = Vector3.Lerp(mStart, mStart + mAmount, mTime > 0f ? mElapsed / mTime : 1f);
		if(mElapsed >= mTime)
		{
			Destroy(this);
			if(mOnComplete != null)
				mOnCompleteTarget.SendMessage(mOnComplete);
		}
	}
}
