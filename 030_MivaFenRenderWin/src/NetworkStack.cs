/*
 * Streams a black-and-white surface whose packed bitmap is one contiguous byte array; Length is
 * ((Width + 7) / 8) * Height bytes and Read copies straight from the current position.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    
    internal class NetworkStack : VectorTable
    {
        
        internal NetworkStack(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            queryID = ((surface.Width + 7) / 8) * surface.Height;
        }

        
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (queryID == 0 || containerHeader == queryID)
                return 0;

            // Reads stop at the end: with Length 6, position 4 and count 10, only 2 bytes are
            // copied and returned.
            int toUse = (int)Math.Min(queryID - containerHeader, count);
            Array.Copy((this.wrapperSet as PdfBlackWhiteRenderingSurface).Bitmap, (int)containerHeader, buffer, offset, toUse);
            containerHeader += toUse;
            return toUse;
        }
    }
}
