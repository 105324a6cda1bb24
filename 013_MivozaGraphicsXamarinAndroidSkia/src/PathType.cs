/*
 * Holds version strings as constants: a private file version, and two internal values, one of
 * which adds a fourth component.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using SkiaSharp;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class PathType
    {
        const string fileVersion = "15.3.2";
        internal const string managerLength = "15.3.2.0";
        internal const string currentMessage = "15.3.2";
    }
}
