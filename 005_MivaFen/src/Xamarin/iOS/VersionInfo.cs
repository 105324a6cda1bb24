/*
 * Holds assembly, product and file version strings as compile-time constants.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class VersionInfo
	{
		internal const string AssemblyVersion = "15.3.1.0";

		private const string ProductVersion = "15.3.1";

		internal const string FileVersion = "15.3.1";

		public VersionInfo ()
		{
		}
	}
}
