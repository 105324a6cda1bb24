/*
 * Streams a surface whose rows are stored as separate strip arrays of AddDisk bytes each, and
 * copies across strip boundaries as needed. The total length is the width rounded up to whole
 * bytes of eight pixels, times the height. AddDisk must be set to a non-zero strip size before
 * Read is called.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StubSettings : ToolbarSettings
    {
        private int stripSize;
        internal StubSettings(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            activeWrapper = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal int AddDisk
        {
            get
            {
                return stripSize;
            }
            set
            {
                stripSize = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (activeWrapper == 0 || keywordsLength == activeWrapper)
            {
                return 0;
            }

            int bytesToRead = (int)(Math.Min(activeWrapper - keywordsLength, count));
            byte[][] stripBitmap = (versionToken as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // For example, a strip size of 100 with 250 bytes already read gives strip 2 at local
            // offset 50.
            int offsetIndex = (int)(keywordsLength / stripSize);
            int localOffset = (int)(keywordsLength % stripSize);
            keywordsLength = keywordsLength + bytesToRead;
            int btr;
            int btrLeft = bytesToRead;
            while (btrLeft > 0)
            {
                btr = Math.Min(btrLeft, stripSize - localOffset);
                Array.Copy(stripBitmap[offsetIndex], localOffset, buffer, offset, btr);
                // This subtracts the whole rest of the strip rather than btr, so on the last strip
                // btrLeft drops to zero or below and the loop ends.
                btrLeft -= (stripSize - localOffset);
                ++offsetIndex;
                localOffset = 0;
                offset += btr;
            }

            return bytesToRead;
        }
    }
}
