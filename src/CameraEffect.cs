using UnityEngine;

/// <summary>
/// The camera effect over a ship that is not yet had.
/// </summary>
public class CameraEffect : MonoBehaviour
{
    public void On()
    {
        enabled = true;
    }
    public void Close()
    {
        enabled = false;
    }
}
