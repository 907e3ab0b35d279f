/*
 * Draws an animated arc between two points with a LineRenderer. DoRainbowEfect builds a four-node
 * cubic Bezier curve at this object's z and starts a coroutine, which advances a normalized time t
 * every frame and redraws a trail of points sampled along the curve. Halfway through, a sparkle
 * effect is spawned at the end point. At the end, the static current refers to this object while
 * OnComplete runs, and then the GameObject is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class RainbowObject : MonoBehaviour {
	public static RainbowObject current = null;
	public BoardNode TargetNode;
	public ParticleSystemsEffect endSparkleEffect;
	[SoundGroupAttribute]
	public string beamSG = "[None]";

	//output settings
	public float curveHeight = 8f;
	public int lineSegments = 16;
	public float lineLength = .25f;
	public bool proportionateHeight = true;
	LineRenderer lineRenderer = new LineRenderer();
	List<Vector3> bezierNodes = new List<Vector3>();
	List<Vector3> linePoints = new List<Vector3>();
	bool playing;
	Vector3 startPos;
	Vector3 endPos;
	GoSplineCubicBezierSolver splineCubicBezierSolver;

	public List<EventDelegate> OnComplete = new List<EventDelegate>();

	//test settings
	public bool test;
	public float duration = 1f;
	public float startDelay;
	// Use this for initialization
	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
	}

	// Update is called once per frame
	void Update () {
		if (test) {
			test = false;
			DoRainbowEfect(startPos, endPos, startDelay, duration);
		}
	}

	//do the rainbow effect
	public void DoRainbowEfect(Vector3 startPos, Vector3 endPos, float startDelay = 0f, float duration = .1f) {
		// A call made while an arc is animating is ignored, and its arguments are not stored.
		if(playing) return;
		this.startPos = startPos;
		this.endPos = endPos;

		this.duration = duration;
		this.startDelay = startDelay;
		playing = true;
		float peakHeight = 0;
		if(proportionateHeight) {
			float distance = Vector3.Distance(startPos, endPos);
			// Example: a start of (0,0), an end of (4,0) and a curveHeight of 8 give a distance of
			// 4 and a peakHeight of 32.
			peakHeight = ((endPos.y + startPos.y) / 2) + curveHeight * distance;
		} else {
			peakHeight = ((endPos.y + startPos.y) / 2) + curveHeight;
		}
		bezierNodes.Clear();
		bezierNodes.Add(new Vector3(startPos.x, startPos.y, transform.position.z));
		// Both control points sit at peakHeight, so the curve's midpoint rises only three quarters
		// of the added height above the average endpoint y.
		bezierNodes.Add(new Vector3(startPos.x, peakHeight, transform.position.z));
		bezierNodes.Add(new Vector3(endPos.x, peakHeight, transform.position.z));
		bezierNodes.Add(new Vector3(endPos.x, endPos.y, transform.position.z));
		splineCubicBezierSolver = new GoSplineCubicBezierSolver(bezierNodes);

		StartCoroutine(RaindowEffectCO(this.startDelay, this.duration));
	}

	//Rainbow effect coroutine
	IEnumerator RaindowEffectCO(float startDelay, float time) {
		if(startDelay > 0f) {
			yield return new WaitForSeconds(startDelay);
		}
		AudioManager.PlaySound(beamSG);
		float delta = 0;
		float lastTime = Time.time;
		float t = 0;
		float t2 = 0;
		float lineSgementInc = 1f / lineSegments;
		float timeDialation = 1f / time;
		bool effectStarted = false;
		
		while(t < 1) {
			// Scaling by 1/time makes t go from 0 to 1 over time seconds, whatever the frame rate.
			delta = (Time.time - lastTime) * timeDialation;
			lastTime = Time.time;
			t += delta;
			// t2 is the head of the trail, moving twice as fast as t, and the loop steps back one
			// segment per point. Example: with 16 segments the step is 0.0625, so samples above
			// 1.0625 are dropped. The trail grows from the start until t reaches 0.5, then shrinks
			// into the end point.
			t2 = t * 2;

			//outputtting more or less line segments
			linePoints.Clear(); //remove last tail
			bool firstPointAdded = false;
			for(int i = 0; i < lineSegments; i++) {
				// Of the samples that fall before the start, only the first is kept, clamped to 0.
				if(t2 < 0) {
					if(firstPointAdded) continue;
					firstPointAdded = true;
				}
				if(t2 <= 1 + lineSgementInc) {
					linePoints.Add(splineCubicBezierSolver.getPoint(Mathf.Clamp01(t2)));
				}
				t2 -= lineSgementInc;
			}
			// At t of 0.5 the head reaches the end of the curve.
			if(endSparkleEffect != null && !effectStarted && t >= .5f) {
				effectStarted = true;
				ParticleSystemsEffect NewEffect = Object.Instantiate(endSparkleEffect);
				NewEffect.transform.parent = null;
				NewEffect.transform.position = new Vector3(endPos.x, endPos.y, endSparkleEffect.transform.position.z);
				NewEffect.PlayAndDestory();
			}

			lineRenderer.SetVertexCount(linePoints.Count);
			for(int i = 0; i < linePoints.Count; i++) {
				lineRenderer.SetPosition(i, linePoints[i]);
			}
			yield return new WaitForEndOfFrame();
		}
		playing = false;
		current = this;
		EventDelegate.Execute(OnComplete);
		current = null;
		Destroy(gameObject);
	}
}
