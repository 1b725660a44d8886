// Stand-in for the Google Mobile Ads plug-in: ad services are not rebuilt, no ad is ever loaded here;
// calls are logged.
using System;
using UnityEngine;

public enum GADBannerSize {
    BANNER = 1,
}
public enum GADInAppResolution {
    VIEWED = 0,
}

public interface GoogleMobileAdBanner {
    void Hide();
    void Refresh();
    void Show();
    int height { get; }
    bool IsLoaded { get; }
    bool IsOnScreen { get; }
    Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
    bool ShowOnLoad { get; set; }
}

public class GoogleMobileAd {
    private class TBanner : GoogleMobileAdBanner {
        public void Hide() {
            Debug.Log("GoogleMobileAd: banner hide");
        }
        public void Refresh() {
            Debug.Log("GoogleMobileAd: banner refresh, no ad");
        }
        public void Show() {
            Debug.Log("GoogleMobileAd: banner show, no ad");
        }
        public int height { get { return 0; } }
        /// <summary>
        /// IsLoaded and IsOnScreen are always false in this stub and OnLoadedAction is never
        /// called, unlike the plug-in, whose banner loads an ad and then fires its loaded action.
        /// </summary>
        public bool IsLoaded { get { return false; } }
        public bool IsOnScreen { get { return false; } }
        public Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
        public bool ShowOnLoad { get; set; }
    }

    public static bool IsInited { get; private set; }
    public static Action<string> OnAdInAppRequest = delegate { };

    public static void Init() {
        IsInited = true;
        Debug.Log("GoogleMobileAd: init");
    }
    public static void AddKeyword(string keyword) {
        Debug.Log("GoogleMobileAd: keyword " + keyword);
    }
    public static void AddTestDevice(string deviceId) {
        Debug.Log("GoogleMobileAd: test device " + deviceId);
    }
    public static void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) {
        Debug.Log("GoogleMobileAd: child directed " + tagForChildDirectedTreatment);
    }
    public static void SetBannersUnitID(string android_unit_id, string ios_unit_id, string wp8_unit_id) {
        Debug.Log("GoogleMobileAd: banner unit " + android_unit_id);
    }
    public static void SetInterstisialsUnitID(string android_unit_id, string ios_unit_id, string wp8_unit_id) {
        Debug.Log("GoogleMobileAd: interstitial unit " + android_unit_id);
    }
    public static void RecordInAppResolution(GADInAppResolution resolution) {
        Debug.Log("GoogleMobileAd: in-app resolution " + resolution);
    }
    public static void LoadInterstitialAd() {
        Debug.Log("GoogleMobileAd: load interstitial, no ad");
    }
    public static void ShowInterstitialAd() {
        Debug.Log("GoogleMobileAd: show interstitial, no ad");
    }
    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
        Debug.Log("GoogleMobileAd: banner " + size + " at " + anchor);
        return new TBanner();
    }
}
