using UnityEngine;

public class PowerPickup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Grants double jump when the object named "Player" comes within 40 units.
		GameObject player = GameObject.Find("Player");
		float distance = Vector3.Distance(this.transform.position, player.transform.position);

		if(distance < 40f)
		{
			this.Pickup();
		}
	}

	void Pickup()
	{
		GameObject.Find("Player").GetComponent<Princess>().canDoubleJump = true;
		GameObject.Destroy(this.gameObject);
	}
}
