using System;

namespace GoogleMobileAds.Api {
  /// <summary>
  /// Enum describing the position of a banner ad.
  /// </summary>
  public enum AdPosition {
    /// <summary>
    /// Fixed banner anchors. Top is the first member and the default.
    /// </summary>
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center,
  }
}
