using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ring marks where the coming ball will pitch. It waits at ORIGINAL_POS between balls.
/// </summary>
public class RingManager : MonoBehaviour
{
    public static RingManager instance = null;
    public Image ring;
    [HideInInspector]
    public Vector3 ORIGINAL_POS;

    /// <summary>
    /// GameManager must be awake first, since the x comes from its RING_ORIGINAL_X_POS. The y and z
    /// are kept from where the ring sits in the scene.
    /// </summary>
    void Awake()
    {
        instance = this;
        ORIGINAL_POS = new Vector3(GameManager.instance.RING_ORIGINAL_X_POS, ring.rectTransform.position.y, ring.rectTransform.position.z);
    }

    public void FixTuppaPoint(Vector3 p)
    {
        ring.rectTransform.position = new Vector3(p.x, p.y, ring.rectTransform.position.z);
    }

    public void ResetRing()
    {
        ring.rectTransform.position = ORIGINAL_POS;
    }
}
