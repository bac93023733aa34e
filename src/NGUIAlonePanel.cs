using System.Collections.Generic;
using UnityEngine;
using Saber.Constant;

/// <summary>
/// The result of a solo mission: info["1"] is true for a win.
/// </summary>
public class NGUIAlonePanel : MonoBehaviour
{
    public UILabel result;
    bool win;
    public void setInfo(Dictionary<string, object> info)
    {
        win = (bool)info["1"];
        result.text = win ? "MISSION COMPLETE" : "MISSION FAILED";
    }
    /// <summary>
    /// Plays the next level after a win, the same one after a loss. 40 levels: ten scenes of four.
    /// </summary>
    public void nextBattle()
    {
        MyEnvironment environment = MyEnvironment.GetInstance();
        if (win && environment.Level < 40)
        {
            environment.Level++;
            environment.scene = (environment.Level - 1) / 4;
        }
        MainButton.instance.Change(MainUIStatus.Playing);
    }
}
