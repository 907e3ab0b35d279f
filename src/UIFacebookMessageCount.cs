/*
 * Shows the number of FacebookManager messages on a UILabel on the same GameObject, refreshed on
 * each onMessagesUpdated event from Start until OnDestroy unsubscribes.
 */
using UnityEngine;

public class UIFacebookMessageCount : MonoBehaviour
{  
	private UILabel label;
	
	// Use this for initialization
	void Start ()
	{
		
		label = gameObject.GetComponent<UILabel>();
		EventDelegate.Add(FacebookManager.instance.onMessagesUpdated, UpdateCount);
		UpdateCount();
	}
	
	void OnDestroy()
	{
		EventDelegate.Remove(FacebookManager.instance.onMessagesUpdated, UpdateCount);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void UpdateCount()
	{
		label.text = FacebookManager.instance.messages.Count.ToString();
	}
}
