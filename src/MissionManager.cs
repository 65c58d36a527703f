/*
 * Tracks the player's current mission. Awake loads mission definitions from the GD_Missions XML
 * resource. A weighted random draw that skips the previous pick chooses the next mission, and
 * progress and completion are judged against that mission's current goal. Counters live partly in
 * fields (games played, seconds in game) and partly in PlayerPrefs keys that other scripts
 * increment; InitOnMissionStart zeroes the counter the active mission reads. The active mission
 * id, its goal, the completion flag and the mission number are kept in PlayerPrefs, so
 * UpdateNextMission can restore an unfinished mission after a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System.Xml;
using System;


public class MissionManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; the panels and text scripts reach the manager through this field.
	/// </summary>
	public static MissionManager instance = null;
	public  Mission[] missions;
	/// <summary>
	/// Fixed size of the missions array; GetNextMissionType walks exactly this many slots, so
	/// ReadMissionXML must fill every one of them.
	/// </summary>
	public const int TOTAL_MISSIONS = 6;
	private int activeMissionIndex;

	public Mission activeMission;

	/// <summary>
	/// Session-only count for PLAY_X_GAMES. Awake and InitOnMissionStart reset it, and it is not
	/// saved to PlayerPrefs, so it starts again at zero when the app restarts.
	/// </summary>
	public int numOfGamesPlayed = 0;

	public float startTime;
	/// <summary>
	/// Seconds of unpaused mission-mode play. Update adds Time.deltaTime to it, and
	/// PLAY_X_SECONDS_IN_A_GAME reads it.
	/// </summary>
	public float totalTimeUsed = 0;

	/// <summary>
	/// Mirrors the PlayerPrefs key of the same name. The result panel reads this field, while
	/// UpdateNextMission reads the key to decide whether to draw a new mission.
	/// </summary>
	[HideInInspector]
	public bool isActiveMissionCompleted = false;

	/// <summary>
	/// The array must exist before ReadMissionXML fills its slots. DontDestroyOnLoad keeps the
	/// loaded missions and session counters alive across scene loads.
	/// </summary>
	void Awake() {
		instance = this;
		missions = new Mission[TOTAL_MISSIONS];
		ReadMissionXML ();
		DontDestroyOnLoad (this);
		numOfGamesPlayed = 0;
	}

	/// <summary>
	/// Defaults to 1 when nothing has been saved. CheckForMissionCompletion advances it by one per
	/// completed mission, while skipping a mission leaves it unchanged.
	/// </summary>
	public int GetCurrentMissionNumber() {
		return PlayerPrefs.GetInt("currentMissionNumber", 1);
	}

	public void SetCurrentMissionNumber(int index) {
		PlayerPrefs.SetInt("currentMissionNumber",index);
	}

	/// <summary>
	/// Returns percent toward the goal as 100 divided by the goal, times the counter, with no
	/// clamping, so the result can exceed 100. Example: a goal of 5 homeruns with 2 recorded gives
	/// 20 * 2 = 40.
	/// </summary>
	public float GetProgressInPrecentage() {
		switch(activeMission.GetId()) {
		// The two fixed-target ball missions scale runs directly: 50 runs is 100% here (25 runs
		// gives 50), and the 100-run variant uses a factor of 1. The ball limit does not enter the
		// percentage.
		case "SCORE_50_IN_X_BALLS":
			return 2f * ScoreManager.instance.levelRuns;
		case "SCORE_100_IN_X_BALLS":
			return 1f * ScoreManager.instance.levelRuns;
		
		case "GET_X_HOMERUNS_IN_A_GAME":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfHomeRunsInAGame", 0);

		case "GET_X_FOURS_IN_A_GAME":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfFOURInAGame", 0);

		case "GET_X_HOMERUNS_IN_A_ROW":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfHomeRunsInARow", 0);

		case "SCORE_X_RUNS_IN_A_GAME":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * ScoreManager.instance.levelRuns;
		
		case "PLAY_X_GAMES":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * numOfGamesPlayed;

		case "GET_X_PERFECT_HITS_TOTAL":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0);

		case "PLAY_X_SECONDS_IN_A_GAME":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * instance.totalTimeUsed;

		case "SCORE_X_RUNS_TOTAL":
			return (100.0f/activeMission.GetCurrentMissionGoal()) * PlayerPrefs.GetInt("TotalRunsForMissions", 0);

		}
		// Reached only for an id that matches none of the cases; callers then see 0%.
		Debug.Log ("It should not come here");
		return 0f;
	}
        
    /// <summary>
    /// Builds the "current / goal" label from the same counter sources as GetProgressInPrecentage.
    /// The two fixed ball missions show runs against their run target rather than against the ball
    /// goal.
    /// </summary>
    public string GetProgressText() {
		switch(activeMission.GetId()) {
		case "SCORE_100_IN_X_BALLS":
			return (ScoreManager.instance.levelRuns.ToString() + "/100");
		case "SCORE_50_IN_X_BALLS":
			return (ScoreManager.instance.levelRuns.ToString() + "/50");

		case "GET_X_HOMERUNS_IN_A_GAME":
			return (PlayerPrefs.GetInt("numOfHomeRunsInAGame", 0)).ToString() + " / " + activeMission.GetCurrentMissionGoal ().ToString ();

		case "GET_X_FOURS_IN_A_GAME":
			return (PlayerPrefs.GetInt("numOfFOURInAGame", 0)).ToString() + " / " + activeMission.GetCurrentMissionGoal ().ToString ();

		case "GET_X_HOMERUNS_IN_A_ROW":
			return (PlayerPrefs.GetInt("numOfHomeRunsInARow", 0)).ToString() + " / " + activeMission.GetCurrentMissionGoal ().ToString ();

		case "SCORE_X_RUNS_IN_A_GAME":
			return ScoreManager.instance.levelRuns.ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

		case "PLAY_X_GAMES":
			return numOfGamesPlayed.ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

		case "GET_X_PERFECT_HITS_TOTAL":
			return PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

		case "PLAY_X_SECONDS_IN_A_GAME":
			// Seconds are truncated, so 37.8 seconds shows as 37.
			return ((int)instance.totalTimeUsed).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

		case "SCORE_X_RUNS_TOTAL":
			return PlayerPrefs.GetInt("TotalRunsForMissions", 0).ToString() + " / " + activeMission.GetCurrentMissionGoal().ToString();

		}
		Debug.Log ("It should not come here");
		return string.Empty;
	}

	/// <summary>
	/// Fills missions[i] from the i-th Mission element in document order, reusing an existing
	/// object if the slot is already set. Each child (UniqueId, MissionDes, MinGoal, MaxGoal,
	/// Probability) is passed as raw text to the Mission setters.
	/// </summary>
	public void ReadMissionXML() {
		TextAsset textAsset = (TextAsset) Resources.Load ("GD_Missions", typeof(TextAsset));

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);
		XmlNodeList missionNodes = xmlDoc.GetElementsByTagName("Mission");
		for (int i = 0; i < missionNodes.Count; i++) {
			if (missions [i] == null) {
				missions [i] = new Mission ();
			}
			XmlNode missionNode = missionNodes[i];
			XmlNode idValue = missionNode.SelectSingleNode("UniqueId");
			missions[i].SetId(idValue.InnerText);

			XmlNode missionDes = missionNode.SelectSingleNode("MissionDes");
			missions[i].SetMissionDescription(missionDes.InnerText);

			XmlNode minGoal = missionNode.SelectSingleNode("MinGoal");
			missions[i].SetMissionMinGoal(minGoal.InnerText);

			XmlNode maxGoal = missionNode.SelectSingleNode("MaxGoal");
			missions[i].SetMissionMaxGoal(maxGoal.InnerText);

			XmlNode probablity = missionNode.SelectSingleNode("Probability");
			missions[i].SetProbablity(probablity.InnerText);

			if (PlayerPrefs.HasKey (missions [i] + "CURRENT_GOAL")) {
				PlayerPrefs.SetInt (missions [i] + "CURRENT_GOAL",missions[i].GetMissionMinGoal());
			}
		}
	}

	/// <summary>
	/// Id of the last drawn mission, which the next draw excludes. It starts as
	/// GET_X_HOMERUNS_IN_A_ROW, so the first draw of a session never picks that mission, and it is
	/// not saved, so it resets on restart.
	/// </summary>
	[HideInInspector]
	public string prevMissionID1 = "GET_X_HOMERUNS_IN_A_ROW";
	[HideInInspector]
	public bool isThisFirstBall = true;
	/// <summary>
	/// Clears the completion flag in both the field and PlayerPrefs, then zeroes only the counter
	/// the active mission reads. The run-based and ball-based missions do nothing here because they
	/// read ScoreManager, which callers reset right after this call.
	/// </summary>
	public void InitOnMissionStart() {
		isActiveMissionCompleted = false;
		PlayerPrefs.SetInt("isActiveMissionCompleted", 0);
		switch (activeMission.GetId()) {
		case "SCORE_50_IN_X_BALLS":
			break;
		case "SCORE_100_IN_X_BALLS":
			break;
			
		case "SCORE_X_RUNS_TOTAL":
			PlayerPrefs.SetInt("TotalRunsForMissions",0);
			break;

		case "SCORE_X_RUNS_IN_A_GAME":
		
			break;
		
		case "PLAY_X_SECONDS_IN_A_GAME":
			totalTimeUsed = 0;
			startTime = 0;
			Debug.Log ("totalTimeUsed:" + totalTimeUsed + ":" + startTime);
			break;
		
		case "PLAY_X_GAMES":
			numOfGamesPlayed = 0;
			break;
		
		case "GET_X_PERFECT_HITS_TOTAL":
			PlayerPrefs.SetInt("numOfPerfectHitsTotal",0);
			break;
		
		case "GET_X_HOMERUNS_IN_A_GAME":
			PlayerPrefs.SetInt("numOfHomeRunsInAGame", 0);
			break;

		case "GET_X_FOURS_IN_A_GAME":
			PlayerPrefs.SetInt("numOfFOURInAGame", 0);
			break;

		case "GET_X_HOMERUNS_IN_A_ROW":
			PlayerPrefs.SetInt("numOfHomeRunsInARow", 0);
			break;

		default :
			Debug.Log ("It should not come here");
			break;
		}

	}

	/// <summary>
	/// Tests the active mission's counter against its current goal. On success it sets the
	/// completion flag in both the field and PlayerPrefs, marks the Mission complete and advances
	/// the mission number by one.
	/// </summary>
	public bool CheckForMissionCompletion() {
		bool isCompleted = false;
		switch(activeMission.GetId()) {
		case "SCORE_50_IN_X_BALLS":
			// Needs both the run target and a ball count no greater than the goal. Example: with a
			// goal of 30 balls, 52 runs after 28 balls completes the mission; 52 runs after 31
			// balls does not.
			if (ScoreManager.instance.levelRuns >= 50 && ScoreManager.instance.numOfBallPlayedinSession <= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
			}
			break;
		case "SCORE_100_IN_X_BALLS":
			if (ScoreManager.instance.levelRuns >= 100 && ScoreManager.instance.numOfBallPlayedinSession <= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
			}
			break;
		
		case "GET_X_HOMERUNS_IN_A_GAME":
			if (PlayerPrefs.GetInt("numOfHomeRunsInAGame", 0) >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
				// Counters kept in PlayerPrefs are zeroed on success; field-based and
				// ScoreManager-based counters are left as they are.
				PlayerPrefs.SetInt ("numOfHomeRunsInAGame", 0);
			}
			break;

		case "GET_X_FOURS_IN_A_GAME":
			if (PlayerPrefs.GetInt("numOfFOURInAGame", 0) >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
				PlayerPrefs.SetInt ("numOfFOURInAGame", 0);
			}
			break;

		case "GET_X_HOMERUNS_IN_A_ROW":
			if (PlayerPrefs.GetInt("numOfHomeRunsInARow", 0) >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
				PlayerPrefs.SetInt ("numOfHomeRunsInARow", 0);
			}
			break;

		case "SCORE_X_RUNS_IN_A_GAME":
			if (ScoreManager.instance.levelRuns >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
			}
			break;

		case "PLAY_X_GAMES":
			if (instance.numOfGamesPlayed >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
			}
			break;

		case "GET_X_PERFECT_HITS_TOTAL":
			if (PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0) >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
				PlayerPrefs.SetInt ("numOfPerfectHitsTotal", 0);
			}
			break;

		case "PLAY_X_SECONDS_IN_A_GAME":
			if (totalTimeUsed >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
			}
			break;
		
		case "SCORE_X_RUNS_TOTAL":
			if (PlayerPrefs.GetInt("TotalRunsForMissions", 0) >= activeMission.GetCurrentMissionGoal()) {
				isCompleted = true;
				PlayerPrefs.SetInt ("TotalRunsForMissions", 0);
			}
			break;

		default :
			Debug.Log ("It should not come here");
			break;
		}

		if (isCompleted == true) {
			isActiveMissionCompleted = true;
			PlayerPrefs.SetInt("isActiveMissionCompleted", 1);
			activeMission.MarkCompleteStatus (true);
			instance.SetCurrentMissionNumber(instance.GetCurrentMissionNumber() + 1);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Weighted draw: each mission except prevMissionID1 contributes its Probability weight, and
	/// the weights are rescaled to sum to 100. An integer from 1 to 99 then selects the first
	/// mission whose running total reaches it.
	/// </summary>
	public Mission GetNextMissionType() {
		List<string> missionIds = new List<string> ();
		List<int> probablities = new List<int> ();
		int sum = 0;
		for (int i = 0; i < TOTAL_MISSIONS; i++) {
			Debug.LogError ("missions[i].GetId():" + missions [i].GetId () + ":" + prevMissionID1);
			if (!prevMissionID1.Equals (missions [i].GetId ())) {
				missionIds.Add (missions [i].GetId ());
				probablities.Add (missions [i].GetProbablity ());
				sum = sum + missions [i].GetProbablity ();
			}
		}

		// Example: remaining weights 10, 20 and 20 sum to 50, so each point is worth 2. The
		// cumulative totals are 20, 60 and 100, so a roll of 1–20 picks the first mission, 21–60
		// the second and 61–99 the third.
		float precentage = (100.0f / sum);
		float random = UnityEngine.Random.Range(1,100);
		float sumRandom = 0;
		for (int i = 0; i < missionIds.Count; i++) {
			sumRandom = sumRandom + (probablities [i] * precentage);
			// The chosen id becomes prevMissionID1, so the next draw cannot repeat it.
			if (random <= sumRandom) {
				prevMissionID1 = missionIds [i];
				Debug.LogError ("saving prevMissionID1:" + prevMissionID1);
				return GetMission (missionIds [i]);
			}
		}

		Debug.LogError ("IT should not come here");
		return null;
	}

	/// <summary>
	/// Linear search by id; an unknown id logs an error and falls back to the first mission.
	/// </summary>
	private Mission GetMission(string id) {
		for (int i = 0; i < missions.Length; i++) {
			if (id.Equals (missions [i].GetId ())) {
				return missions [i];
			}
		}
		Debug.LogError ("IT should not come here:GetMission:" + id);
		return missions [0];
	}

	/// <summary>
	/// Draws a fresh mission when the last one was completed or no mission was ever stored.
	/// Otherwise it restores the stored id and rewrites its saved goal under the key id +
	/// CURRENT_GOAL. Both paths then zero the mission counter and reset ScoreManager, so progress
	/// within an unfinished mission does not carry over to the next visit.
	/// </summary>
	public void UpdateNextMission() {
		if (PlayerPrefs.GetInt ("isActiveMissionCompleted", 0) == 1 || !PlayerPrefs.HasKey("ActiveMissionId")) {
			activeMission = GetNextMissionType ();
			// UpdateMissionGoal must run before the goal is saved, so that ActiveMissionGoal
			// records the newly drawn goal.
			activeMission.UpdateMissionGoal ();
			PlayerPrefs.SetString("ActiveMissionId", activeMission.GetId());
			PlayerPrefs.SetInt("ActiveMissionGoal", activeMission.GetCurrentMissionGoal());
			// The analytics event and the completed-count post fire only on a draw that follows a
			// completion, not on the very first draw.
			if (PlayerPrefs.GetInt ("isActiveMissionCompleted", 0) == 1) {
				GoogleAnalyticsV4.instance.LogEvent ("MissionCompleted", GetCurrentMissionNumber ().ToString (), string.Empty, 0);
				GeneralManager.instance.PostCompletedMissionsCount();
			}
			InitOnMissionStart ();
			ScoreManager.instance.Reset ();
		} else {
			activeMission = GetMission (PlayerPrefs.GetString("ActiveMissionId"));
			PlayerPrefs.SetInt(activeMission.GetId() + "CURRENT_GOAL", PlayerPrefs.GetInt("ActiveMissionGoal"));
			InitOnMissionStart ();
			ScoreManager.instance.Reset ();
		}
	}

	/// <summary>
	/// Replaces the active mission without completing it. It uses the same draw and save steps as
	/// UpdateNextMission, but it does not advance the mission number or check for completion.
	/// </summary>
	public void ChangeMission() {
		activeMission = GetNextMissionType ();
		activeMission.UpdateMissionGoal ();
		PlayerPrefs.SetString("ActiveMissionId", activeMission.GetId());
		PlayerPrefs.SetInt("ActiveMissionGoal", activeMission.GetCurrentMissionGoal());
		InitOnMissionStart ();
		ScoreManager.instance.Reset ();
		GoogleAnalyticsV4.instance.LogEvent ("MissionSkipped", "Success", string.Empty, 0);
	}

	// Update is called once per frame
	void Update () {
		// Only unpaused in-game time in missions mode counts toward totalTimeUsed.
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS && GameManager.instance.isInGame && !GameManager.instance.isGamePaused)
			totalTimeUsed += Time.deltaTime;
	}
}
