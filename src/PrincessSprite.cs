/*
 * Passes the sprite's animation events on to the Princess on the parent object, which Start finds;
 * an attack-finished argument of 1 becomes true, the attack-started int passes unchanged, and the
 * dash and roll ints are ignored.
 */
using UnityEngine;

public class PrincessSprite : MonoBehaviour
{
	Princess mPrincess;
	
	void Start()
	{
		// Must run before any event arrives.
		mPrincess = this.transform.parent.GetComponent<Princess>();
	}
	
	public void OnAttackFinished(int param)
	{
		mPrincess.OnAttackFinished(param == 1);
	}

	public void OnDashFinished(int param)
	{
		mPrincess.OnDashFinished();
	}

	public void OnRollFinished(int param)
	{
		mPrincess.OnRollFinished();
	}

	public void OnAttackAnimationStarted(int param)
	{
		mPrincess.OnAttackAnimationStarted(param);
	}

	public void OnShieldPunchExtended()
	{
		mPrincess.OnShieldPunchExtended();
	}
	
	public void OnShieldPunchFinished()
	{
		mPrincess.OnShieldPunchFinished();
	}

	public void OnEnergizeBegin()
	{
		mPrincess.OnEnergizeBegin();
	}

	public void OnEnergizeEnd()
	{
		mPrincess.OnEnergizeEnd();
	}

	public void OnSwordRaised()
	{
		mPrincess.OnSwordRaised();
	}

	public void OnSwordRaiseFinished()
	{
		mPrincess.OnSwordRaiseFinished();
	}
}
