using UnityEngine;

public class NGUIVideoReward : MonoBehaviour
{
    public UILabel reward;
    /// <summary>
    /// type 1: the video was watched from the refill screen, for fuel; 0: anywhere else, for silver.
    /// </summary>
    public void On(int type)
    {
        reward.text = type == 1 ? "Fuel" : "Silver";
    }
}
