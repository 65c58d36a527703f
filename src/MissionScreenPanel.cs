/*
 * Drives the mission briefing panel. Enabling it calls UpdateNextMission, which keeps an
 * unfinished mission or draws a new one, then shows the mission number out of 1000, its
 * description, total cash and a cross-promotion image. The player can continue to loading, go back
 * to mode selection, or skip the mission either for 250 cash or by watching a rewarded video. Both
 * skips call ChangeMission and refresh the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionScreenPanel : MonoBehaviour {

	public static MissionScreenPanel instance = null;
	public GameObject loadingPanel;
	public GameObject gameModeSelectionPanel;
	public Text missionDesText;
	public Text missionTitleText;
	public Text totalCashText;
	AdItem adItem;
	public GameObject myGameButton;
	public GameObject indicator;
	void Awake() {
		instance = this;
	}

	public void MyGameClicked() {
		Application.OpenURL (adItem.clickLink);
		GoogleAnalyticsV4.instance.LogEvent ("MyCrossPromotionPressed", "AdClicked", string.Empty, 0);
	}

	/// <summary>
	/// UpdateNextMission must run before the labels are filled, because it sets the activeMission
	/// that is read just below.
	/// </summary>
	void OnEnable() {
		GoogleAnalyticsV4.instance.LogScreen ("Mission Display Panel");
		MissionManager.instance.UpdateNextMission ();
		missionTitleText.text = "Mission : " +  MissionManager.instance.GetCurrentMissionNumber().ToString() + "/1000";
		missionDesText.text = "Mission : " +  MissionManager.instance.activeMission.GetMissionDescription();
		totalCashText.text = GeneralManager.instance.GetTotalCash ().ToString ();

		adItem = MyCrossPromotion.instance.GetInplayAdObject ();
		if (adItem.squareImage != null) {
			var myGameSprite = Sprite.Create (adItem.squareImage, new Rect (0, 0, adItem.squareImage.width, adItem.squareImage.height), Vector2.zero);
			myGameButton.GetComponent <Image> ().sprite = myGameSprite;
		}
	}

	public void MissionScreenContinuePressed() {
		loadingPanel.SetActive (true);
		gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "Continue", string.Empty, 0);
	}

	public void MissionScreenBackPressed() {
		gameModeSelectionPanel.SetActive (true);
		gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "Back", string.Empty, 0);
	}

	/// <summary>
	/// Applies a video skip by drawing a new mission and refreshing the labels. The mission number
	/// stays the same because ChangeMission does not advance it.
	/// </summary>
	public void UpdateMission() {
		MissionManager.instance.ChangeMission ();
		missionTitleText.text = "Mission : " +  MissionManager.instance.GetCurrentMissionNumber().ToString() + "/1000";
		missionDesText.text = "Mission : " +  MissionManager.instance.activeMission.GetMissionDescription();
		GameManager.instance.ShowGenericNotification ("Mission updated", 2.0f);
		GoogleAnalyticsV4.instance.LogEvent ("MissionSkipOptions", "SkippedByWatchingVideo", string.Empty, 0);
	}

	public void SkipMissionByVideo() {
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "SkipBydVideoPressed", string.Empty, 0);
		// Without a loaded video nothing is skipped; the analytics event records whether internet
		// was available at that moment.
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.SKIP_MISSION);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "MissionSkip", string.Empty, 0);
		} else {
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2.0f);
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "MissionSkip", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "MissionSkip", string.Empty, 0);
			}
		}
	}

	public void SkipMission() {
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "SkipByCashPressed", string.Empty, 0);
		// Cash is checked and deducted before the mission changes, so 249 cash refuses the skip
		// and 250 leaves 0.
		if (GeneralManager.instance.GetTotalCash () >= 250) {
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - 250);
			MissionManager.instance.ChangeMission ();
			missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber().ToString() + "/1000";
			missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();
			GoogleAnalyticsV4.instance.LogEvent ("MissionSkipOptions", "SkippedByCash", string.Empty, 0);
		} else {
			GameManager.instance.ShowGenericNotification ("No enough cash", 2.0f);
		}
	}

	/// <summary>
	/// Frame counter that throttles the cash label, which is refreshed once every 21 frames, when
	/// the counter passes 20.
	/// </summary>
	int counter = 0;
	// Update is called once per frame
	void Update () {
		counter++;
		if (counter > 20) {
			totalCashText.text = GeneralManager.instance.GetTotalCash ().ToString ();
			counter = 0;
		}
		// The indicator tracks rewarded-video availability every frame, so it shows whenever a
		// video skip is possible.
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			indicator.SetActive (true);
		} else {
			indicator.SetActive (false);
		}
	}
}
