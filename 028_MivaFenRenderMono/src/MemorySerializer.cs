/*
 * Exposes the rows of a black-and-white strip surface as one flat byte stream. The constructor
 * sets the total length in handlerMap, FindDevice must be given a nonzero row length before Read,
 * and currentLock is the read position.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class MemorySerializer : DiskFactory
    {
        int rowLength;

        internal MemorySerializer(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {            
            // One bit per pixel rounded up to whole bytes: versionSet 20 gives (20 + 7) / 8 = 3
            // bytes per row, so 10 rows give 30 bytes.
            handlerMap = (surface.versionSet + 7)/8 * surface.logInitialized;
        }

        internal int FindDevice
        {
            get => rowLength;
            set => rowLength = value;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (handlerMap == 0L || currentLock == handlerMap)
            {
                return 0;
            }

            int length = (int)Math.Min(handlerMap - currentLock, count);

            byte[][] bitmap = ((PdfBlackWhiteStripRenderingSurface)timerToken).Bitmap;

            // Splits the flat position into row and column: row length 3 and position 4 give row
            // 1, column 1, and a read of 5 then copies 2 bytes from row 1 and 3 from row 2.
            int p = (int)(currentLock / rowLength);
            int q = (int)(currentLock % rowLength);
            currentLock += length;
            int l;
            int sizeToRead = length;
            
            while(sizeToRead > 0)
            {
                l = Math.Min(sizeToRead, rowLength - q);
                Array.Copy(bitmap[p], q, buffer, offset, l);
                sizeToRead -= rowLength - q;
                p++;
                q = 0;
                offset += l;
            }
            return length;
        }
    }
}
