/*
 * Holds three version-style string constants, two visible across the assembly and one private to
 * the class; nothing in this class reads them.
 */
using MivaFen.Core;
using MivaFen.Drawing;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Core.Security;
using MivaFen.Core.Serializers;
using MivaFen.VisualTree.GraphicsCore;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.PaintPatterns;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using Colors = MivaFen.Drawing.Colors;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class AddinSet
    {
        const string uriCount = "13.0.1";
        internal const string pathToken = "13.0.1.0";
        internal const string filterLength = "13.0.1";
    }
}
