/*
 * Exposes a black-and-white bitmap stored as strips as a readable byte stream. The constructor
 * sets the total length to bytes per row times height, and Read copies the next span from
 * consecutive strips, advancing firstWindow as the read position. Strip size comes from
 * ResolveSelection, which must be set before any read because it is the divisor used to locate the
 * strip.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ClientProvider : VectorManager
    {
        private int stripLength;

        internal ClientProvider(PdfBlackWhiteStripRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
            // Each row is rounded up to whole bytes: width 10 and height 4 give (10+7)/8 = 2 bytes
            // per row, 8 bytes total.
            pathHeader = ((renderingSurface.Width + 7) / 8) * renderingSurface.Height;
        }

        internal int ResolveSelection
        {
            get { return stripLength; }
            set { stripLength = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // An empty bitmap or a position already at the end reads 0 bytes.
            if (pathHeader == 0 || firstWindow == pathHeader)
            {
                return 0;
            }

            int length = (int)Math.Min(pathHeader - firstWindow, count);
            var bitmapStrips = ((PdfBlackWhiteStripRenderingSurface)managerInitialized).Bitmap;
            // With stripLength 100 and position 250, reading starts in strip 2 at offset 50.
            int strip = (int)(firstWindow / stripLength);
            int position = (int)(firstWindow % stripLength);
            firstWindow += length;
            int srcLength;

            for (int len = length; len > 0; len -= srcLength)
            {
                // Only the first copy can start mid-strip; each later copy starts at offset 0 of
                // the next strip.
                srcLength = Math.Min(len, stripLength - position);
                Array.Copy(bitmapStrips[strip], position, buffer, offset, srcLength);
                strip++;
                position = 0;
                offset += srcLength;
            }

            return length;
        }
    }
}
