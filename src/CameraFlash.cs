/*
 * Each time this object is enabled, it waits a random 0.1 to 0.6 seconds, shows its Image for 0.2
 * seconds, and then deactivates its own GameObject. Enabling it again triggers another flash.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CameraFlash : MonoBehaviour
{
    Image flashImage;

    void Awake()
    {
        flashImage = GetComponent<Image>();
        flashImage.enabled = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        StartCoroutine(ShowFlashAnim());
    }

    void OnDisable()
    {
        // Hides the image if the object is turned off before the coroutine hides it.
        flashImage.enabled = false;
    }

    IEnumerator ShowFlashAnim()
    {
        float startDelay = Random.Range(0.1f, 0.6f);
        yield return new WaitForSeconds(startDelay);
        flashImage.enabled = true;
        yield return new WaitForSeconds(.2f);
        flashImage.enabled = false;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
