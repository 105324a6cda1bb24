/*
 * A mutable vertex record filled by NodeInvoker: a transformed position in two doubles and an RGB
 * colour in the range 0 to 1 in three doubles.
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
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using Colors = MivaFen.Drawing.Colors;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class VectorType
    {
        /// <summary>
        /// The x position; pathToken holds the y position.
        /// </summary>
        internal double uriCount;
        internal double pathToken;
        /// <summary>
        /// Red; variableToken holds green and lastWrapper holds blue.
        /// </summary>
        internal double filterLength;
        internal double variableToken;
        internal double lastWrapper;
    }
}
