/*
 * Resamples a four-byte-per-pixel image along one output row with bilinear filtering and writes
 * packed ARGB ints. Each output pixel takes an 8.8 fixed-point source position from the placement
 * held in iLine, blends the four surrounding pixels by their fractional distances, and steps the
 * placement once before the next pixel. When a second sampler is given, it fills its own row
 * first, and the low byte of each of its results, scaled by the overall alpha, replaces the alpha
 * computed here.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ComponentType : MemoryStack
    {
        /// <summary>
        /// Optional sampler whose output row supplies a per-pixel alpha; null keeps the
        /// interpolated alpha.
        /// </summary>
        private MemoryStack floodFillStack;

        internal ComponentType(PdfVisualImage visualImage, 
            ReferenceCollection backgroundImagePlacement, 
            byte backgroundImageAlpha, MemoryStack floodFillStack) : 
            base(visualImage, backgroundImagePlacement, backgroundImageAlpha)
        {
            // Four bytes per pixel; the fourth byte is used as alpha.
            logLength = 4;
            this.floodFillStack = floodFillStack;
        }

        /// <summary>
        /// Fills count entries of color starting at index alpha, for output row weight beginning at
        /// column length; at least one entry is written even for count below 1, since the loop body
        /// runs before the test.
        /// </summary>
        internal override void CleanTeltanex(int[] color, int alpha, int length, int weight, int count)
        {
            // Sets the placement span at the pixel centres, 0.5 past the integer coordinates.
            iLine.ConnectStub(length + uriPosition, weight + previousFont, count);
            byte[] imageData = (nodeCache.ImageStream as PdfImageStream).Strips[0];

            int imgWidth = nodeCache.Width;
            int imgHeight = nodeCache.Height;

            var srcColor = new int[4];

            // Receives the mask sampler's row for the same start column, row and count.
            var backgroundColors = new int[count];
            int index;
            int paramindex = alpha;
            if (floodFillStack != null)
                floodFillStack.CleanTeltanex(backgroundColors, 0, length, weight, count);
            do
            {
                int xx = 0;
                int yy = 0;
                iLine.ReduceSymbol(ref xx, ref yy);
                // Moves the position back by half a pixel (128 in 8.8 units) so a point on a
                // source pixel centre takes its whole weight from that pixel.
                xx -= logMap;
                yy -= syncObjectAvailable;
                // The integer part gives the upper-left neighbour; the low 8 bits, kept below,
                // give the blend fractions.
                int cx = xx >> 8;
                int cy = yy >> 8;
                // Starting each sum at 0x8000, half of the 0x10000 total weight, makes the final
                // >>16 round to nearest.
                srcColor[0] = srcColor[1] = srcColor[2] = srcColor[3] = 0x8000;

                int xi;
                xi = cx;
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                int yi;
                yi = cy;
                if (yi < 0)
                {
                    yi = 0;
                }
                else if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }

                // Rows are read mirrored: yi 0 addresses the last stored row.
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;
                xx &= 0xff;
                yy &= 0xff;
                int intens;
                // The four weights (256-fx)(256-fy), fx(256-fy), (256-fx)fy and fx·fy always sum
                // to 65536; for example fx 64 and fy 0 give 49152 here and 16384 to the right
                // neighbour.
                intens = (0x100 - xx)*(0x100 - yy);

                // A pixel whose fourth byte is 0 adds white to the colour channels and nothing to
                // alpha.
                if (imageData[index + 3] == 0)
                {
                    srcColor[0] += intens*0xFF;
                    srcColor[1] += intens*0xFF;
                    srcColor[2] += intens*0xFF;
                }
                else
                {
                    srcColor[0] += intens*imageData[index++];
                    srcColor[1] += intens*imageData[index++];
                    srcColor[2] += intens*imageData[index++];
                    srcColor[3] += intens*imageData[index];
                }

                // Right neighbour; at the last column it clamps back onto the same pixel, so edge
                // pixels repeat.
                xi = cx + 1;
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                yi = cy;
                if (yi < 0)
                {
                    yi = 0;
                }
                else if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;

                intens = xx*(0x100 - yy);
                if (imageData[index + 3] == 0)
                {
                    srcColor[0] += intens*0xFF;
                    srcColor[1] += intens*0xFF;
                    srcColor[2] += intens*0xFF;
                }
                else
                {
                    srcColor[0] += intens*imageData[index++];
                    srcColor[1] += intens*imageData[index++];
                    srcColor[2] += intens*imageData[index++];
                    srcColor[3] += intens*imageData[index];
                }

                xi = cx;
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                // Lower neighbour, clamped the same way at the last row.
                yi = cy + 1;
                if (yi < 0)
                {
                    yi = 0;
                }
                else if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }
                if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;

                intens = (0x100 - xx)*yy;
                if (imageData[index + 3] == 0)
                {
                    srcColor[0] += intens*0xFF;
                    srcColor[1] += intens*0xFF;
                    srcColor[2] += intens*0xFF;
                }
                else
                {
                    srcColor[0] += intens*imageData[index++];
                    srcColor[1] += intens*imageData[index++];
                    srcColor[2] += intens*imageData[index++];
                    srcColor[3] += intens*imageData[index];
                }

                xi = cx + 1;
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                yi = cy + 1;
                if (yi < 0)
                {
                    yi = 0;
                }
                else if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;

                // Diagonal neighbour.
                intens = xx*yy;
                if (imageData[index + 3] == 0)
                {
                    srcColor[0] += intens*0xFF;
                    srcColor[1] += intens*0xFF;
                    srcColor[2] += intens*0xFF;
                }
                else
                {
                    srcColor[0] += intens*imageData[index++];
                    srcColor[1] += intens*imageData[index++];
                    srcColor[2] += intens*imageData[index++];
                    srcColor[3] += intens*imageData[index];
                }

                // Each sum >>16 lands in 0..255; alpha is further scaled by the overall alpha, so
                // interpolated 255 with overall 128 gives 128.
                color[alpha] =
          (((((srcColor[3] >> 16) * lockCollection / 255)) << 24)) |
          ((srcColor[0] >> 16) << 16) | ((srcColor[1] >> 16) << 8) | (srcColor[2] >> 16);

                alpha++;
                // The placement steps along its span in place and returns the same object.
                iLine = ReferenceCollection.CloneLine(iLine);
                count--;
            } while (count > 0);
            // Only alpha is overridden; the colour bits from the bilinear result stay.
            if (floodFillStack != null)
            {
                for (int i = 0; i < backgroundColors.Length; i++)
                {                    
                    // Mask byte 255 with overall alpha 255 gives (65025+255)>>8 = 255; mask byte 0
                    // gives 0.
                    short alphaColor = (short)(((backgroundColors[i] & 0xff) * lockCollection + 0xff) >> 8);
                    color[paramindex + i] = (color[paramindex + i] & 0xffffff) + (alphaColor << 24);
                }
            }
        }
    }
}
