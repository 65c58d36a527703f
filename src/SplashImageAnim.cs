/*
 * Plays a short pop-in each time the object is activated: OnEnable resets the scale to 0.3, Update
 * grows it by one unit per second of frame time, and once more than 0.2 s have passed the object
 * deactivates itself at a scale of about 0.5.
 */
using UnityEngine;

public class SplashImageAnim : MonoBehaviour
{

    private const float ANIM_DURATION = 0.2f;
    private float elapsedTime;
    private float initialScale = 0.3f;
    private float scale;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        elapsedTime = 0f;
        this.transform.localScale = new Vector3(initialScale, initialScale, initialScale);
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        this.transform.localScale = new Vector3(initialScale + elapsedTime, initialScale + elapsedTime, initialScale + elapsedTime);

        if (elapsedTime > ANIM_DURATION)
        {
            this.gameObject.SetActive(false);
        }
    }


}
