using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result of a pvp battle: info["win"] above 0 is a win.
/// </summary>
public class NGUIStatementPanel : MonoBehaviour
{
    public UILabel result;
    public void Show(Dictionary<string, object> info)
    {
        result.text = (int)info["win"] > 0 ? "VICTORY" : "DEFEAT";
    }
}
