// Replacement for the CharacterController2D plug-in: move() moves the transform but stops at the
// non-trigger colliders of other objects, and tells which sides were blocked.
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
	public class CharacterCollisionState2D
	{
		public bool below;
		public bool upperLeft;
		public bool upperRight;
	}

	public CharacterCollisionState2D collisionState = new CharacterCollisionState2D();

	// The move made over the frame's time.
	public Vector3 velocity;

	public bool isGrounded => collisionState.below;

	/// <summary>
	/// Moves along x, then along y, each cut short at the first collider in the way. Needs a
	/// BoxCollider2D on this object.
	/// </summary>
	public void move(Vector3 deltaMovement)
	{
		Vector3 start = transform.position;
		float x = Sweep(deltaMovement.x, 0);
		collisionState.upperLeft = x > deltaMovement.x;
		collisionState.upperRight = x < deltaMovement.x;
		transform.position += new Vector3(x, 0, 0);
		// Grounded when blocked going down, or standing on something while not moving up.
		collisionState.below = deltaMovement.y <= 0f && Sweep(deltaMovement.y - 0.1f, 1) > deltaMovement.y - 0.1f;
		float y = Sweep(deltaMovement.y, 1);
		transform.position += new Vector3(0, y, deltaMovement.z);
		if(Time.deltaTime > 0f)
			velocity = (transform.position - start) / Time.deltaTime;
	}

	private float Sweep(float delta, int axis)
	{
		const float skin = 0.01f;
		Bounds own = GetComponent<BoxCollider2D>().bounds;
		int other = 1 - axis;
		Vector3 step = axis == 0 ? new Vector3(delta, 0) : new Vector3(0, delta);
		foreach(Collider2D collider in Physics2D.OverlapAreaAll(own.min + step * (delta < 0f ? 1f : 0f), own.max + step * (delta > 0f ? 1f : 0f)))
		{
			Bounds b = collider.bounds;
			if(collider.isTrigger || collider.transform.root == transform.root || b.max[other] <= own.min[other] || b.min[other] >= own.max[other])
				continue;
			float gap = delta > 0f ? b.min[axis] - own.max[axis] : b.max[axis] - own.min[axis];
			if(delta > 0f && gap >= -skin && gap < delta)
				delta = gap;
			else if(delta < 0f && gap <= skin && gap > delta)
				delta = gap;
		}
		return delta;
	}
}
