/*
 * Passes the model's attack-ready animation event up to the Wiggler.
 */
using UnityEngine;

public class WigglerModel : MonoBehaviour
{
	public void OnAttackReady()
	{
		this.GetComponentInParent<Wiggler>().Attack();
	}
}
