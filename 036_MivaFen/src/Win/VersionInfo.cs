/*
 * Derives the assembly and product version constants from one base version.
 */
namespace MivaFen.Win {

    internal class VersionInfo {
        private const string baseVersion = "15.3.1";
        internal const string AssemblyVersion = baseVersion + ".0";
        internal const string ProductVersion = baseVersion;

    }
}
