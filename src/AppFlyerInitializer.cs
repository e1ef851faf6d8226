/*
 * Sets the AppsFlyer key and app ID, then starts tracking with callbacks sent to
 * AppsFlyerTrackerCallbacks.
 */
using UnityEngine;

public class AppFlyerInitializer : MonoBehaviour {

    void Start () 
    {
        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID ("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks"); 
    }
    
}
