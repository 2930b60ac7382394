/*
 * Lists three tracked events: in-app purchases, interstitial ad views and rewarded ad views.
 */
namespace Percent.Event {
    public enum TrackerEventType {
        IN_APP_PURCHASE,
        SEE_ADS_INTERSTITIAL,
        SEE_ADS_REWARD,
    }
}
