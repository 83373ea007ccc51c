using UnityEngine;

// Anything with the Hittable component can take a hit
// and is notified when done so
public class Hittable : MonoBehaviour {

	public delegate void HittableHit(int attackId, Transform hitter, Vector3 hitDirection, string specialTag);

	public event HittableHit hit;

	public Animator animator;

	public CharacterController2D characterController;

	// How long should it take to "recover" from a hit such
	// that it can be hit again
	public float recoveryTime = 0f;
	private bool mIsHit = false;
	private float mRecoveryTimer = -1f;

	public Vector3 hitDirection {get; set;}

	public string hitTag {get; set;}

	public bool canHit {get; set;}

	public bool isHit {get {return mIsHit;} }

	/// <summary>
	/// Starts at -1 so any real attack id registers as new.
	/// </summary>
	private int mPreviousAttackId = -1;

	// Use this for initialization
	void Start () 
	{
		canHit = true;
	}

	/// <summary>
	/// Only the first call per attack id counts, so one attack striking over several frames lands
	/// once.
	/// </summary>
	public void Hit(int attackId, Transform hitter, string specialTag = null)
	{
		if(!canHit)
			return;
		
		if(mPreviousAttackId != attackId)
		{
			mIsHit = true;
			mRecoveryTimer = recoveryTime;
			mPreviousAttackId = attackId;
			hitTag = specialTag;
			// Points from the hitter toward this object, so it can be used as a knockback
			// direction.
			hitDirection = (this.transform.position - hitter.position).normalized;
			if(null != hit)
			{
				hit(attackId, hitter, hitDirection, specialTag);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// isHit stays true until recoveryTime has run down, then clears on the next Update after
		// the timer reaches zero or below.
		if(mRecoveryTimer > 0f)
			mRecoveryTimer -= Time.deltaTime;
		else
			mIsHit = false;
	}
}
