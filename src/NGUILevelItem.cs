using UnityEngine;

/// <summary>
/// One of the four levels of the scene on show; index is its place in the scene, from 1.
/// </summary>
public class NGUILevelItem : MonoBehaviour
{
    public int index;
    public void click()
    {
        MyEnvironment environment = MyEnvironment.GetInstance();
        environment.Level = environment.scene * 4 + index;
    }
}
