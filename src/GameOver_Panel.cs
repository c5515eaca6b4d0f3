using UnityEngine;

/// <summary>
/// The game-over screen. Only its object is used.
/// </summary>
public class GameOver_Panel : MonoBehaviour {
}
