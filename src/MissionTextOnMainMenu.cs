using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the active mission description every frame, so it follows changes made elsewhere.
/// </summary>
public class MissionTextOnMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		GetComponent<Text> ().text = MissionManager.instance.activeMission.GetMissionDescription();
	}

	// Update is called once per frame
	void Update () {
		GetComponent<Text> ().text = MissionManager.instance.activeMission.GetMissionDescription();
	}
}
