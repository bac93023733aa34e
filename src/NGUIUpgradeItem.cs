/*
 * Clicking makes its system, 0 to 3, the chosen system for upgrading.
 */
using UnityEngine;

public class NGUIUpgradeItem : MonoBehaviour
{
    public int system;
    public void OnClick()
    {
        MyEnvironment.GetInstance().ChosedSystem = system;
    }
}
