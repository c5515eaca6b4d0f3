using UnityEngine;

/// <summary>
/// The notice that no rotations are left. Only its object is used.
/// </summary>
public class Rotation_Panel : MonoBehaviour {
}
