using UnityEngine;

/// <summary>
/// The choice of game mode. Only its object is used.
/// </summary>
public class ModeGame_Panel : MonoBehaviour {
}
