/*
 * Holds assembly, file and informational version strings as compile-time constants.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class AssemblyVersionInfo
	{
		internal const string AssemblyVersion = "13.0.1.0";
		private const string InformationalVersion = "13.0.1";
		internal const string FileVersion = "13.0.1";
	}
}
