/*
 * Draws a two-point lightning line between a start and an end position and, if set, spawns a
 * sparkle effect at the end. It then fires the OnLightingComplete callbacks, waits out the rest of
 * the duration, fires OnComplete and destroys its own GameObject. DoAllmightyEffect stores the
 * positions before it checks the playing flag. So a call made while the effect runs only changes
 * the stored positions, which the coroutine reads after its start delay. The static current refers
 * to this instance only while a callback list executes. Setting test replays the effect from
 * Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllMightyTarget : MonoBehaviour
{
	public bool test = false;
	public float startDelay = 0;

	//--- Object References ---//
	public BoardNode TargetNode; 		// the Gummy to be converted
	public List<EventDelegate> OnComplete = new List<EventDelegate>();
	public List<EventDelegate> OnLightingComplete = new List<EventDelegate>();

	public ParticleSystemsEffect endSparkleEffect;
	
	[SoundGroup]
	public string effectSG = "[None]";

	public static AllMightyTarget current = null;
	
	// Use this for initialization
	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (test) {
			test = false;
			DoAllmightyEffect(startPos,endPos,startDelay,duration);
		}
	}

	//--- Private Variables ---//
	bool playing = false;
	
	public float duration = 1f;
	public float lightiningDuration = 0.2f;

	//--- Line Renderer ---//
	private LineRenderer lineRenderer = new LineRenderer();
	Vector3 startPos,endPos;

	public void DoAllmightyEffect(Vector3 startPos,Vector3 endPos,float startDelay = 0, float duration = 0.1f)
	{
		this.startPos = startPos;
		this.endPos = endPos;

		if (playing) {
			return;
		}
		this.duration = duration;
		this.startDelay = startDelay;
		
		playing = true;
		StartCoroutine(AlmightyEffectCO(this.startDelay,this.duration));
	}
	
	IEnumerator AlmightyEffectCO(float startDelay, float time)
	{
		if (startDelay > 0)
			yield return new WaitForSeconds(startDelay);
		
		
		// play sound
		AudioManager.PlaySound(this.effectSG);
		
		lineRenderer.SetVertexCount(2);	//line render of two points
		lineRenderer.SetPosition(0, startPos);
		lineRenderer.SetPosition(1, endPos);
		
		if (this.endSparkleEffect != null )
		{
			ParticleSystemsEffect NewEffect  = Instantiate(this.endSparkleEffect);
			NewEffect.transform.parent = null;  // remove the parenting
			// The prefab's own z is kept so the sparkle sits at its configured depth, while x and
			// y follow the line's end.
			NewEffect.transform.position = new Vector3(endPos.x,endPos.y,this.endSparkleEffect.transform.position.z);
			NewEffect.PlayAndDestory();
		}
		
		yield return new WaitForSeconds(lightiningDuration);

		// clean up the renderers
		lineRenderer.SetVertexCount(0);
		
		
		// fire linghtning comeplte
		current = this;
		EventDelegate.Execute(OnLightingComplete);
		current = null;
		
		// This wait takes the remainder, so OnComplete fires about duration seconds after the line
		// appears; for example, a duration of 1 and a lightiningDuration of 0.2 wait 0.8 seconds
		// here.
		yield return new WaitForSeconds(time-lightiningDuration);
		
		playing = false;

		
		current = this;
		EventDelegate.Execute(OnComplete);
		current = null;
		Destroy(this.gameObject);
	}
}
