/*
 * Holds the assembly's version strings as constants; FileVersion is private to this class.
 */
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    internal class VersionInfo {
        private const string FileVersion = "15.4.0";
        internal const string AssemblyVersion = "15.4.0.0";
        internal const string ProductVersion = "15.4.0";
    }
}
