using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovieManager : MonoBehaviour {
	public float MovieLength;
	public static MovieManager current;
	public GameObject camera4x3;
	public GameObject camera16x9;
	public List<EventDelegate> onMovieFinished = new List<EventDelegate>();
	//Use this for initialization
	void Start () {
		selecteCamera();
		StartCoroutine(MovieFinishedCoRoutine());
	}

	// Update is called once per frame
	void Update () {

	}

	IEnumerator MovieFinishedCoRoutine() {
		yield return new WaitForSeconds(MovieLength);
		EventDelegate.Execute(onMovieFinished);
	}

	public void OnSkipClicked() {
		StopAllCoroutines();
		StartCoroutine(FadeSoundCoRoutine());
	}

	/// <summary>
	/// Skipping stops the timed coroutine (and an earlier skip), then fires onMovieFinished after
	/// 0.1 s, so finish actions run once.
	/// </summary>
	IEnumerator FadeSoundCoRoutine() {
		AudioManager.StopSound("GL_Intro_Movie_Score_01_anim");
		yield return new WaitForSeconds(0.1f);
		EventDelegate.Execute(onMovieFinished);
	}

	public void selecteCamera()
	{
		// Aspects from 1.5 upward, such as 3:2 at 1.5, get the wide camera; only narrower screens
		// like 4:3 at 1.33 use the 4x3 one.
		if(Camera.main.aspect >= 1.7)
		{
			camera16x9.SetActive(true);
			camera4x3.SetActive(false);
			Debug.Log("16:9");
		}
		else if (Camera.main.aspect >= 1.5) 
		{
			camera16x9.SetActive(true);
			camera4x3.SetActive(false);
			Debug.Log("3:2");			
		}
		else
		{
			camera16x9.SetActive(false);
			camera4x3.SetActive(true);
			Debug.Log("4:3");			
		}
	}
}
