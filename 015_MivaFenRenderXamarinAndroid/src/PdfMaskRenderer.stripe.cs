/*
 * Presents a black-and-white strip surface as a read-only byte stream of packed 1-bit rows,
 * copying from the row arrays on demand.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class VectorSettings : ToolboxQueue
    {
        private int bytesPerLine;

        internal VectorSettings(PdfBlackWhiteStripRenderingSurface input) : base(input)
        {
            // The length is rows of (width+7)/8 bytes each; width 10 and height 4 give 2*4 = 8.
            settings = ((int)input.Width + 7) / 8 * input.Height;
        }

        internal int AttachPartition
        {
            get { return bytesPerLine; }
            set { bytesPerLine = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (settings == 0 || position == settings)
            {
                return 0;
            }

            int toRead = (int)Math.Min(settings - position, count);
            var tTarget = source as PdfBlackWhiteStripRenderingSurface;
            var inputMap = tTarget.Bitmap;
            // AttachPartition must be set before reading, because it is the row length used to
            // turn the position into a row and an offset. Example: bytesPerLine 3, position 4 and
            // count 5 start at row 1, byte 1, copy 2 bytes, then copy 3 bytes from row 2.
            int start = (int)(position / bytesPerLine);
            int startOffset = (int)(position % bytesPerLine);
            position += toRead;
            int totalRead = toRead;
            int lineCount;
            while (totalRead > 0)
            {
                lineCount = Math.Min(totalRead, bytesPerLine - startOffset);
                Array.Copy(inputMap[start], startOffset, buffer, offset, lineCount);
                totalRead -= bytesPerLine - startOffset;
                start += 1;
                startOffset = 0;
                offset += lineCount;
            }

            return toRead;
        }
    }
}
