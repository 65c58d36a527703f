using UnityEngine;
using UnityEngine.UI;

public class MissionProgressText : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Sets the text at once on enable so no stale value shows for a frame.
	/// </summary>
	void OnEnable() {
		GetComponent<Text> ().text = MissionManager.instance.GetProgressText ();
	}

	// Update is called once per frame
	void Update () {
		GetComponent<Text> ().text = MissionManager.instance.GetProgressText ();
	}
}
