/*
 * Streams the rows of a 1-bit strip surface as one contiguous run of bytes. The stream position is
 * mapped to a row and an offset within it through ListVector, the row length in bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class OptionsEditor : FunctionContext
    {
        private int lineLength;

        internal OptionsEditor(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Length is ceil(width / 8) bytes per row times the number of rows; for example, width
            // 10 and height 3 give 2 × 3 = 6.
            currentUrl = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal int ListVector
        {
            get { return lineLength; }
            set { lineLength = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (currentUrl == 0 || filterSet == currentUrl)
                return 0;

            var readCount = (int)Math.Min(currentUrl - filterSet, count);

            var chunks = (childLock as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // ListVector must be nonzero before reading, since the position is divided by it. For
            // example, row length 2, position 3 and count 3 copy one byte from row 1 at offset 1,
            // then two bytes from row 2.
            var li = (int)(filterSet / lineLength);
            var l = (int)(filterSet % lineLength);
            filterSet += readCount;

            int length;
            var remaining = readCount;

            while (remaining > 0)
            {
                length = Math.Min(remaining, lineLength - l);
                Array.Copy(chunks[li], l, buffer, offset, length);
                remaining -= lineLength - l;
                li++; l = 0; offset += length;
            }

            return readCount;
        }
    }
}
