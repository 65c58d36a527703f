/*
 * Keeps a UI blob shadow under a rendered batter. Start records the renderer's width and a fixed
 * shadow height just below the line taken from BallManager. Each frame the shadow's X scale
 * follows the renderer's current width relative to that recorded width, and the shadow is centred
 * horizontally under the renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Batsman : MonoBehaviour
{

    private Renderer rend;
    float yPos;
    public Image blobShadow;
    float defaultWidth = 0;
    float defaultWidthOfBlob;

    void Start()
    {
        rend = GetComponent<Renderer>();
        // World Y 0.2 below the line, read once in Start, so later moves of the line are not
        // followed.
        yPos = BallManager.instance.tuppaLine.GetComponent<RectTransform>().position.y - 0.2f;

        defaultWidth = Mathf.Abs(rend.bounds.max.x - rend.bounds.min.x);
        defaultWidthOfBlob = blobShadow.GetComponent<RectTransform>().rect.width;

    }
    void OnDrawGizmosSelected()
    {
        rend = GetComponent<Renderer>();
        Vector3 center = rend.bounds.center;
        float radius = rend.bounds.extents.magnitude;
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(center, radius);
    }

    void Update()
    {
        float newWidth = Mathf.Abs(rend.bounds.max.x - rend.bounds.min.x);

        // Example: the width grows from 2 to 2.5, so f = 1.25 × 0.8 = 1.0. At the recorded width
        // the shadow sits at 0.8 scale. A recorded width of 0 gives an infinite or NaN scale.
        float f = (newWidth / defaultWidth) * 0.8f;


        blobShadow.GetComponent<RectTransform>().localScale = new Vector3(f, blobShadow.GetComponent<RectTransform>().localScale.y, blobShadow.GetComponent<RectTransform>().localScale.z);
        blobShadow.GetComponent<RectTransform>().position = new Vector3(rend.bounds.center.x, yPos, blobShadow.GetComponent<RectTransform>().position.z);
    }
}
