using UnityEngine;

public class ColorForPantShirt : MonoBehaviour {

	[HideInInspector]
	public Color colorForPant;
	[HideInInspector]
	public Color colorForShirt;

	// Use this for initialization
	void Start () {

	}

	void OnEnable ()
	{
			// Runs on every enable; needs three or more materials and BatsManManager.instance
			// already set.
			GetComponent<Renderer> ().materials [1].SetColor("_Color",BatsManManager.instance.GetBatsManColor());
			GetComponent<Renderer> ().materials [2].SetColor ("_Color",BatsManManager.instance.GetBatsManColor());
	}
	// Update is called once per frame
	void Update () {
	
	}
}
