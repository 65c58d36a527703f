using UnityEngine;

/// <summary>
/// The screen shown while a real-time opponent is awaited; MultiplayerManager only holds it.
/// </summary>
public class OpponentWaitingScreen : MonoBehaviour {
}
