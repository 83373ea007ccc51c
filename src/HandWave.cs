/*
 * Now and then rocks this object's local z rotation back and forth with a chained Go tween, then
 * returns it to where it started, and stops its tweens when destroyed.
 */
using UnityEngine;

public class HandWave : MonoBehaviour {

	private bool mWavedOnce = false;

	// Update is called once per frame
	void Update ()
	{
		// Skips while a tween on this transform is still running, so chains never overlap.
		if(Go.tweensWithTarget(this.transform).Count > 0)
			return;

		if(Random.Range(0,300) == 0)
		{
			GoTweenChain sequence = new GoTweenChain();

			Vector3 startRotation = transform.localRotation.eulerAngles;
			float time = Random.Range(1.5f, 2f);
			// Integer Random.Range excludes its maximum, so this is always 2.
			int numWaves = Random.Range(2,3);
			float waveHeight = Random.Range(5f, 10f);
			for (int i = 0; i < numWaves; ++i)
			{
				sequence.append(this.transform.localRotationTo(time, new Vector3(0, 0, startRotation.z + waveHeight)));
				sequence.append(this.transform.localRotationTo(time, new Vector3(0, 0, startRotation.z - waveHeight*2f)));
			}
			sequence.append(this.transform.localRotationTo(time, startRotation));

			sequence.autoRemoveOnComplete = true;
			sequence.play();

			mWavedOnce = true;
		}
	}

	// If we're destroyed, stop the animation
	void OnDestroy()
	{
		Go.killAllTweensWithTarget( this.transform );
	}
}
