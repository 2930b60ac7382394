// Stands in for Percent's CrossPromotion service: no server, so no extra data and no promotion is ever loaded.
using System;
using Boomlagoon.JSON;
using UnityEngine;

namespace Percent
{
    public class CrossPromotion : MonoBehaviour
    {
        public static CrossPromotion instance;

        public event Action<bool> onLoadData;

        public static JSONObject ExtraData
        {
            get { return null; }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(this);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            Debug.Log("CrossPromotion: no server, no data loaded");
            if (onLoadData != null)
                onLoadData(false);
        }

        public static bool isInterstitialShowable()
        {
            return true;
        }

        public static void reportShowInterstitial()
        {
            Debug.Log("CrossPromotion: interstitial shown");
        }

        public static void addShowAdsToQueue()
        {
            Debug.Log("CrossPromotion: promotion queued, none loaded");
        }

        public static void showPrivacyWindow(bool isFirstScreen = false)
        {
            Debug.Log("CrossPromotion: privacy window");
        }
    }
}
