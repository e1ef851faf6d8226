namespace GoogleMobileAds.Api {
  /// <summary>
  /// Native ad type describing the underlying template the ad uses.
  /// </summary>
  public enum NativeAdType {
    // Google Custom Native template ads.
    // This ad type is to display Google's custom native ad format.
    CustomTemplate
  }
}
