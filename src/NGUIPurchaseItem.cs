/*
 * Clicking buys its product; the host sets 1 for silver and 2 for gold.
 */
using UnityEngine;

public class NGUIPurchaseItem : MonoBehaviour
{
    public int product;
    public void purchase()
    {
        testAndroid.purchase(product);
    }
}
