/*
 * Holds the product, assembly and file version strings as constants; the class has no behavior of
 * its own.
 */
using CoreGraphics;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class VersionInfo
    {
        private const string ProductVersion = "15.2.2";
        internal const string AssemblyVersion = "15.2.2.0";
        internal const string FileVersion = "15.2.2";

        public VersionInfo()
        {
        }
    }
}
