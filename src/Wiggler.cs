/*
 * Randomly starts an attack animation and fires a shot when the model's animation event calls
 * Attack; Kill shrinks the child model and then destroys the object, and nothing else runs while a
 * tween plays.
 */
using UnityEngine;

public class Wiggler : MonoBehaviour
{

	public GameObject shotPrefab;
	public GameObject head;

	private bool mIsAttacking;
	private float mAttackGuard = 1;


	void Update()
	{
		if(Go.tweensWithTarget(transform, true).Count > 0)
		{
			return;
		}

		// About one frame in 30 starts an attack; mAttackGuard clears it after a second if Attack
		// never comes.
		if(UnityEngine.Random.Range(0, 30) == 0 && !mIsAttacking)
		{
			this.GetComponentInChildren<Animator>().Play("Attack");
			mIsAttacking = true;
			mAttackGuard = 1f;
		}

		if(mIsAttacking)
		{
			mAttackGuard -= Time.deltaTime;

			if(mAttackGuard < 0)
			{
				mIsAttacking = false;
			}
		}
	}

	public void Attack()
	{
		GameObject shot = GameObject.Instantiate(this.shotPrefab);

		shot.transform.position = new Vector3(head.transform.position.x, head.transform.position.y, 0f);

		// Thrown up at 45 degrees toward the side its x scale faces.
		shot.GetComponent<Rigidbody2D>().AddForce(new Vector2(transform.localScale.x * 7000, 7000));

		mIsAttacking = false;
	}

	public void Kill()
	{
		Transform t = this.transform.FindChild("Wiggler");

		GoTweenChain chain = new GoTweenChain();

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
