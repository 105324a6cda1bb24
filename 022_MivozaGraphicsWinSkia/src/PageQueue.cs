/*
 * Holds product, assembly and file version strings as constants; ProductVersion is private, while
 * the other two are visible inside the assembly.
 */
using SkiaSharp;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace Mivoza.Graphics.Win.Skia
{
    internal class PageQueue
    {
        private const string ProductVersion = "14.0.0";
        internal const string AssemblyVersion = "14.0.0.0";
        internal const string FileVersion = "14.0.0";

        public PageQueue()
        {

        }
    }
}
