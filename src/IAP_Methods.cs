/*
 * Holds the coin-purchased and remove-ads popups, which other scripts reach through instance; the
 * first IAP_Methods to wake sets instance.
 */
using UnityEngine;

public class IAP_Methods : MonoBehaviour
{
    public static IAP_Methods instance;
    public GameObject coinPurchasedGo;
    public GameObject removeAdsGo;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
