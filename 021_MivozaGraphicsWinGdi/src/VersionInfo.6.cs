namespace Mivoza.Graphics.Win.Gdi {
  internal class VersionInfo {

    /// <summary>
    /// File version string; it matches ProductVersion.
    /// </summary>
    const string FileVersion = "14.0.3";

    /// <summary>

    /// Assembly version: "14.0.3.0".

    /// </summary>

    internal const string AssemblyVersion = "14.0.3.0";

    /// <summary>

    /// Product version: "14.0.3".

    /// </summary>

    internal const string ProductVersion = "14.0.3";

  }

}
