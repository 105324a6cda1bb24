/*
 * Holds three version-style string constants, two visible within the assembly and one private.
 */
using SkiaSharp;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class OutlineFactory
    {
        private const string lockHeader = "15.2.2";
        internal const string lastVariable = "15.2.2.0";
        internal const string activeSession = "15.2.2";
    }
}
