/*
 * Holds the assembly and file version strings as compile-time constants.
 */
namespace MivaFen.View.Win;

internal class VersionInfo
{
    internal const string AssemblyVersion = "14.0.4.0";
    private const string ProductVersion = "14.0.4";
    internal const string FileVersion = "14.0.4";
}
