using UnityEngine;

public static class GameObjectExtension
{
    public static GameObject SetActiveRecursive(this GameObject go, bool state) {
        // Unity's overloaded == also treats destroyed objects as null, returning them unchanged.
        if (go == null) {
            return go;
        }
        go.SetActiveRecursively(state);
        return go;
    }
}
