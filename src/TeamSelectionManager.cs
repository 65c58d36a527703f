using UnityEngine;

/// <summary>
/// Team choice on the first screen. Each Team button reports its team here; the choice is kept and
/// the mode screen opens.
/// </summary>
public class TeamSelectionManager : MonoBehaviour {

	public static TeamSelectionManager instance = null;

	public enum TEAMS {
		INDIA,
		AUSTRALIA,
		ENGLAND,
		PAKISTAN,
		SOUTH_AFRICA,
		NEW_ZEALAND
	}

	[HideInInspector]
	public TEAMS currentTeam = TEAMS.INDIA;
	public GameObject teamSelectionScreen;
	public GameObject gameModeSelectionScreen;

	void Awake() {
		instance = this;
	}

	public void TeamSelected(TEAMS team) {
		SoundManager.instance.PlayButtonClickSFX ();
		currentTeam = team;
		ChallengeManager.instance.currentTeam = team;
		ChallengeManager.instance.opponentTeam = GetOpponentTeam (team);
		teamSelectionScreen.SetActive (false);
		gameModeSelectionScreen.SetActive (true);
	}

	/// <summary>
	/// The opponent is the next team in the list, the last one meeting the first.
	/// </summary>
	TEAMS GetOpponentTeam(TEAMS team) {
		return (TEAMS)(((int)team + 1) % System.Enum.GetValues (typeof(TEAMS)).Length);
	}

	public string GetOpponentTeamName(TEAMS team) {
		return GetOpponentTeam (team).ToString ();
	}
}
