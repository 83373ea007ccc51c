/*
 * Stores an integer health value and mirrors it as a 0 to 1 fraction onto an optional UI slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour {

	public int maxHealth;

	private int mHealth = -1;

	public Slider healthSlider {get;set;}

	public int health
	{
		get {return mHealth;}
		set 
		{
			mHealth = value;
			if(null != healthSlider)
				healthSlider.value = (float)mHealth/maxHealth;
		} 
	}

	// Use this for initialization
	void Start () 
	{
		// -1 marks health as unset, so a value assigned before Start is kept.
		if(mHealth == -1) health = maxHealth;
	}

}
