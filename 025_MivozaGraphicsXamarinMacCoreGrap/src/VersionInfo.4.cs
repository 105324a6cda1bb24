/*
 * Holds version strings as constants; only AssemblyVersion and FileVersion are visible outside the
 * class.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System;
    internal class VersionInfo
    {
        private const string Version = "15.2.1";
        internal const string AssemblyVersion = "15.2.1.0";
        internal const string FileVersion = "15.2.1";
    }
}
