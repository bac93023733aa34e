/*
 * Writes a rank bonus and the rank that earned it onto two labels.
 */
using UnityEngine;

public class NGUIRankBonusPanel : MonoBehaviour
{
    public UILabel bonus_label, rank_label;
    public void On(int bonus, int rank)
    {
        bonus_label.text = "" + bonus;
        rank_label.text = "" + rank;
    }
}
