/*
 * Reads pixels from strip 0 of a PdfImageStream: FormEditor returns the single byte at (x, y),
 * while ConfigInfo resamples a three-byte-per-pixel bitmap stored bottom row first.
 * ConfigInfo.DeleteDrive walks a run of output pixels, takes a fixed-point source position for
 * each from rootTimer, blends the four surrounding source pixels bilinearly with edge clamping and
 * writes packed ints into scans. lastPropStore, set in each constructor, is the byte stride in
 * ConfigInfo's index math.
 */
using MivaFen.Content;

using MivaFen.Core;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Win
{
    internal class FormEditor : ActionType
    {
        internal FormEditor(PdfVisualImage visualImage, IconEventArgs renderer, byte alpha)
            : base(visualImage, renderer, visualImage.Palette, alpha)
        {
            this.lastPropStore = 1;
        }

        /// <summary>
        /// Index is y * Width + x with no stride, row flip or clamping, so it matches one-byte
        /// pixels stored top row first.
        /// </summary>
        internal override int ListServer(int x, int y)
        {
            return (firstWindow.ImageStream as PdfImageStream).Strips[0][y * firstWindow.Width + x];
        }
    }

    internal class ConfigInfo : DeviceFactory
    {
        internal ConfigInfo(PdfVisualImage visualImage, IconEventArgs renderer, byte alpha) : base(visualImage, renderer, alpha)
        {
            this.lastPropStore = 3;
        }

        /// <summary>
        /// Fills width entries of scans from offset on; the do-while writes at least one entry even
        /// when width is zero or less.
        /// </summary>
        internal override void DeleteDrive(int[] scans, int offset, int sx, int sy, int width)
        {
            rootTimer.OrderStub(sx + lastMessage, sy + uriCollection, width);

            byte[] _bitmap = (firstWindow.ImageStream as PdfImageStream).Strips[0];
            int width_ = firstWindow.Width;
            int height_ = firstWindow.Height;

            int[] colorParts = new int[3];
            do
            {
                int pos;
                int xacc = 0, yacc = 0, xdiff, ydiff;
                // FormatBookmark gives the position in fixed point with 8 fraction bits; the high
                // part picks the source pixel and the low byte is the blend fraction.
                rootTimer.FormatBookmark(ref xacc, ref yacc);
                xacc -= lineList;
                yacc -= windowSet;

                // Example: xacc 0x0340 gives x 3 and xdiff 0x40 (64).
                int x = xacc >> 8;
                int y = yacc >> 8;

                // Starting at 0x8000 makes the final >> 16 round to nearest when the four weights
                // total 1 << 16, as they do if pathLength is 256.
                colorParts[0] = colorParts[1] = colorParts[2] = 0x8000;

                xdiff = xacc & 0xff;
                ydiff = yacc & 0xff;

                int x_loc;
                x_loc = x;

                // Clamping repeats edge pixels, so an x of -1 reads column 0 for both horizontal
                // neighbours.
                if (x_loc < 0)
                {
                    x_loc = 0;
                }

                if (x_loc >= width_)
                {
                    x_loc = width_ - 1;
                }

                int y_loc = y;
                if (y_loc < 0)
                {
                    y_loc = 0;
                }

                if (y_loc >= height_)
                {
                    y_loc = height_ - 1;
                }

                // Rows are stored bottom-up: with Height 10, y_loc 0 maps to stored row 9;
                // multiplying by lastPropStore (3) turns the pixel index into a byte offset.
                pos = ((firstWindow.Height - y_loc - 1) * width_ + x_loc) * lastPropStore;
                // With pathLength 256, xdiff 64 and ydiff 0, this top-left weight is 192*256 and
                // the top-right weight below is 64*256, a 3:1 blend.
                int val = ((pathLength - xdiff) * (pathLength - ydiff));

                colorParts[0] += val * _bitmap[pos++];
                colorParts[1] += val * _bitmap[pos++];
                colorParts[2] += val * _bitmap[pos];

                x_loc = x + 1;
                if (x_loc < 0)
                {
                    x_loc = 0;
                }

                if (x_loc >= width_)
                {
                    x_loc = width_ - 1;
                }

                pos = ((firstWindow.Height - y_loc - 1) * width_ + x_loc) * lastPropStore;
                val = (xdiff * (pathLength - ydiff));

                colorParts[0] += val * _bitmap[pos++];
                colorParts[1] += val * _bitmap[pos++];
                colorParts[2] += val * _bitmap[pos];

                x_loc = x;
                if (x_loc < 0)
                {
                    x_loc = 0;
                }

                if (x_loc >= width_)
                {
                    x_loc = width_ - 1;
                }

                // Bottom row of the 2x2 neighbourhood; x_loc is clamped again because it was moved
                // to x + 1 above.
                y_loc = y + 1;
                if (y_loc < 0)
                {
                    y_loc = 0;
                }

                if (y_loc >= height_)
                {
                    y_loc = height_ - 1;
                }

                if (y_loc >= height_)
                {
                    y_loc = height_ - 1;
                }

                pos = ((firstWindow.Height - y_loc - 1) * width_ + x_loc) * lastPropStore;
                val = ((pathLength - xdiff) * ydiff);

                colorParts[0] += val * _bitmap[pos++];
                colorParts[1] += val * _bitmap[pos++];
                colorParts[2] += val * _bitmap[pos];

                x_loc = x + 1;
                if (x_loc < 0)
                {
                    x_loc = 0;
                }

                if (x_loc >= width_)
                {
                    x_loc = width_ - 1;
                }

                pos = ((firstWindow.Height - y_loc - 1) * width_ + x_loc) * lastPropStore;
                val = (xdiff * ydiff);

                colorParts[0] += val * _bitmap[pos++];
                colorParts[1] += val * _bitmap[pos++];
                colorParts[2] += val * _bitmap[pos];

                // Puts addressList in the top byte and the first, second and third stored bytes in
                // bits 16-23, 8-15 and 0-7.
                scans[offset++] = (addressList << 24) + (colorParts[0] >> 16 << 16) + (colorParts[1] >> 16 << 8) + (colorParts[2] >> 16);

                // rootTimer is replaced by what ListProject returns for it, so the next
                // FormatBookmark call reads from the new value.
                rootTimer = IconEventArgs.ListProject(rootTimer);
                width--;
            } while (width > 0);
        }
    }
}
