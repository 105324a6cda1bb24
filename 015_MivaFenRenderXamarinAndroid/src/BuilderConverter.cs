/*
 * Read-only stream that yields the packed one-bit pixel bytes of a black-and-white strip surface,
 * reading across the strip arrays as if they were one contiguous buffer. The length is fixed in
 * the constructor and the position advances with each Read. HidePath must hold the byte length of
 * each strip before the first Read, because Read divides by it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class BuilderConverter : PaneInvoker
    {
        private int stripLength;

        internal BuilderConverter(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // One bit per pixel, rounded up to whole bytes per row: a width of 10 and a height of
            // 3 give 2 × 3 = 6 bytes.
            userDataHandle = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal int HidePath
        {
            get
            {
                return stripLength;
            }

            set
            {
                stripLength = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 for an empty surface or once the position has reached the end.
            if (userDataHandle == 0 || logInitialized == userDataHandle)
            {
                return 0;
            }

            var countToRead = (int)System.Math.Min(userDataHandle - logInitialized, count);
            var rs = valuesID as PdfBlackWhiteStripRenderingSurface;
            var bitmap = rs.Bitmap;
            // The position splits into a strip index and an offset within it: with a strip length
            // of 100 and a position of 250, reading starts at byte 50 of strip 2.
            var bitMapIndex = (int)(logInitialized / stripLength);
            var rowIndex = (int)(logInitialized % stripLength);

            logInitialized += countToRead;

            int toRead;
            int remaining = countToRead;
            while (remaining > 0)
            {
                // The first pass copies only the tail of the current strip, and later passes start
                // at offset 0 of the next strip. A 120-byte read from position 250 copies 50 bytes
                // and then 70.
                toRead = System.Math.Min(remaining, stripLength - rowIndex);
                System.Array.Copy(bitmap[bitMapIndex], rowIndex, buffer, offset, toRead);

                remaining -= stripLength - rowIndex;
                bitMapIndex++;
                rowIndex = 0;
                offset += toRead;
            }

            return countToRead;
        }
    }
}
