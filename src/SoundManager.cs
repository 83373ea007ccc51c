/*
 * Plays sounds by the names of the child objects holding their AudioSources, gathered in Awake,
 * which also makes this the shared instance and keeps it across scene loads. Music plays one
 * source at a time; effects play as one-shots.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager mInstance = null;
	public static SoundManager instance
	{
		get
		{
			return mInstance;
		}
	}

	private AudioSource mMusicSource;
	private Dictionary<string, AudioSource> mSources = new Dictionary<string, AudioSource>();

	void Awake()
	{
		mInstance = this;
		DontDestroyOnLoad(gameObject);

		AudioSource[] sources = this.GetComponentsInChildren<AudioSource>();
		for(int i = 0; i < sources.Length; i++)
		{
			mSources.Add(sources[i].name, sources[i]);
		}
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void PlayMusic(string name)
	{
		// An unknown name throws KeyNotFoundException.
		AudioSource sourceToPlay = mSources[name];

		if(mMusicSource != null)
		{
			mMusicSource.Stop();
		}

		mMusicSource = sourceToPlay;
		mMusicSource.Play();
	}

	public void PlaySFX(string name)
	{
		AudioSource sourceToPlay = mSources[name];
		sourceToPlay.PlayOneShot(sourceToPlay.clip);
	}
}
