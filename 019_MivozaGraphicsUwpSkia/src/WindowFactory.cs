/*
 * Holds three version strings as constants: two internal, one private, with no logic.
 */
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class WindowFactory
    {
        const string shortVersion = "14.0.6";
        internal const string activeTimer = "14.0.6.0";

        internal const string wrapperMap = "14.0.6";
    }
}
