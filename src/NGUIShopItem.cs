/*
 * Clicking makes its ship number, 1 to 16, the shop's chosen ship.
 */
using UnityEngine;

public class NGUIShopItem : MonoBehaviour
{
    public int num;
    public void click()
    {
        MyEnvironment.GetInstance().shop_ship = num;
    }
}
