using UnityEngine;

/// <summary>
/// The first screen, where the team is chosen. It shows the active mission, so the mission is
/// picked or restored each time the screen is shown.
/// </summary>
public class MainMenu : MonoBehaviour {

	public GameObject exitPopUpPanel;

	/// <summary>
	/// Runs before MissionTextOnMainMenu reads the active mission.
	/// </summary>
	void OnEnable() {
		MissionManager.instance.UpdateNextMission ();
	}

	// The back key asks before leaving.
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			exitPopUpPanel.SetActive (true);
		}
	}
}
