/*
 * Holds version strings as constants; ProductVersion is private, while AssemblyVersion and
 * FileVersion are visible across the assembly.
 */
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class VersionInfo
    {
        private const string ProductVersion = "13.2.0";
        internal const string AssemblyVersion = "13.2.0.0";
        internal const string FileVersion = "13.2.0";
    }
}
