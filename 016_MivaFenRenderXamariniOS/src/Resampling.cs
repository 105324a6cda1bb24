/*
 * Bilinear samplers that fill a span of packed ARGB values from a source image. For each output
 * pixel they take the fixed-point source position from the shared ViewCollection and split it into
 * a whole pixel and an 8-bit fraction. They blend the four neighbouring pixels with area weights,
 * then advance the view. ToolbarInvoker reads four bytes per entry from its own array, at the
 * index RebuildResource returns. ToolbarAttribute reads three-byte pixels straight from the
 * image's first strip and writes a fixed alpha.
 */
using CoreGraphics;
using MivaFen.Rendering.Core;
using MivaFen.Content;
using MivaFen.Core;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolbarInvoker : ControlEventArgs
    {
        /// <summary>
        /// Entry table with four bytes per entry; the result of RebuildResource selects the entry.
        /// </summary>
        private byte[] valuesHandle;

        internal ToolbarInvoker(PdfVisualImage image, ViewCollection actions, byte[] data, byte operation)
            : base(image, actions, operation)
        {
            logLength = 1;
            valuesHandle = data;
        }
        /// <summary>
        /// The base returns 0, so without an override every sample reads the first entry.
        /// </summary>
        internal virtual int RebuildResource(int x, int y)
        {
            return 0;
        }

        internal override void BuildTextFile(int[] data, int offset, int startX, int startY, int count)
        {
            var view = urlInstance;

            view.AttachView(startX + managerMap, startY + valuesDisposed, count);
            int w = lastName.Width;
            int h = lastName.Height;
            var sum = new int[4];

            do
            {
                int srcX = 0;
                int srcY = 0;
                view.JoinDeployment(ref srcX, ref srcY);

                // Subtracting lockHeader and wrapperSet before the split changes which pixel pair
                // the fraction blends between.
                srcX -= lockHeader;
                srcY -= wrapperSet;

                // An arithmetic shift floors, so a position of -64 gives index -1, and the mask
                // below leaves a fraction of 192.
                int unresampledIndexX = (srcX >> 8);
                int unresampledIndexY = (srcY >> 8);

                // Starting each sum at 32768 makes the final >> 16 round to nearest instead of
                // truncating.
                sum[0] = sum[1] = sum[2] = sum[3] = 32768;

                srcX &= 255;
                srcY &= 255;
                int x;
                int y;

                x = unresampledIndexX;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                y = unresampledIndexY;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= h)
                {
                    y = h - 1;
                }
                // Rows are read bottom-up, so row y of the image maps to stored row Height - y -
                // 1.
                int mapIndex = RebuildResource(x, lastName.Height - y - 1);
                // The four weights add up to keywordsEnabled squared. For example, fractions 64
                // and 128 with keywordsEnabled 256 give weights 24576, 8192, 24576 and 8192,
                // totalling 65536, which the final >> 16 divides back out.
                int weight = (keywordsEnabled - srcX) * (keywordsEnabled - srcY);

                sum[0] += weight * valuesHandle[4 * mapIndex];
                sum[1] += weight * valuesHandle[4 * mapIndex + 1];
                sum[2] += weight * valuesHandle[4 * mapIndex + 2];
                sum[3] += weight * valuesHandle[4 * mapIndex + 3];

                // The second tap reuses the clamped y of the first tap; the fourth tap reuses the
                // y+1 of the third.
                x = unresampledIndexX + 1;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                mapIndex = RebuildResource(x, lastName.Height - y - 1);
                weight = srcX * (keywordsEnabled - srcY);

                sum[0] += weight * valuesHandle[4 * mapIndex];
                sum[1] += weight * valuesHandle[4 * mapIndex + 1];
                sum[2] += weight * valuesHandle[4 * mapIndex + 2];
                sum[3] += weight * valuesHandle[4 * mapIndex + 3];

                x = unresampledIndexX;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                y = unresampledIndexY + 1;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= h)
                {
                    y = h - 1;
                }
                if (y >= h)
                {
                    y = h - 1;
                }

                mapIndex = RebuildResource(x, lastName.Height - y - 1);
                weight = (keywordsEnabled - srcX) * srcY;

                sum[0] += weight * valuesHandle[4 * mapIndex];
                sum[1] += weight * valuesHandle[4 * mapIndex + 1];
                sum[2] += weight * valuesHandle[4 * mapIndex + 2];
                sum[3] += weight * valuesHandle[4 * mapIndex + 3];

                x = unresampledIndexX + 1;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                mapIndex = RebuildResource(x, lastName.Height - y - 1);
                weight = srcX * srcY;

                sum[0] += weight * valuesHandle[4 * mapIndex];
                sum[1] += weight * valuesHandle[4 * mapIndex + 1];
                sum[2] += weight * valuesHandle[4 * mapIndex + 2];
                sum[3] += weight * valuesHandle[4 * mapIndex + 3];

                // Alpha is the blended entry alpha scaled by logSet with rounding, and the colour
                // channels take bits 16, 8 and 0.
                data[offset] = (((255 + (sum[3] >> 16) * logSet) >> 8) << 24)
                                                  + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16);

                offset++;
                // SplitDirectory advances the same view object that was read above. The do-while
                // writes at least one pixel.
                urlInstance = ViewCollection.SplitDirectory(urlInstance);
                count--;
            } while (count > 0);
        }
    }

    /// <summary>
    /// Samples three-byte pixels and writes a fixed alpha, so it keeps only three running sums.
    /// </summary>
    internal class ToolbarAttribute : ControlEventArgs
    {
        internal ToolbarAttribute(PdfVisualImage image, ViewCollection actions, byte operation)
            : base(image, actions, operation)
        {
            logLength = 3;
        }

        internal override void BuildTextFile(int[] data, int offset, int startX, int startY, int count)
        {
            var view = urlInstance;

            view.AttachView(startX + managerMap, startY + valuesDisposed, count);
            // Pixels are three bytes each in one strip and are indexed directly, with no lookup
            // table.
            byte[] rgb = ((lastName.ImageStream) as PdfImageStream).Strips[0];
            int w = lastName.Width;
            int h = lastName.Height;
            var sum = new int[logLength];
            do
            {
                int srcX = 0;
                int srcY = 0;
                view.JoinDeployment(ref srcX, ref srcY);

                srcX -= lockHeader;
                srcY -= wrapperSet;

                int unresampledIndexX = (srcX >> 8);
                int unresampledIndexY = (srcY >> 8);

                sum[0] = sum[1] = sum[2] = 32768;

                srcX &= 255;
                srcY &= 255;
                int mapIndex;
                int weight;
                int x = unresampledIndexX;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                int y = unresampledIndexY;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= h)
                {
                    y = h - 1;
                }

                // Byte index of the three-byte pixel: for width 4, stored row 2 and column 1, the
                // first byte is (2*4+1)*3 = 27.
                mapIndex = ((lastName.Height - y - 1) * w + x) * logLength;

                weight = (keywordsEnabled - srcX) * (keywordsEnabled - srcY);
                sum[0] += weight * rgb[mapIndex++];
                sum[1] += weight * rgb[mapIndex++];
                sum[2] += weight * rgb[mapIndex];

                x = unresampledIndexX + 1;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                mapIndex = ((lastName.Height - y - 1) * w + x) * logLength;

                weight = srcX * (keywordsEnabled - srcY);
                sum[0] += weight * rgb[mapIndex++];
                sum[1] += weight * rgb[mapIndex++];
                sum[2] += weight * rgb[mapIndex];

                x = unresampledIndexX;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                y = unresampledIndexY + 1;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= h)
                {
                    y = h - 1;
                }
                if (y >= h)
                {
                    y = h - 1;
                }

                mapIndex = ((lastName.Height - y - 1) * w + x) * logLength;

                weight = (keywordsEnabled - srcX) * srcY;
                sum[0] += weight * rgb[mapIndex++];
                sum[1] += weight * rgb[mapIndex++];
                sum[2] += weight * rgb[mapIndex];

                x = unresampledIndexX + 1;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= w)
                {
                    x = w - 1;
                }

                mapIndex = ((lastName.Height - y - 1) * w + x) * logLength;

                weight = srcX * srcY;
                sum[0] += weight * rgb[mapIndex++];
                sum[1] += weight * rgb[mapIndex++];
                sum[2] += weight * rgb[mapIndex];

                // logSet goes straight into the alpha byte, whereas ToolbarInvoker scales it by
                // the sampled alpha.
                data[offset] = (logSet << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16);

                offset++;
                urlInstance = ViewCollection.SplitDirectory(urlInstance);
                count--;
            } while (count > 0);
        }
    }
}
