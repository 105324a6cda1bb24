/*
 * Streams a black-and-white bitmap held in strips of InsertPackage bytes as one continuous
 * sequence, with the same padded-row length as EmulatorStack. InsertPackage must be set to a
 * positive value before Read, since the position is divided by it.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MenuItemAttribute : DirectoryQueue
    {
        private int chunkLength;

        internal MenuItemAttribute(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            pathAvailable = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal int InsertPackage
        {
            get
            {
                return chunkLength;
            }
            set
            {
                chunkLength = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (pathAvailable == 0 || handler == pathAvailable)
            {
                return 0;
            }

            int countToCopy = (int)Math.Min(pathAvailable - handler, count);
            byte[][] bitmap = ((PdfBlackWhiteStripRenderingSurface)idInitialized).Bitmap;

            // Splits the position into strip index and offset: with 100-byte strips, position 250
            // and count 120 copy 50 bytes from strip 2, then 70 from strip 3.
            int startChunk = (int)(handler / chunkLength);
            int startChunkOffset = (int)(handler % chunkLength);

            // Advanced up front; the loop works on local copies from here on.
            handler += countToCopy;

            int copyCount;
            int remainingtoCopy = countToCopy;
            while (remainingtoCopy > 0)
            {
                copyCount = Math.Min(remainingtoCopy, chunkLength - startChunkOffset);

                Array.Copy(bitmap[startChunk], startChunkOffset, buffer, offset, copyCount);

                remainingtoCopy -= chunkLength - startChunkOffset;
                startChunk++;
                startChunkOffset = 0;

                offset += copyCount;
            }

            return countToCopy;
        }
    }
}
