/*
 * Patrols an enemy along one axis around its start and hurts the Player when close. While any
 * tween runs on it or its children, such as the shrink from Kill, it does nothing; otherwise it
 * idles until its timer runs out, then walks until over 100 units from the start, snaps back to
 * that limit, turns, picks a new speed and idles again for 1 to 2 seconds. Kill's tween chain
 * destroys the object when it ends.
 */
using UnityEngine;

public class Spider : MonoBehaviour
{
	public enum Direction
	{
		Vertical,
		Horizontal
	}

	public Direction direction = Direction.Vertical;

	private Vector3 mOriginalPosition;
	private float mMovementSpeed;

	private float mPatrolDistance = 100f;
	private float mPatrolDirection = 1;
	private float mPatrolTimer = 1;

	private float mMinSpeed = 1f;
	private float mMaxSpeed = 3f;

	void Start()
	{
		mOriginalPosition = transform.position;
		mMovementSpeed = UnityEngine.Random.Range(mMinSpeed, mMaxSpeed);
	}

	void Update()
	{
		if(Go.tweensWithTarget(transform, true).Count > 0)
		{
			return;
		}

		if(mPatrolTimer > 0)
		{
			mPatrolTimer -= UnityEngine.Time.deltaTime;
			this.GetComponentInChildren<Animator>().Play("Idle");
		}
		else
		{
			this.GetComponentInChildren<Animator>().Play("Walk");
			
			if(direction == Direction.Vertical)
			{
				// Steps are per frame, not scaled by deltaTime: speed 2 at 60 frames a second is
				// 120 units a second.
				transform.position += (Vector3.up * mMovementSpeed * mPatrolDirection);
				
				Vector3 position = transform.position;
				
				if((Mathf.Abs(position.y - mOriginalPosition.y)) > mPatrolDistance)
				{
					// Starting at y = 100 and moving up to 201.5, the spider is put back at 200.
					position.y = mOriginalPosition.y + (mPatrolDirection * mPatrolDistance);
					transform.position = position;
					mMovementSpeed = UnityEngine.Random.Range(mMinSpeed, mMaxSpeed);
					mPatrolDirection = -mPatrolDirection;
					mPatrolTimer = UnityEngine.Random.Range(1f, 2f);
				}
			}
			else
			{
				transform.position += (Vector3.right * mMovementSpeed * mPatrolDirection);
				

				Vector3 position = transform.position;
				
				if((Mathf.Abs(position.x - mOriginalPosition.x)) > mPatrolDistance)
				{
					position.x = mOriginalPosition.x + (mPatrolDirection * mPatrolDistance);
					this.transform.position = position;
					mMovementSpeed = UnityEngine.Random.Range(mMinSpeed, mMaxSpeed);
					mPatrolDirection = -mPatrolDirection;
					mPatrolTimer = UnityEngine.Random.Range(1f, 2f);
				}
			}
		}

		GameObject player = GameObject.Find("Player");

		if(player == null)
		{
			return;
		}

		float distance = Vector3.Distance(player.transform.position, transform.position);

		if(distance < 50)
		{
			player.GetComponent<Hittable>().Hit(gameObject.transform.GetInstanceID(), this.transform, null);
		}
	}

	public void Kill()
	{
		Transform t = this.transform.FindChild("Spider");
		
		GoTweenChain chain = new GoTweenChain();

		// Relative: a scale of 1 grows to 51.25 in 0.1 s, then shrinks to zero in 0.1 s.
		chain.append(t.scaleTo(0.1f, 50.25f, true));
		chain.append(t.scaleTo(0.1f, Vector3.zero, false));

		chain.setOnCompleteHandler(OnDeathAnimationFinished);
		
		chain.play();
	}

	void OnDeathAnimationFinished(AbstractGoTween tween)
	{
		Destroy(this.gameObject);
	}
}
