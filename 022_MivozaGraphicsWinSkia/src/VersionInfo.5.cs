namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Holds version information.
    /// </summary>
    internal class VersionInfo
    {
		/// <summary>
		/// The product version.
		/// </summary>
		const string productVersion = "15.1.1";
		/// <summary>
		/// The assembly version.
		/// </summary>
		internal const string assemblyVersion = "15.1.1" + ".0";
		/// <summary>
		/// The file version.
		/// </summary>
		internal const string fileVersion = "15.1.1";
	}
}
