/*
 * Plays credits music and steps an Image through a sprite sequence, holding each frame 0.5 seconds
 * and the last for 5, then loads the Sandbox scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class OutroSequence : MonoBehaviour 
{

	public Sprite[] images;

	private float mFrameTime = 0;
	private int mCurrentFrame = 0;

	public Image image;

	//-------------------------------------------
	void Start () 
	{
		SoundManager.instance.PlayMusic("music_07credits");
	}

	//-------------------------------------------
	void Update () 
	{
		mFrameTime += Time.deltaTime;
		float holdTime = 0.5f;
		if(mCurrentFrame == images.Length-1)
		{
			holdTime = 5.0f;
		}
		if(mFrameTime > holdTime)
		{
			mFrameTime = 0;
			mCurrentFrame++;

			// Moving past the final sprite loads the scene instead of reading past the array.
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
