/*
 * Holds one mesh vertex: windowToken and childAddress take transformed x and y, and the other
 * three fields take red, green and blue in 0..1.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class NodeConverter
    {
        internal double windowToken;
        internal double childAddress;
        internal double nodeList;
        internal double lockCollection;
        internal double versionAvailable;
    }
}
