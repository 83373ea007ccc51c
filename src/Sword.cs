/*
 * Each frame gathers the colliders overlapping the sword's box and hits the first that has a
 * Hittable and is not this object or one of its parents, passing attackId and the tag "vertical"
 * when attackType is 1.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
	BoxCollider2D mBoxCollider;

	public int attackId { get; set; }
	public int attackType { get; set; }

	void Start()
	{
		mBoxCollider = GetComponent<BoxCollider2D>();
	}

	void Update()
	{
		Vector2 start = new Vector2(mBoxCollider.bounds.min.x, mBoxCollider.bounds.min.y);
		Vector2 end = new Vector2(mBoxCollider.bounds.max.x, mBoxCollider.bounds.max.y);

		Collider2D[] cols = Physics2D.OverlapAreaAll(start, end);

		Hittable hittable = HitCollider(cols);

		if(hittable != null)
		{
			string tag = (attackType == 1 ? "vertical" : null);
			hittable.Hit(this.attackId, gameObject.transform, tag);
		}
	}

	Hittable HitCollider(Collider2D[] colliders)
	{
		for(int i = 0; i < colliders.Length; i++)
		{
			Collider2D col = colliders[i];

			Hittable hit =  col.GetComponent<Hittable>();

			// HitSelf walks up from the sword, so its own princess's Hittable on the root is
			// skipped.
			if(hit != null && !HitSelf(col))
			{
				return hit;
			}
		}

		return null;
	}

	bool HitSelf(Collider2D collider)
	{
		Transform current = transform;

		while(current != null)
		{
			if(collider.transform == current)
			{
				return true;
			}

			current = current.parent;
		}

		return false;
	}
}
