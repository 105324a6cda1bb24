/*
 * Renders a row of pixels from a palette-indexed image using nearest-neighbour sampling. For each
 * output pixel, DisablePackage reads an 8.8 fixed-point image position from the shared
 * ConditionSet and clamps it to the image. It then passes the column and the flipped row to
 * ResolveSelection, which subclasses override to return a palette index; the base version returns
 * 0. That index selects a four-byte palette entry, which is packed into a 32-bit pixel.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class Activator : TextFileStream
    {
        private byte[] palette;
        internal Activator(PdfVisualImage image, ConditionSet mapper, byte[] palette, byte opacity)
            : base(image, mapper, opacity)
        {
            namesLength = 1;
            this.palette = palette;
        }
        internal virtual int ResolveSelection(int x, int y)
        {
            return 0;
        }
        internal override void DisablePackage(int[] pixels, int offset, int x, int y, int count)
        {
            nameMap.ProcessAssistant(x + activeCaption, y + variableCache, count);
            int width = currentNode.Width;
            int height = currentNode.Height;
            // The do-while writes one pixel before it tests count, so callers pass a count of at
            // least one.
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                nameMap.SelectControl(ref fx, ref fy);
                int column = fx >> 8;
                int row = fy >> 8;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // Stored rows run bottom-up. With a height of 10, mapped row 2 reads stored row 7.
                index = ResolveSelection(column, currentNode.Height - row - 1);
                // Entry bytes 0, 1 and 2 go to bits 16-23, 8-15 and 0-7, and byte 3 goes to bits
                // 24-31.
                pixels[offset] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + (palette[4 * index + 2]);
                offset++;
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                count--;
            }
            while (count > 0);
        }
    }
}
