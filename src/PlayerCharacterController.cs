using UnityEngine;

/// <summary>
/// Marks the player: the health bar finds it and pickups hand it on.
/// </summary>
public class PlayerCharacterController : MonoBehaviour
{

}
