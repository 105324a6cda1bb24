/*
 * Holds three constant strings of the same dotted form and no behavior; its only member besides
 * them is an empty constructor.
 */
using CoreGraphics;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class DiskTable
    {
        internal const string sessionMap = "13.2.2.0";
        internal const string versionInitialized = "13.2.2";
        private const string lineInstance = "13.2.2";

        public DiskTable()
        {
        }

    }
}
