using UnityEngine;

public class UISetPositionOnStart : MonoBehaviour {
	
	public bool SetLocalPosition = false;
	public Vector3 Position = Vector3.zero;
	// Use this for initialization
	void Start () {
		
		// Position is parent-relative when SetLocalPosition is set, otherwise world space.
		if(SetLocalPosition){
			transform.localPosition = Position;
		}
		else {
			transform.position = Position;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
