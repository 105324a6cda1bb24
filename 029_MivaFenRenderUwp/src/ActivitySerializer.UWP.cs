/*
 * Copies byte runs described by a MenuInvoker straight into a one-byte-per-pixel gray surface, and
 * EnableTeltanex returns that same surface as the mask surface.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ActivitySerializer : BuilderEventArgs
    {
        PdfGray8RenderingSurface _destination;

        internal ActivitySerializer(PdfGray8RenderingSurface destination)
        {
            _destination = destination;
        }

        internal override IMaskRenderingSurface EnableTeltanex()
        {
            return _destination;
        }


        internal override void RegisterGroup(MenuInvoker info)
        {
            int p1y = info.TestSymbol;
            int count = info.OpenAssembly();
            // Runs are read from index 1 through count inclusive.
            for (int i = 1; i <= count; i++)
            {
                var nodes = info.keywordsList[i];

                // Copies firstMessage bytes from offset previousUrl to row p1y, column
                // parentMessage, relative to the surface bounds, with handlerMap as the row
                // stride.
                Buffer.BlockCopy(info.valuesInitialized, nodes.previousUrl, _destination.Bitmap, (p1y - _destination.Bounds.Y1) * _destination.handlerMap + (nodes.parentMessage - _destination.Bounds.X1), nodes.firstMessage);
            }
        }
    }
}
