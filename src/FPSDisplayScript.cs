using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{
    private float timeA;
    public int fps, lastFPS;
    public GUIStyle textStyle;

    // Use this for initialization
    void Start()
    {
        timeA = Time.time;
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // Counts frames within each window of about one second.
        if (Time.time - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The frame that closes the window skips the increment, so it is added here.
            lastFPS = fps + 1;
            timeA = Time.time;
            fps = 0;
        }
    }

    //Simple GUI FPS Counter at the top left corner of the screen
    void OnGUI()
    {
        GUI.Label(new Rect(50, 100, 30, 30), string.Empty + lastFPS);
    }
}
