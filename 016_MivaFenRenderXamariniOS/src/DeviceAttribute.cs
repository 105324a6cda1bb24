/*
 * A read-only stream over a one-bit-per-pixel strip surface whose bitmap is held as one byte array
 * per row. Read copies bytes across row boundaries and advances the position before copying.
 * CloneTextFile holds the row length in bytes and must be set to a nonzero value before Read,
 * since Read divides by it.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeviceAttribute : PageStack
    {
        private int uriCount;

        internal DeviceAttribute(PdfBlackWhiteStripRenderingSurface uriCount) : base(uriCount)
        {
            // Length is the bytes per row, rounded up to whole bytes, times the rows: a width of
            // 10 gives 2 bytes per row.
            filterLength = ((uriCount.outputHeader + 7)/8)*uriCount.messageMap;
        }

        internal int CloneTextFile
        {
            get { return uriCount; }
            set { uriCount = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (filterLength == 0 || variableToken == filterLength)
                return 0;

            int count1 = (int) Math.Min(filterLength - variableToken, count);
            var data = ((PdfBlackWhiteStripRenderingSurface) pathToken).Bitmap;

            // Row and column of the current position; with a row length of 2 and position 3, a
            // 3-byte read takes 1 byte from row 1 at column 1 and then 2 bytes from row 2.
            int num1 = (int) (variableToken/uriCount);
            int num2 = (int) (variableToken%uriCount);
            variableToken += count1;

            int remaining = count1;
            for (int length; remaining > 0; offset += length)
            {
                length = Math.Min(remaining, uriCount - num2);
                Array.Copy(data[num1], num2, buffer, offset, length);
                // Subtracts the rest of the row rather than length, so on the last chunk remaining
                // drops to zero or below and the loop ends.
                remaining -= uriCount - num2;
                ++num1;
                num2 = 0;
            }

            return count1;
        }
    }
}
