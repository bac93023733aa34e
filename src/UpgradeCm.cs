using UnityEngine;

/// <summary>
/// Moves the camera between the ship's two camera points: cams[0] the main view, cams[1] the upgrade view.
/// </summary>
public class UpgradeCm : MonoBehaviour
{
    public Transform[] cams;
    public bool upgrade_view;
    public void move()
    {
        upgrade_view = !upgrade_view;
        Transform to = cams[upgrade_view ? 1 : 0];
        transform.position = to.position;
        transform.eulerAngles = to.eulerAngles;
    }
}
