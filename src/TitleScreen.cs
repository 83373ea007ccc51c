/*
 * Plays the title music and loads the intro on Space or the active pad's Command, storing the
 * chooser in selectedDevice: null for keyboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour
{
	public static InControl.InputDevice selectedDevice;

	// Use this for initialization
	void Start ()
	{
		SoundManager.instance.PlayMusic("music_00titlecard");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			selectedDevice = null;

			SceneManager.LoadScene("IntroSequence");
		}

		// Checked second: a pad wins a tie.
		if(InControl.InputManager.ActiveDevice.Command.WasPressed)
		{
			selectedDevice = InControl.InputManager.ActiveDevice;

			SceneManager.LoadScene("IntroSequence");
		}
	}
}
