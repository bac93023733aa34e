using UnityEngine;

/// <summary>
/// A ship model on show, with its camera points for UpgradeCm.
/// </summary>
public class ShipShow : MonoBehaviour
{
    public Transform[] cams;
}
