/*
 * Plays desert music and loads Level2 once the object named Player passes this object's x
 * position; does nothing while no Player exists.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Level1End : MonoBehaviour 
{
	void Start() 
	{
		SoundManager.instance.PlayMusic("music_03-01desert");
	}
	
	// Update is called once per frame
	void Update ()
	{
		GameObject player = GameObject.Find("Player");
		if(null == player)
			return;
		
		if(player.transform.position.x > this.transform.position.x)
		{
			SceneManager.LoadScene("Level2");
		}
	}
}
