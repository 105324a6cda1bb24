/*
 * Resamples a palette-indexed image bilinearly into packed 32-bit destination pixels. For each
 * destination pixel, the interpolator supplies a 24.8 fixed-point source position, and
 * HideDockingPane fetches the four surrounding source indices. Each index is looked up in a
 * four-bytes-per-entry palette, and the four palette colours are blended by area weights; the top
 * byte is then scaled by the opacity in dataLength. The base HideDockingPane returns 0, so a
 * subclass must override it to read real indices.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class DirectoryCollection : OptionsLoader
    {
        Byte[] palette;

        internal DirectoryCollection(PdfVisualImage image, NodeInfo interpolator, Byte[] palette, Byte opacity) : base(image, interpolator, opacity)
        {
            keywordsCollection = 1;
            this.palette = palette;
        }

        // getPixel method for source image
        internal virtual int HideDockingPane(int x, int y)
        {
            return 0;
        }

        // palette component lookup for a color index
        private int PaletteEntry(int index, int component)
        {
            // Each palette entry is four bytes, so index 5, component 2 reads byte 22. A null
            // palette, a negative index or an offset past the end yields 0.
            long offset = ((long)index << 2) + component;
            if (palette == null || index < 0 || offset >= palette.Length)
                return 0;
            return palette[offset];
        }

        // apply filter method
        internal override void CopyConfig(Int32[] destination, int destIndex, int x, int y, int length)
        {
            // point objects
            valuesLength.SearchToolbox(x + pathDisposed, y + rootNode, length);

            int sourcePixelPosX, sourcePixelPosY;
            long P, Q, R, S;

            int sourceImageWidth = lastWrapper.Width;
            int sourceImageHeight = lastWrapper.Height;

            // color values Alpha, R, G, and B, respectively.
            int[] messageDisplay = new int[4];

            // screen (destination) pixel position
            do
            {
                int screenPixelPosX = 0, screenPixelPosY = 0;
                valuesLength.FindConnection(ref screenPixelPosX, ref screenPixelPosY);

                // Shifts the position by the base-class offsets currentLog and activeData before
                // splitting it into whole pixel and fraction.
                screenPixelPosX -= currentLog; screenPixelPosY -= activeData;


                // The high bits select the top-left source pixel; the low 8 bits, kept by the mask
                // below, are the fraction toward the next column or row.
                int x1 = screenPixelPosX >> 8;
                int y1 = screenPixelPosY >> 8;
                // RGB value initialization
                messageDisplay[0] = messageDisplay[1] = messageDisplay[2] = messageDisplay[3] = 0x8000;

                screenPixelPosX &= 0xff; screenPixelPosY &= 0xff;

                int temp;

                // pixel 1
                sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                sourcePixelPosY = y1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;

                // Rows are read flipped, so source row 0 is fetched from buffer row Height - 1.
                temp = HideDockingPane(sourcePixelPosX, lastWrapper.Height - sourcePixelPosY - 1);

                // With u = urlMap and fractions fx, fy, the weights R, S, Q, P are (u-fx)(u-fy),
                // fx(u-fy), (u-fx)fy and fx*fy, and they always sum to u*u. For example, fx = u/4
                // and fy = u/2 give 3u*u/8, u*u/8, 3u*u/8 and u*u/8.
                R = (urlMap - screenPixelPosX) * (urlMap - screenPixelPosY);
                messageDisplay[0] += (int)(R * PaletteEntry(temp, 0));
                messageDisplay[1] += (int)(R * PaletteEntry(temp, 1));
                messageDisplay[2] += (int)(R * PaletteEntry(temp, 2));
                messageDisplay[3] += (int)(R * PaletteEntry(temp, 3));

                // pixel 2
                sourcePixelPosX = x1 + 1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                // Neighbours past the right or bottom edge clamp to the last column or row, so
                // edge pixels blend with themselves.
                sourcePixelPosY = y1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;

                temp = HideDockingPane(sourcePixelPosX, lastWrapper.Height - sourcePixelPosY - 1);

                S = screenPixelPosX * (urlMap - screenPixelPosY);
                messageDisplay[0] += (int)(S * PaletteEntry(temp, 0));
                messageDisplay[1] += (int)(S * PaletteEntry(temp, 1));
                messageDisplay[2] += (int)(S * PaletteEntry(temp, 2));
                messageDisplay[3] += (int)(S * PaletteEntry(temp, 3));

                // pixel 3
                sourcePixelPosX = x1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                sourcePixelPosY = y1 + 1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;
                if (sourcePixelPosY >= sourceImageHeight)
                {
                    sourcePixelPosY = sourceImageHeight - 1;
                }

                temp = HideDockingPane(sourcePixelPosX, lastWrapper.Height - sourcePixelPosY - 1);

                Q = (urlMap - screenPixelPosX) * screenPixelPosY;
                messageDisplay[0] += (int)(Q * PaletteEntry(temp, 0));
                messageDisplay[1] += (int)(Q * PaletteEntry(temp, 1));
                messageDisplay[2] += (int)(Q * PaletteEntry(temp, 2));
                messageDisplay[3] += (int)(Q * PaletteEntry(temp, 3));

                // pixel 4
                sourcePixelPosX = x1 + 1; if (sourcePixelPosX < 0) sourcePixelPosX = 0; if (sourcePixelPosX >= sourceImageWidth) sourcePixelPosX = sourceImageWidth - 1;
                sourcePixelPosY = y1 + 1; if (sourcePixelPosY < 0) sourcePixelPosY = 0; if (sourcePixelPosY >= sourceImageHeight) sourcePixelPosY = sourceImageHeight - 1;

                temp = HideDockingPane(sourcePixelPosX, lastWrapper.Height - sourcePixelPosY - 1);

                P = screenPixelPosX * screenPixelPosY;
                messageDisplay[0] += (int)(P * PaletteEntry(temp, 0));
                messageDisplay[1] += (int)(P * PaletteEntry(temp, 1));
                messageDisplay[2] += (int)(P * PaletteEntry(temp, 2));
                messageDisplay[3] += (int)(P * PaletteEntry(temp, 3));

                // Component 3 goes to the top byte after scaling by dataLength as (0xFF + a *
                // dataLength) >> 8, and components 0, 1 and 2 fill bits 16, 8 and 0. Each sum is
                // shifted right by 16, and the 0x8000 start value rounds that shift.
                destination[destIndex] = (((0xFF + ((messageDisplay[3] >> 16) * dataLength)) >> 8) << 24) + ((messageDisplay[0] >> 16) << 16) + ((messageDisplay[1] >> 16) << 8) + (messageDisplay[2] >> 16);
                destIndex++;

                // incerement screen (destination) pixel position
                valuesLength = NodeInfo.SelectToolbox(valuesLength);
                // The do-while body runs before length is tested, so a length of 0 or less still
                // writes one pixel.
                length--;
            }
            while (length > 0);
        }
    }
}
