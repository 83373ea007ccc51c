using UnityEngine;

/// <summary>
/// Makes the effects that the Princess calls for. The prefabs and the Lightning are set in the
/// scene; each effect is placed at the position given.
/// </summary>
public class FXGenerator : MonoBehaviour
{
	private static FXGenerator mGenerator = null;
	public static FXGenerator generator
	{
		get
		{
			return mGenerator;
		}
	}

	public GameObject quakePrefab;
	public GameObject fireballPrefab;
	public GameObject energizationPrefab;
	public Lightning lightning;

	public float fireballSpeed = 300;

	void Awake()
	{
		mGenerator = this;
	}

	GameObject Generate(GameObject prefab, Vector3 position)
	{
		GameObject obj = GameObject.Instantiate(prefab);
		obj.transform.position = position;
		return obj;
	}

	public void GenerateQuake(GameObject owner, Vector3 position)
	{
		Generate(quakePrefab, position);
	}

	/// <summary>
	/// The fireball faces along direction, by the sign of its x, and moves along it.
	/// </summary>
	public void GenerateFireball(GameObject owner, Vector3 position, Vector3 direction)
	{
		GameObject fireball = Generate(fireballPrefab, position);

		Vector3 scale = fireball.transform.localScale;
		scale.x = Mathf.Abs(scale.x) * Mathf.Sign(direction.x);
		fireball.transform.localScale = scale;

		fireball.GetComponent<Rigidbody2D>().velocity = direction.normalized * fireballSpeed;
	}

	/// <summary>
	/// The effect takes the name given, so that it can be found again by it.
	/// </summary>
	public void GenerateEnergization(Vector3 position, string name)
	{
		Generate(energizationPrefab, position).name = name;
	}

	public void GenerateLightning(Vector3 start, Vector3 end)
	{
		lightning.GenerateLightning(start, end, 3, 0.3f);
	}
}
