using UnityEngine;

/// <summary>
/// Marks an object whose presses and drags turn the camera.
/// </summary>
public class DragAndPress : MonoBehaviour
{
    public bool press;
    public bool drag;
}
