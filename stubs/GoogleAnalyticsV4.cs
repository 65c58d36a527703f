// Stand-in for the Google Analytics plug-in: events and screens are written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance = null;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }
}
