/*
 * Holds one object per scene name in a static dictionary, so one scene can leave values for
 * another to read; setting a name again replaces its value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parameters that one scene leaves for another, by scene name.
/// </summary>
public static class sceneManager
{
    private static Dictionary<string, object> scene_params = new Dictionary<string, object>();
    public static void SetSceneParams(string scene, object value)
    {
        scene_params[scene] = value;
    }
    public static object GetSceneParams(string scene)
    {
        object value;
        // A name that was never set, or was removed, leaves value null.
        scene_params.TryGetValue(scene, out value);
        return value;
    }
    public static void RemoveSceneParams(string scene)
    {
        scene_params.Remove(scene);
    }
    public static string CurrentSceneName()
    {
        return Application.loadedLevelName;
    }
}
