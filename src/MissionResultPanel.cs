/*
 * Runs the mission result screen. When enabled, it shows either the completed or the failed set of
 * texts and adds the completion cash reward. It also adds this session's score to a cumulative
 * TotalScore, fills the cross-promotion button image and bumps the game-play counter. Play again
 * shows an interstitial ad once the ad interval has passed, then returns to the challenge screen.
 * The share methods post a text to Facebook or send a PNG of the screen through an Android share
 * intent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class MissionResultPanel : MonoBehaviour {

	public GameObject challengeScreenPanel;
	public GameObject gamePanel;
	public Text totalScoreText;
	public Text totalCashText;
	public Text CashEarnedText;
	public GameObject Parent3DObject;
	public Text completionStatusText;

	public Text bravoText;
	public Text youDidItText;
	public Text playeMoreText;

	public Text oopsText;
	public Text badluckText;
	public Text tryNextTimeText;
	/// <summary>
	/// Fetched in OnEnable. MyGameClicked opens its link, so it is set only after the panel has
	/// been enabled.
	/// </summary>
	AdItem adItem;

	public GameObject myGameButton;

	// Use this for initialization
	void Start () {
	}

	public void MyGameClicked() {
		Application.OpenURL (adItem.clickLink);
		GoogleAnalyticsV4.instance.LogEvent ("MyCrossPromotionPressed", "AdClicked", string.Empty, 0);
	}

	/// <summary>
	/// An ad is shown only when the time since the last ad reaches the remote-config interval and
	/// an ad is loaded; the half-second wait lets it appear before this panel is hidden. With no
	/// ad, the panel switch happens in the same frame.
	/// </summary>
	IEnumerator ShowAdAndThenLoading() {
		if (GeneralManager.instance.lastAdTime >= FirebaseRemoteConfigManager.instance.GetRemoteConfigIntVal(FirebaseRemoteConfigManager.SECONDS_INTERVAL_IN_2_ADS)) {
			if (GeneralManager.instance.IsInterstitialAdLoaded ()) {
				GeneralManager.instance.ShowInterstitial ();
				yield return new WaitForSeconds (0.5f);
			}
		}
		DotsManager.instance.CheckRateUsLogic ();
		GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "PlayAgain", string.Empty, 0);
		challengeScreenPanel.SetActive (true);
		gameObject.SetActive (false);
		gamePanel.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		yield return null;
	}

	public void ShowLoadningOnPlayAgain () {
		StartCoroutine (ShowAdAndThenLoading());
	}

	void OnEnable() {
		adItem = MyCrossPromotion.instance.GetInplayAdObject ();
		// Without a downloaded square image, the button keeps its existing sprite.
		if (adItem.squareImage != null) {
			var myGameSprite = Sprite.Create (adItem.squareImage, new Rect (0, 0, adItem.squareImage.width, adItem.squareImage.height), Vector2.zero);
			myGameButton.GetComponent <Image> ().sprite = myGameSprite;
		}

		GoogleAnalyticsV4.instance.LogScreen ("MissionResult");
		oopsText.gameObject.SetActive(false);
		badluckText.gameObject.SetActive(false);
		tryNextTimeText.gameObject.SetActive(false);
		bravoText.gameObject.SetActive(false);
		youDidItText.gameObject.SetActive(false);
		playeMoreText.gameObject.SetActive(false);
		// The completed and failed branches each turn on their own three texts, after all six were
		// hidden above.
		if (MissionManager.instance.isActiveMissionCompleted) {
			completionStatusText.color = new Color (0, 202.0f / 255.0f, 246.0f / 255.0f);
			completionStatusText.text = "MISSON COMPLETED";
			bravoText.gameObject.SetActive(true);
			youDidItText.gameObject.SetActive(true);
			playeMoreText.gameObject.SetActive(true);
			GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "MissionCompleted", string.Empty, 0);
			CashEarnedText.text = "Cash Rewarded:" + GameManager.REWARD_CASH_ON_MISSION_COMPLETION.ToString();
			// The reward is added on every enable while isActiveMissionCompleted is true;
			// InitOnMissionStart clears that flag when the next mission begins.
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + GameManager.REWARD_CASH_ON_MISSION_COMPLETION);
		} else {
			GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "MissionFailed", string.Empty, 0);
			completionStatusText.color = Color.red;
			completionStatusText.text = "MISSION NOT COMPLETED";
			oopsText.gameObject.SetActive(true);
			badluckText.gameObject.SetActive(true);
			tryNextTimeText.gameObject.SetActive(true);
			CashEarnedText.text = "Cash Rewarded:0";
		}

		Parent3DObject.SetActive (false);
		// Average is runs per 100 balls; score is that times runs. Example: 40 runs in 20 balls
		// gives 200 * 40 = 8000. Zero balls gives 0.
		float avg = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : 100.0f / ScoreManager.instance.numOfBallPlayedinSession * ScoreManager.instance.levelRuns;
		int score = (int)(avg * ScoreManager.instance.levelRuns);
		// Score accumulates across sessions in TotalScore; the label shows the new total, not this
		// session's score.
		PlayerPrefs.SetInt ("TotalScore", PlayerPrefs.GetInt ("TotalScore", 0) + score);
		totalScoreText.text = PlayerPrefs.GetInt ("TotalScore", 0).ToString();
		GameManager.instance.UpdateGamePlayCounter ();
	}

	public void ShareScreenshot() {
		GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "ShareFB", string.Empty, 0);
		string shareText;
		// A failed mission shares the lifetime TotalRuns; a completed one also names the mission
		// description.
		if (!MissionManager.instance.isActiveMissionCompleted) {
			shareText = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
		} else {
			shareText = "I completed Mission '" +  MissionManager.instance.activeMission.GetMissionDescription() + "' in 'Cricket Challenge T20 - Multiplayer' and won against all odds. My Total Runs are:" +  PlayerPrefs.GetInt("TotalRuns", 0);
		}
		GeneralManager.instance.ShareOnFacebook (shareText, true, false, false);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	bool isProcessing;
	void Update () {
		totalCashText.text = GeneralManager.instance.GetTotalCash ().ToString();
	}

	public IEnumerator ShareScreenshot1() {		
		isProcessing = true;

		yield return new WaitForEndOfFrame();
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);

		if(!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");
			intentObject.Call<AndroidJavaObject>("setType", "image/png");

			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}

		isProcessing = false;
		GetComponent<GUITexture>().enabled = true;
	}
}
