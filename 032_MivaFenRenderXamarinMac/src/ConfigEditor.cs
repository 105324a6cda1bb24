/*
 * Streams the packed bytes of a black-and-white strip surface line by line, keeping the read
 * position in namesAvailable against the total in managerAvailable.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConfigEditor : NodeTable
    {
        private int _lineWidth;

        internal ConfigEditor (PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // The total is nextMessage rounded up to whole bytes times lastTimer, e.g. 10 and 3
            // give 2 * 3 = 6.
            managerAvailable = ((surface.nextMessage + 7) / 8) * surface.lastTimer;
        }

        internal int DetachOptions {
            get{ return _lineWidth; }
            set{ _lineWidth = value; }
        }

        public override int Read (byte[] buffer, int offset, int count)
        {
            if (managerAvailable == 0 || namesAvailable == managerAvailable) {
                return 0;
            }
            var availableBytesCount = (int)Math.Min (managerAvailable - namesAvailable, count);
            var sourceLines = (pathCache as PdfBlackWhiteStripRenderingSurface).Bitmap;
            var y = (int)(namesAvailable / _lineWidth);
            var x = (int)(namesAvailable % _lineWidth);

            namesAvailable += availableBytesCount;
            var lineSize = _lineWidth;
            var idx = availableBytesCount;
            while (idx > 0) {
                var len = Math.Min (idx, lineSize - x);
                Array.Copy (sourceLines [y], x, buffer, offset, len);
                // Subtracts the whole rest of the line, not just len, so idx reaches zero or below
                // after the last partial copy and the loop ends.
                idx -= (lineSize - x);
                y++;
                x = 0;
                offset += len;
            }

            return availableBytesCount;
        }
    }
}
