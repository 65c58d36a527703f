using UnityEngine;
using UnityEngine.EventSystems;

public class Team : MonoBehaviour{


	public TeamSelectionManager.TEAMS team;


	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// The class does not implement IPointerClickHandler, so this runs only when wired to a UI
	/// event.
	/// </summary>
	public void OnPointerClick()
	{
		TeamSelectionManager.instance.TeamSelected (team);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
