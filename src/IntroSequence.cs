/*
 * Plays intro music and steps an Image through a sprite sequence, holding each frame 0.5 seconds
 * and the last for 2, then loads the Sandbox scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class IntroSequence : MonoBehaviour {

	public Sprite[] images;

	private float mFrameTime = 0;
	private int mCurrentFrame = 0;

	public Image image;

	//-------------------------------------------
	void Start ()
	{
		SoundManager.instance.PlayMusic("music_01intro");
	}

	//-------------------------------------------
	void Update () 
	{
		mFrameTime += Time.deltaTime;
		float holdTime = 0.5f;
		// The hold time belongs to the frame now shown, so only the final sprite lingers longer.
		if(mCurrentFrame == images.Length-1)
		{
			holdTime = 2.0f;
		}
		if(mFrameTime > holdTime)
		{
			mFrameTime = 0;
			mCurrentFrame++;

			if(mCurrentFrame >= images.Length)
			{
				SceneManager.LoadScene("Sandbox");
			}
			else
			{
				image.sprite = images[mCurrentFrame];
			}
		}
	}
}
