/*
 * Each time the panel is enabled, it fills in the rate-us text from remote config, so it shows the
 * latest activated value. On request it opens the more-games address taken from remote config.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPopUpPanel : MonoBehaviour
{

    public Text rateUsText;

    // Use this for initialization
    void OnEnable()
    {
        rateUsText.text = FirebaseRemoteConfigManager.instance.GetRemoteConfigStringVal(FirebaseRemoteConfigManager.RATE_US_TEXT);
    }

    void Start()
    {

    }

    public void MoreGamesPressed()
    {
        Application.OpenURL(FirebaseRemoteConfigManager.instance.GetRemoteConfigStringVal(FirebaseRemoteConfigManager.MORE_GAMES_LINK));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
