using UnityEngine;

public class GunPickup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, looking up the object named "Player" and granting fire when it comes
		// within 60 units.
		GameObject player = GameObject.Find("Player");
		float distance = Vector3.Distance(this.transform.position, player.transform.position);

		if(distance < 60f)
		{
			this.Pickup();
		}
	}

	void Pickup()
	{
		GameObject.Find("Player").GetComponent<Princess>().canShootFire = true;
		GameObject.Destroy(this.gameObject);
	}
}
