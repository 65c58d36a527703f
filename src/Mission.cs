using UnityEngine;

/// <summary>
/// One entry of GD_Missions.xml. The setters take the XML strings. The goal rolled for the mission
/// is kept in PlayerPrefs under id + "CURRENT_GOAL", so it survives restarts.
/// </summary>
public class Mission {

	private string id;
	private string missionDescription;
	private int missionMinGoal;
	private int missionMaxGoal;
	private int probablity;
	private bool isCompleted;

	public void SetId(string id) {
		this.id = id;
	}

	public string GetId() {
		return id;
	}

	public void SetMissionDescription(string des) {
		missionDescription = des;
	}

	/// <summary>
	/// The X in the description stands for the goal. Example: "Hit X sixes in a game" with a goal
	/// of 3 reads "Hit 3 sixes in a game".
	/// </summary>
	public string GetMissionDescription() {
		return missionDescription.Replace ("X", GetCurrentMissionGoal ().ToString ());
	}

	public void SetMissionMinGoal(string goal) {
		missionMinGoal = int.Parse (goal);
	}

	public void SetMissionMaxGoal(string goal) {
		missionMaxGoal = int.Parse (goal);
	}

	public int GetMissionMinGoal() {
		return missionMinGoal;
	}

	public void SetProbablity(string val) {
		probablity = int.Parse (val);
	}

	public int GetProbablity() {
		return probablity;
	}

	/// <summary>
	/// The min goal until UpdateMissionGoal has rolled one.
	/// </summary>
	public int GetCurrentMissionGoal() {
		return PlayerPrefs.GetInt (id + "CURRENT_GOAL", missionMinGoal);
	}

	/// <summary>
	/// Rolls a new goal from min to max, both included.
	/// </summary>
	public void UpdateMissionGoal() {
		PlayerPrefs.SetInt (id + "CURRENT_GOAL", Random.Range (missionMinGoal, missionMaxGoal + 1));
	}

	public void MarkCompleteStatus(bool status) {
		isCompleted = status;
	}
}
