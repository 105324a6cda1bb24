/*
 * One decoded mesh vertex: Memory writes the transformed x and y into the first two fields and
 * red, green and blue, each from 0 to 1, into the last three.
 */
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class StreamTable
    {
        internal double uriInitialized;
        internal double generatorDisposed;
        internal double childVersion;
        internal double previousCaption;
        internal double activeSession;
    }
}
