/*
 * Holds the current challenge target across scene loads. SetChallenge rolls a new run and wicket
 * target only when shouldUpdateChallenge is set. Update ends the game in challenge mode once runs
 * reach the target, marks the challenge done, and flags a fresh roll for next time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeManager : MonoBehaviour
{
	#region Variables
	public static ChallengeManager instance = null;
	[HideInInspector]
	public int currentChallengeRuns;
	[HideInInspector]
	public int currentChallengeWickets;
	[HideInInspector]
	public bool isChallengeDone;
	[HideInInspector]
	public TeamSelectionManager.TEAMS currentTeam;
	[HideInInspector]
	public TeamSelectionManager.TEAMS opponentTeam;
	[HideInInspector]
	public bool shouldUpdateChallenge = true;
	#endregion

	void Awake()
	{
		DontDestroyOnLoad(this);
		instance = this;
	}

	public string GetChallengeDes()
	{
		return "Need " + currentChallengeRuns + " with " + currentChallengeWickets + " batters in hand";
	}

	public void SetChallenge()
	{
		ScoreManager.instance.wicketsDownSinceChallengeStarted = 0;
		isChallengeDone = false;
		// When the flag is false, the previous target is reused, so a failed challenge is offered
		// again unchanged.
		if(shouldUpdateChallenge == true)
		{
			shouldUpdateChallenge = false;
			// Integer Range leaves out the upper bound, so runs fall between 15 and 49 and wickets
			// between 1 and 3.
			currentChallengeRuns = Random.Range(15, 50);
			currentChallengeWickets = Random.Range(1, 4);
		}
	}

	void Update()
	{
		if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
		{
			if(GameManager.instance.isInGame && ScoreManager.instance.levelRuns >= currentChallengeRuns)
			{
				// This guard makes GameOver fire only once per completion, even though the runs
				// stay at or above the target on later frames.
				if(isChallengeDone == false)
				{
					shouldUpdateChallenge = true;
					isChallengeDone = true;
					DotsManager.instance.GameOver();
				}
			}
		}
	}
}
