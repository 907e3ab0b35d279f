/*
 * Plays a one-shot floating score effect. Play starts three tweens of the same Duration: one moves
 * the object, one fades the label and one rescales it. When the scale tween completes, it destroys
 * the object.
 */
using UnityEngine;

public class UIScoreFloat : MonoBehaviour {
	
	public UILabel ScoreLabel;
	public float Duration = 1f;
	public Vector3 TweenDirection = new Vector3(0, 1, 0);
	public Vector3 TweenScale = new Vector3(0.0f, 2.0f, 0);
	
	public Color color { get { return ScoreLabel.color; } set { ScoreLabel.color = value; } }
	
	void Start () {
	
	}
	
	public void Play() {
		Color clear = new Color(1, 1, 1, 0);
		
		// The target is absolute and fixed when Play runs. Starting at (2,0,0) with the default
		// direction, the object ends at (2,1,0).
		PositionTweenProperty floatTween = new PositionTweenProperty( transform.position + TweenDirection, false, false);
		ColorTweenProperty alphaTween = new ColorTweenProperty("color", clear, false);
		
		
		GoTweenConfig tweenConfig = new GoTweenConfig(); 
		tweenConfig.addTweenProperty(floatTween);

		GoTweenConfig clearTweenConfig = new GoTweenConfig();
		clearTweenConfig.addTweenProperty(alphaTween);
		clearTweenConfig.easeType = GoEaseType.QuadIn;
		
		
		GoTweenConfig scaleConfig = new GoTweenConfig();
		scaleConfig.scale(TweenScale, false);
		// Only the scale tween carries the callback. The shared Duration lets the move and fade
		// finish before the object is destroyed.
		scaleConfig.onComplete(FloatTweenComplete);
		
		Go.addTween( new GoTween( transform, Duration, tweenConfig));
		Go.addTween( new GoTween( ScoreLabel, Duration, clearTweenConfig));
		Go.addTween( new GoTween( transform, Duration, scaleConfig));
		
		
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void FloatTweenComplete(AbstractGoTween tween) {
		GameObject.Destroy(this.gameObject);
	}
}
