/*
 * Holds the product, assembly and file version strings as constants; the product one is private to
 * the class.
 */
using SkiaSharp;
using PdfArgbIntRenderingSurface = MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface;

namespace Mivoza.Graphics.Win.Skia
{
    internal class VersionInfo
    {
        private const string ProductVersion = "15.0.0";
        internal const string AssemblyVersion = "15.0.0.0";
        internal const string AssemblyFileVersion = "15.0.0";
    }
}
