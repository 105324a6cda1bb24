/*
 * Holds one mesh-shading vertex: MemoryTree writes the matrix-transformed x and y into
 * currentWindow and managerLength, and red, green and blue in 0..1 into the other three fields.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

using SkiaSharp;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class IconStack
    {
        internal double currentWindow;
        internal double managerLength;
        internal double currentMessage;
        internal double caption;
        internal double colorSet;
    }
}
