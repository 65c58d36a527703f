/*
 * Each frame copies three power-up counts from PlayerPrefs into their labels, showing 0 for any
 * key not yet stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoosePowerUps : MonoBehaviour {
    public Text powerUpSpringBatCount;
    public Text powerUpNoWicketCount;
    public Text powerUp2XCount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Only the spring-bat label is null-checked; the other two labels must be assigned
        // whenever it is.
        if (powerUpSpringBatCount != null)
        {
            powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0) + "";
            powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0) + "";
            powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0) + "";
        }
    }
}
