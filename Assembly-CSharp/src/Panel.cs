using UnityEngine;

/// <summary>
/// Base of the scene panels that are part of a scene rather than popups (LoginPanel).
/// </summary>
public class Panel : MonoBehaviour
{
}
