using UnityEngine;
using System.Collections.Generic;

public class Lightning : MonoBehaviour {

	public GameObject lightningPrefab;

	private List<LightningLine> mLines = new List<LightningLine>();

	public class LightningLine
	{
		public LineRenderer lineRenderer {get;set;}
		public Vector3 start {get;set;}
		public Vector3 end {get;set;}
		public float creationTime {get;set;}
		public float lifetime {get;set;}
	}

	private float mSegmentLength = 30;

	// Use this for initialization
	void Start () 
	{

	}

	private float mRefreshTimer = 0.02f;

	private float mVariance = 10f;
	
	// Update is called once per frame
	void Update ()
	{
		mRefreshTimer -= Time.deltaTime;
		if(mRefreshTimer < 0f) 
		{
			// After the first 0.02s delay, bolts are re-jittered every 0.01s, redrawing each as a
			// new random path.
			mRefreshTimer = 0.01f;
			RefreshLightning();
		}

		KillOldLightning();
	}

	void KillOldLightning()
	{
		// Expired renderers are destroyed before the same expiry test drops their entries, so each
		// line is destroyed exactly once.
		for(int i = 0; i < mLines.Count; ++i)
		{
			LightningLine line = mLines[i];
			if(Time.time > line.creationTime + line.lifetime)
			{
				GameObject.Destroy(line.lineRenderer.gameObject);
			}
		}

		// Uses the same condition as the loop above, so destroyed lines never stay in the list.
		mLines.RemoveAll(i => Time.time > i.creationTime + i.lifetime);
	}

	void RefreshLightning()
	{
		for(int i = 0; i < mLines.Count; ++i)
		{
			CreateSegments(mLines[i]);
		}
	}

	public void GenerateLightning(Vector3 start, Vector3 end, int numBolts, float lifetime /*seconds*/)
	{
		for(int i = 0; i < numBolts; ++i)
		{
			// Create a line per bolt
			GameObject obj = GameObject.Instantiate(lightningPrefab);
			LineRenderer lineRenderer = obj.GetComponent<LineRenderer>();

			LightningLine line = new LightningLine();
			line.lineRenderer = lineRenderer;
			line.start = start;
			line.end = end;
			line.creationTime = Time.time;
			line.lifetime = lifetime;
			mLines.Add(line);

			CreateSegments(line);
		}
	}

	// Will create a randomized little line segments along the line between
	// start and end by modifying the passed in LineRenderer
	void CreateSegments(LightningLine line)
	{
		Vector3 start = line.start;
		Vector3 end = line.end;
		LineRenderer lineRenderer = line.lineRenderer;

		// A 100-unit line with 30-unit segments gives points at 0, 30, 60 and 90, then the exact
		// end point.
		float segLength = mSegmentLength;
		float dist = Vector3.Distance(start, end);
		int segCount = (int)(dist / segLength);
		// Reserves extra vertices so SetPosition stays in range; the count is trimmed to the
		// number actually written below.
		lineRenderer.SetVertexCount(segCount+20);
		int index = 0;

		// Go in the direction of the line
		Vector3 dir = (end-start).normalized;
		Vector3 p = start;

		while(true)
		{
			Vector3 p2 = p;
			// No variance on the first point
			if(index != 0)
			{
				p2.x += Random.Range(-mVariance, mVariance);
				p2.y += Random.Range(-mVariance, mVariance);
			}
			lineRenderer.SetPosition(index, p2);
			++index;
			// Stops once the next step would reach or pass the end; a zero-length line writes only
			// the start point and the end point.
			if(index * segLength >= dist)
				break; // Done!  We created segments until we reached the other end of the line
			p += dir * segLength;
		}
		lineRenderer.SetPosition(index, end);
		++index;
		lineRenderer.SetVertexCount(index);

		// Each refresh picks a random opacity between 0.2 and 1, which makes the bolt flicker.
		Color color = new Color(1,1,1,Random.Range(.2f, 1f));
		lineRenderer.SetColors(color, color);
	}
}
