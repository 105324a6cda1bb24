/*
 * Holds the assembly and informational version strings as compile-time constants.
 */
namespace MivaFen
{
	internal class DllVersion
	{
		const string publicReleaseVersion = "15.4.1";
		public DllVersion() { }
		internal const string AssemblyVersion = "15.4.1.0";
		internal const string AssemblyInformationalVersion = "15.4.1";
	}
}
