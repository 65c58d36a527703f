/*
 * Repeats an iTween punch or shake on this object after a start delay for as long as it stays
 * active. The loop restarts on each enable and stops on disable.
 */
using UnityEngine;
using System.Collections;

public class MyGameAnimation : MonoBehaviour {

	public bool punchPosition;
	public bool punchScale;
	public float delay;
	Coroutine animateRoutine;
	
	void Start () {

	}
	void OnEnable()
	{
		animateRoutine = StartCoroutine(Animate());
	}
	void OnDisable()
	{
		if (animateRoutine != null)
			StopCoroutine(animateRoutine);
	}
	IEnumerator Animate()
	{
		yield return new WaitForSeconds (delay);
		// punchPosition wins when both flags are set. With neither set, the loop just yields once
		// per frame.
		while(this.gameObject.activeSelf)
		{
			if(punchPosition)
			{
				iTween.PunchPosition(gameObject,iTween.Hash("y",-0.6f,"time",1));
				yield return new WaitForSeconds(1.1f);
			}
			else if(punchScale)
			{
				// Shakes the z rotation by 5 degrees for 1 s, then waits 2.4 s in total before
				// repeating.
				iTween.ShakeRotation(this.gameObject,new Vector3(0.0f,0.0f,5f),1.0f);
				yield return new WaitForSeconds (1.3f);
				yield return new WaitForSeconds(1.1f);
			}
			yield return null;
		}
	}
	void Update () {
	
	}
}
