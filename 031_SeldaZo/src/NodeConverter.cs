/*
 * Reads a 1-bit-per-pixel surface held in a single array as a byte stream. The length is (Width +
 * 7) / 8 bytes per row times Height. Read copies straight from the array at the current position
 * and returns 0 once the end is reached.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Contains 1-bit per pixel device color values. Black or white. 
    /// </summary>
    internal class NodeConverter : ProjectSite
    {
        internal NodeConverter(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            parentAddress = (surface.Width + 7)/8*surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((parentAddress == 0) || (syncObjectLength == parentAddress))
            {
                return 0;
            }

            int bytesRead =
                (int)
                Math.Min((long) (parentAddress - syncObjectLength), count);
            Array.Copy((currentManager as PdfBlackWhiteRenderingSurface).Bitmap, (int) syncObjectLength, buffer,
                offset, bytesRead);
            syncObjectLength += bytesRead;
            return bytesRead;
        }
    }
}
