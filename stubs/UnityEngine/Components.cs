// Stand-in for the engine's (UnityEngine) built-in components: Animator as a plain state, renderers
// and sprites as plain values, Camera, AudioSource play state, 2D colliders with bounds from their
// transform, Physics2D.OverlapAreaAll and Rigidbody2D. No clips run and nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private string mState = "";
		private readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();

		// The state last played, for the host to show.
		public string currentState => mState;

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			mState = stateName;
		}

		public void SetBool(string name, bool value)
		{
			mBools[name] = value;
		}

		public bool GetBool(string name) => mBools.TryGetValue(name, out bool value) && value;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(mState);
	}

	public struct AnimatorStateInfo
	{
		private readonly string mName;

		public AnimatorStateInfo(string name)
		{
			mName = name;
		}

		public bool IsName(string name) => name == mName;
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Renderer : Component
	{
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] mPositions = new Vector3[0];

		public int positionCount => mPositions.Length;
		public Color startColor { get; private set; }

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref mPositions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			mPositions[index] = position;
		}

		public Vector3 GetPosition(int index) => mPositions[index];

		public void SetColors(Color start, Color end)
		{
			startColor = start;
		}
	}

	public class Camera : Behaviour
	{
		// The first active camera tagged MainCamera.
		public static Camera main => Engine.Live().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		// One-shots leave the playing state alone; the last and their count show them.
		public AudioClip lastOneShot { get; private set; }
		public int oneShotCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShot = clip;
			oneShotCount++;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		public Vector2 offset { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 size = Vector3.Scale(scale, this.size);
				return new Bounds(transform.position + Vector3.Scale(scale, offset), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0));
			}
		}
	}

	public static class Physics2D
	{
		// The enabled colliders of the scene whose bounds meet the box between the two corners.
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
		{
			Vector3 min = new Vector3(System.Math.Min(pointA.x, pointB.x), System.Math.Min(pointA.y, pointB.y));
			Vector3 max = new Vector3(System.Math.Max(pointA.x, pointB.x), System.Math.Max(pointA.y, pointB.y));
			return Engine.Live().SelectMany(go => go.mComponents.OfType<Collider2D>())
				.Where(c => c.enabled && c.bounds.min.x <= max.x && c.bounds.max.x >= min.x && c.bounds.min.y <= max.y && c.bounds.max.y >= min.y)
				.ToArray();
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		// A force on a mass of 1 acts for one fixed step of 0.02 s, the engine's default.
		public void AddForce(Vector2 force)
		{
			velocity = velocity + force * 0.02f;
		}
	}
}
