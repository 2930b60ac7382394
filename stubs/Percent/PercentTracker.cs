// Stands in for Percent's event tracker: tracking events are logged, nothing is sent.
using UnityEngine;

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerInAppPurchase(string inappCode)
        {
            Debug.Log("PercentTracker: in-app purchase " + inappCode);
        }

        public void triggerSeeAdsInterstitial()
        {
            Debug.Log("PercentTracker: interstitial seen");
        }

        public void triggerSeeAdsReward()
        {
            Debug.Log("PercentTracker: rewarded ad seen");
        }
    }
}
