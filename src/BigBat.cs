/*
 * Keeps this object on the bat's world position and rotation every frame and passes its trigger
 * entries to the bat's Bat component, so this collider can register hits for the bat.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigBat : MonoBehaviour
{
    public Transform originalBatTransform;

    void Start()
    {

    }

    void OnEnable()
    {
    }

    void OnTriggerEnter(Collider c)
    {
        Debug.LogError("OnTriggerEnter:" + c.gameObject.name);
        // originalBatTransform must carry a Bat component.
        originalBatTransform.GetComponent<Bat>().MyOnTriggerEnter(c);
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position = originalBatTransform.position;
        gameObject.transform.rotation = originalBatTransform.rotation;
    }
}
