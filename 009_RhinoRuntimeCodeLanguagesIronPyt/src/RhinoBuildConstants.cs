/*
 * Holds build-wide constants: version parts, build time, release and license flags, a tracking
 * identifier placeholder, a registry root and license GUIDs.
 */
using System;

internal static class RhinoBuildConstants
{
  public const string VERSION_STRING = "8.36.26296.17001";
  public const string MAJOR_MINOR_VERSION_STRING = "8.36";
  public const string MAJOR_VERSION_STRING = "8";
  public const int MAJOR_VERSION = 8;
  public const int MINOR_VERSION = 36;
  public const int YEAR = 2026;
  public const int MONTH = 10;
  public const int DAY_OF_MONTH = 23;
  public const int HOUR = 17;
  public const int MINUTE = 0;
  public const bool PRE_RELEASE = false;
  public const bool USE_COMMERCIAL_LICENSE = true;
  public const string GoogleAnalyticsRhinoTrackingID = "<GOOGLE_ANALYTICS_TRACKING_ID>";

  public static string RegistryRoot
  {
    get
    {
      // The path includes the major version, so each major version reads its own registry key.
      return string.Format(@"Software\TelteRa\Rhinoceros\{0}.0",MAJOR_VERSION);
    }
  }
  

  public static readonly Guid LICENSE_GUID_V7_COMMERCIAL = new Guid("59FF75C9-9C71-4EF8-A290-6B590F3FC63A");
  public static readonly Guid LICENSE_GUID_V8_COMMERCIAL = new Guid("868C63F5-3760-4A45-8600-5399CC57B47C");
  public static readonly Guid LICENSE_GUID_V6_WIP = new Guid("06BB1079-5A56-47A1-AD6D-0B45183D894B");

  /// <summary>
  /// These aliases let callers ask for the current and previous license without naming a specific
  /// version.
  /// </summary>
  public static readonly Guid LICENSE_GUID_THIS_VERSION = LICENSE_GUID_V8_COMMERCIAL;
  public static readonly Guid LICENSE_GUID_PREV_VERSION = LICENSE_GUID_V7_COMMERCIAL;
}
