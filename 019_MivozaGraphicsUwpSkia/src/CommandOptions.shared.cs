/*
 * Holds the assembly, file and product version strings of this graphics assembly as compile-time
 * constants.
 */
using SkiaSharp;
using MivaFen;
using MivaFen.Drawing;
using MivaFen.Rendering;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class AssemblyVersionInfo
    {
        private const string fileVersion = "14.0.0";
        internal const string assemblyVersion = "14.0.0.0";
        internal const string productVersion = "14.0.0";
    }
}
