using UnityEngine;

/// <summary>
/// The title bar: silver, gold and fuel.
/// </summary>
public class NGUIResourcesTitle : MonoBehaviour
{
    public UILabel silver, gold, fuel;
    public void Change()
    {
        MyEnvironment environment = MyEnvironment.GetInstance();
        silver.text = "" + environment.Cash_1;
        gold.text = "" + environment.Cash_2;
        fuel.text = environment.Energy + "/10";
    }
}
