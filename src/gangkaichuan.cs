using UnityEngine;

/// <summary>
/// The camera's distance from the ship on show.
/// </summary>
public class gangkaichuan : MonoBehaviour
{
    public float juli;
}
