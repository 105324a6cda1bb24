namespace Mivoza.Graphics.Win.Gdi
{
  /// <summary>
  /// Holds the version numbers of the library.
  /// </summary>
  internal class AssemblyVersionInfo
  {
    /// <summary>
    /// Product and file versions share one value, while the assembly version adds a fourth part of
    /// zero.
    /// </summary>
    private const string ProductVersion = "14.1.0";
    internal const string AssemblyVersion = "14.1.0.0";
    internal const string FileVersion = "14.1.0";

    /// <summary>
    /// Create a new instance of the AssemblyVersionInfo class.
    /// </summary>
    public AssemblyVersionInfo() { }
  }
}
