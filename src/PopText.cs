using UnityEngine;

/// <summary>
/// A message shown for some seconds on its own UILabel.
/// </summary>
public class PopText : MonoBehaviour
{
    float left;
    public void show(string text, float seconds)
    {
        GetComponent<UILabel>().text = text;
        left = seconds;
        gameObject.SetActiveRecursive(true);
    }
    void Update()
    {
        left -= Time.deltaTime;
        if (left <= 0)
        {
            gameObject.SetActiveRecursive(false);
        }
    }
}
