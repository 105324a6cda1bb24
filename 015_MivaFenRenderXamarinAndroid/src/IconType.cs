/*
 * Resamples a three-byte-per-pixel image along one output row with bilinear filtering and writes
 * packed ARGB ints whose alpha is always the overall alpha. Each output pixel takes an 8.8
 * fixed-point source position from the placement, blends its four neighbours by fractional
 * distance with edge clamping, and then steps the placement.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class IconType : MemoryStack
    {
        internal IconType(PdfVisualImage visualImage, 
            ReferenceCollection backgroundImagePlacement, 
            byte backgroundImageAlpha) : 
            base(visualImage, backgroundImagePlacement, backgroundImageAlpha)
        {
            // Three bytes per pixel, packed in their stored order into bits 16–23, 8–15 and 0–7.
            logLength = 3;
        }

        /// <summary>
        /// Writes count entries into color from index alpha, for output row weight starting at
        /// column length; count below 1 still writes one entry.
        /// </summary>
        internal override void CleanTeltanex(int[] color, int alpha, int length, int weight, int count)
        {
            // Pixel centres: 0.5 is added to both coordinates.
            iLine.ConnectStub(length + uriPosition, weight + previousFont, count);
            byte[] imageData = (nodeCache.ImageStream as PdfImageStream).Strips[0];
            int imgWidth = nodeCache.Width;
            int imgHeight = nodeCache.Height;

            var srcColor = new int[3];
            do
            {
                int index;
                int xx = 0;
                int yy = 0;
                iLine.ReduceSymbol(ref xx, ref yy);
                // Half-pixel shift, 128 in 8.8 units, so a sample point on a source pixel centre
                // takes that pixel alone.
                xx -= logMap;
                yy -= syncObjectAvailable;
                int cx = xx >> 8;
                int cy = yy >> 8;
                // 0x8000 is half the total weight of 65536, so the >>16 below rounds to nearest.
                srcColor[0] = srcColor[1] = srcColor[2] = 0x8000;
                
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

                // Row yi is read from the mirrored position, so yi 0 reads the last stored row.
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;
                xx &= 0xff;
                yy &= 0xff;
                int intens;
                // Worked example: fractions xx 64 and yy 0 give weights 49152 and 16384 to the two
                // upper pixels; with values 100 and 200 the sum plus the bias is 8224768, and >>16
                // gives 125.
                intens = (0x100 - xx)*(0x100 - yy);
                
                srcColor[0] += intens*imageData[index++];
                srcColor[1] += intens*imageData[index++];
                srcColor[2] += intens*imageData[index];

                // At the last column cx+1 clamps to cx, so the edge pixel takes the full weight.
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
                
                srcColor[0] += intens*imageData[index++];
                srcColor[1] += intens*imageData[index++];
                srcColor[2] += intens*imageData[index];

                xi = cx;
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                // Lower row, clamped the same way at the bottom.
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
                srcColor[0] += intens*imageData[index++];
                srcColor[1] += intens*imageData[index++];
                srcColor[2] += intens*imageData[index];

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

                // The four weights always add to 65536, so each channel ends in 0..255 after the
                // shift.
                intens = xx*yy;
                srcColor[0] += intens*imageData[index++];
                srcColor[1] += intens*imageData[index++];
                srcColor[2] += intens*imageData[index];

                // Alpha comes only from the overall alpha.
                color[alpha] = (lockCollection << 24) |
                               ((srcColor[0] >> 16) << 16) | ((srcColor[1] >> 16) << 8) |
                               (srcColor[2] >> 16);
                alpha++;
                // Steps the placement to the next output pixel; the same object is returned.
                iLine = ReferenceCollection.CloneLine(iLine);
                count--;
            } while (count > 0);
        }
    }
}
