using UnityEngine;

/// <summary>
/// A ship button of the ship lists; num is the ship's place in MainButton.ship_names, from 1.
/// </summary>
public class NGUIShipItem : MonoBehaviour
{
    public int num;
    public void OnEnable()
    {
        GetComponent<UISprite>().spriteName = MainButton.ship_names[num - 1];
    }
    public void Click()
    {
        MyEnvironment.GetInstance().Ship = num;
    }
}
