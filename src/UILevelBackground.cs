/*
 * Pushes the blend value into the _Blend float of both renderers' materials whenever it changes.
 * ExecuteInEditMode makes inspector edits apply in the editor too. The static instance holds
 * whichever copy ran Awake last.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILevelBackground : MonoBehaviour {

    public static UILevelBackground instance;

    public Renderer backgroundLitRenderer;
    public Renderer backgroundDimRenderer;

    public float blend = 0f;
    private float _blend;

    private void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Comparing against the cached copy limits material writes to frames where blend changed;
        // because the cache starts at 0, an initial blend of 0 is never pushed.
        if(blend != _blend)
        {
            _blend = blend;
            backgroundLitRenderer.material.SetFloat("_Blend", _blend);
            backgroundDimRenderer.material.SetFloat("_Blend", _blend);
        }
	}
}
