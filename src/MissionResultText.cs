using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a description Text reference; its lifecycle methods do nothing.
/// </summary>
public class MissionResultText : MonoBehaviour {
	public Text missionDes;
	// Use this for initialization
	void Start () {
	}

	void OnEnable() {

	}

	// Update is called once per frame
	void Update () {
	}
}
