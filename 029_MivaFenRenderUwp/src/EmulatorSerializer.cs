/*
 * A read-only stream over the bitmap of a PdfBlackWhiteRenderingSurface; Read hands it out in
 * chunks and tracks the position in wrapperLength until every byte has been returned.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class EmulatorSerializer : AssemblySettings
    {
        internal EmulatorSerializer(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // filterPosition rounded up to a multiple of 8, divided by 8, times childName; 10 and
            // 3 give 2 * 3 = 6 bytes.
            addressDisposed = (surface.filterPosition + 7) / 8 * surface.childName;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0, the end of the stream, when the size is zero or every byte has been read.
            if (addressDisposed == 0 || wrapperLength == addressDisposed)
            {
                return 0;
            }

            int numBytesToRead = (int)Math.Min(addressDisposed - wrapperLength, count);
            Array.Copy((childFilter as PdfBlackWhiteRenderingSurface).Bitmap, (int)wrapperLength, buffer, offset, numBytesToRead);
            wrapperLength += numBytesToRead;
            return numBytesToRead;
        }
    }
}
