/*
 * Lets up to four players join: each join spawns a Princess at the next spawn point, binds it to
 * the pressing controller or keyboard, and moves the "press start" prompt on to the next slot.
 * Spawn points, icons, labels and health sliders are parallel arrays indexed by mNextSpawnPoint,
 * which only grows. Update polls HandleJoin each frame, and a device already bound to a princess,
 * found through objects tagged Princess, cannot join twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using InControl;

public class MultiplayerJoinListener : MonoBehaviour {

	public Princess princessPrefab;
	public GameObject[] spawnPoints;
	public Sprite[] playerIcons;
	public Text[] pressStartLabels;
	public Slider[] healthSliders;

	private int mNextSpawnPoint = 0;

	// Use this for initialization
	void Start () 
	{
		// Assumes at least four labels and sliders; only the first slot's prompt starts visible.
		for(int i = 0; i < 4; ++i)
		{
			pressStartLabels[i].gameObject.SetActive(false);
			healthSliders[i].gameObject.SetActive(false);
		}
		pressStartLabels[0].gameObject.SetActive(true);
	}

	void HandleJoin()
	{
		// All four slots are taken.
		if(mNextSpawnPoint == 4)
			return;

		// The controller press is checked before the keyboard keys, so at most one join happens
		// per frame.
		if (InputManager.ActiveDevice.Command.WasPressed)
		{
			// If it wasn't bound, spawn and bind it to this controller
			if(!IsDeviceBound(InputManager.ActiveDevice))
			{
				SpawnNewPrincessWithDevice(InputManager.ActiveDevice);
			}
		}
		else
		if (Input.GetKeyUp(KeyCode.Space))
		{
			// If it wasn't bound, spawn and bind it to this controller
			if(!IsDeviceBound(null))
			{
				SpawnNewPrincessWithDevice(null);
			}
		}
		else
		if (Input.GetKeyUp(KeyCode.P))
		{
			// P spawns a princess with no action set created and without any bound-device check.
			SpawnNewPrincessWithDevice(null, true);
		}
	}

	void SpawnNewPrincessWithDevice(InputDevice device, bool dummy = false)
	{
		GameObject newPrincessObj = Instantiate(princessPrefab.gameObject);
		Princess princess = newPrincessObj.GetComponent<Princess>();
		newPrincessObj.transform.position = spawnPoints[mNextSpawnPoint].transform.position;
		newPrincessObj.transform.localScale = spawnPoints[mNextSpawnPoint].transform.localScale;

		if(!dummy)
		{
			princess.CreateActionSetWithDevice(device);
		}

		// Assign the icon, let it know about its health slider, and enable it
		princess.playerIcon.sprite = playerIcons[mNextSpawnPoint];

		healthSliders[mNextSpawnPoint].gameObject.SetActive(true);
		pressStartLabels[mNextSpawnPoint].gameObject.SetActive(false);
		princess.GetComponent<Health>().healthSlider = healthSliders[mNextSpawnPoint];

		// Reveal the next slot's prompt; slot 3 is the last, so there is none to show.
		if(mNextSpawnPoint < 3)
			pressStartLabels[mNextSpawnPoint+1].gameObject.SetActive(true);

		mNextSpawnPoint++;
	}

	List<Princess> AllPrincesses()
	{
		List<Princess> princesses = new List<Princess>();
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Princess");
		for(int i = 0; i < objs.Length; ++i)
		{
			princesses.Add(objs[i].GetComponent<Princess>());
		}

		return princesses;
	}

	Princess UnboundPrincess()
	{
		List<Princess> princesses = AllPrincesses();
		for(int i = 0; i < princesses.Count; ++i)
		{
			Princess princess = princesses[i];
			if(!princess.actionSet.isBound)
			{
				return princess;
			}
		}
		return null;
	}

	bool IsDeviceBound(InputDevice device)
	{
		List<Princess> princesses = AllPrincesses();
		for(int i = 0; i < princesses.Count; ++i)
		{
			Princess princess = princesses[i];
			if(princess.actionSet.isBound &&
				princess.actionSet.boundDevice == device)
			{
				return true;
			}
		}
		return false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.HandleJoin();
	}
}
