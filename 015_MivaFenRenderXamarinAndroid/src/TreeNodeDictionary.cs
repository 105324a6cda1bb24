/*
 * Base renderer whose members do nothing by default: nothing is drawn, no mask is reported and
 * colors are returned unchanged. PaneSite and VectorOptions override what their surfaces need.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TreeNodeDictionary
    {
        /// <summary>
        /// Not assigned here; PaneSite calls it for every span and copy, so it must be set before
        /// drawing.
        /// </summary>
        internal DriveOptions generatorCount;

        public TreeNodeDictionary()
        {
        }

        internal virtual void ConnectStub(AspectStack scanline)
        {
        }

        internal virtual void ToggleView(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
        }

        internal virtual void CloneLine(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface HideDockingPane()
        {
            return null;
        }

        internal virtual int ReduceSymbol(int color)
        {
            return color;
        }
    }
}
