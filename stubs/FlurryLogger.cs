// Stand-in for the Flurry analytics service (not rebuilt): each event is printed with its value.
using System;

public class FlurryLogger
{
    static void Log(string name, object value = null) { Console.WriteLine("flurry: " + name + " " + value); }

    public void Ship_Purchase(string ship) { Log("Ship_Purchase", ship); }
    public void VideoWatch(int type) { Log("VideoWatch", type); }
    public void DailyBonus_Open(int day) { Log("DailyBonus_Open", day); }
    public void LimitedOffer_Open(int hour_left) { Log("LimitedOffer_Open", hour_left); }
    public void PVP_Click() { Log("PVP_Click"); }
    public void PVP_Register() { Log("PVP_Register"); }
    public void Level_Play_Replay(int level) { Log("Level_Play_Replay", level); }
    public void Level_Click() { Log("Level_Click"); }
    public void Coins_Open(string from) { Log("Coins_Open", from); }
    public void Golds_Open(string from) { Log("Golds_Open", from); }
}
