/*
 * Blends a run of source pixels into a destination buffer in place using the hard-light formula on
 * colour values premultiplied by alpha, after scaling each source pixel by an 8-bit coverage mask.
 * The methods override base-class entry points and differ only in buffer layout: packed ARGB ints,
 * four-byte RGBA, three-byte RGB treated as opaque, and a single channel whose source is (value,
 * alpha) byte pairs. Each layout has two forms. One reads a source array alongside the mask; the
 * other takes one packed colour. All methods process uriCount pixels from the given start offsets,
 * skip pixels whose masked source alpha is 0, and keep no state between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class IconProvider : ActivityService
    {
        /// <summary>
        /// Per-pixel packed variant: pathToken holds uriCount ARGB ints starting at
        /// messagePosition, with alpha in bits 24-31 and then red, green and blue. Each pixel is
        /// blended into timerPosition starting at parentContainer. Its weight is the mask byte at
        /// variableCollection[nodePosition + i].
        /// </summary>
        internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            byte r0, g0, b0, a0;
            byte r1, g1, b1, a1;
            byte r, g, b, a;

            for(var i = 0; i < uriCount; i++)
            {
                // A mask byte of 0 leaves the destination pixel untouched, so that source pixel is
                // never unpacked.
                if (variableCollection[nodePosition + i] == 0)
                   continue;

                // The & 255 keeps only the eight bits of each field, because >> on an int whose
                // alpha is 128 or more sign-extends.
                a1 = (byte)((pathToken[messagePosition + i] >> 24) & 255);
                r1 = (byte)((pathToken[messagePosition + i] >> 16) & 255);
                g1 = (byte)((pathToken[messagePosition + i] >> 8) & 255);
                b1 = (byte)(pathToken[messagePosition + i] & 255);

                // Partial coverage scales all four channels together, since the blend below treats
                // colour as premultiplied. (x*m + 255) >> 8 approximates x*m/255: x=200, m=128
                // gives 25855 >> 8 = 100. At m=255 the step is skipped because it would return x
                // unchanged: (200*255 + 255) >> 8 = 200.
                if (variableCollection[nodePosition + i] < 255)
                {
                    a1 = (byte)((a1 * variableCollection[nodePosition + i] + 255) >> 8);
                    r1 = (byte)((r1 * variableCollection[nodePosition + i] + 255) >> 8);
                    g1 = (byte)((g1 * variableCollection[nodePosition + i] + 255) >> 8);
                    b1 = (byte)((b1 * variableCollection[nodePosition + i] + 255) >> 8);
                }
                // A source whose alpha is 0 after masking is skipped, so the destination pixel
                // keeps its exact bits.
                if (a1 == 0)
                    continue;
                a0 = (byte)((timerPosition[parentContainer + i] >> 24) & 255);
                r0 = (byte)((timerPosition[parentContainer + i] >> 16) & 255);
                g0 = (byte)((timerPosition[parentContainer + i] >> 8) & 255);
                b0 = (byte)(timerPosition[parentContainer + i] & 255);
                // diff is the destination's transparency and inv the source's. Together with ta =
                // a1*a0 they are the 255-scaled terms of the formula, and each product is brought
                // back to byte range by >> 8.
                byte diff = (byte)(255 - a0);
                byte inv = (byte)(255 - a1);
                int ta = a1*a0;

                // Hard light, decided per channel by the source. If 2*Cs < as, the channel
                // multiplies (2*Cs*Cd); otherwise it screens (as*ad - 2*(ad-Cd)*(as-Cs)). Both
                // cases add Cs*(1-ad) + Cd*(1-as). Example: r1=50, a1=200, r0=100, a0=255 takes
                // the first case and gives (10000 + 0 + 5500) >> 8 = 60.
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (a0 - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                g = (byte)(((2 * g1 < a1) ? 2 * g1 * g0 + g1 * diff + g0 * inv : ta - 2 * (a0 - g0) * (a1 - g1) + g1 * diff + g0 * inv + 255) >> 8);
                b = (byte)(((2 * b1 < a1) ? 2 * b1 * b0 + b1 * diff + b0 * inv : ta - 2 * (a0 - b0) * (a1 - b1) + b1 * diff + b0 * inv + 255) >> 8);

                // Output alpha is the source-over union a1 + a0 - a1*a0/255. For example, a1=128
                // and a0=128 give 256 - (16639 >> 8 = 64) = 192.
                a = (byte)(a1 + a0 - ((a1 * a0 + 255) >> 8));
                // Adding the shifted fields gives the same bits as OR-ing them, because each field
                // sits in its own byte. An alpha of 128 or more makes the int negative while
                // keeping the ARGB layout of the input.
                timerPosition[parentContainer + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }
        /// <summary>
        /// Solid-colour variant. pathToken is one packed ARGB colour and the mask supplies
        /// per-pixel coverage.
        /// </summary>
        internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte r0, g0, b0, a0;
            byte r1, g1, b1, a1;
            byte r, g, b, a;


            for (var i = 0; i < uriCount; i++)
            {
                // In this form messagePosition is the mask array and variableCollection is its
                // start offset. A zero mask byte skips the pixel.
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                // The colour is reloaded from the packed value on every pixel because the coverage
                // scaling below overwrites it.
                a1 = (byte)((pathToken >> 24) & 255);
                r1 = (byte)((pathToken >> 16) & 255);
                g1 = (byte)((pathToken >> 8) & 255);
                b1 = (byte)(pathToken & 255);
                if (messagePosition[variableCollection + i] < 255)
                {
                    a1 = (byte)((a1 * messagePosition[variableCollection + i] + 255) >> 8);
                    r1 = (byte)((r1 * messagePosition[variableCollection + i] + 255) >> 8);
                    g1 = (byte)((g1 * messagePosition[variableCollection + i] + 255) >> 8);
                    b1 = (byte)((b1 * messagePosition[variableCollection + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                a0 = (byte)((timerPosition[parentContainer + i] >> 24) & 255);
                r0 = (byte)((timerPosition[parentContainer + i] >> 16) & 255);
                g0 = (byte)((timerPosition[parentContainer + i] >> 8) & 255);
                b0 = (byte)(timerPosition[parentContainer + i] & 255);
                byte diff = (byte)(255 - a0);
                byte inv = (byte)(255 - a1);
                int ta = a1 * a0;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (a0 - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                g = (byte)(((2 * g1 < a1) ? 2 * g1 * g0 + g1 * diff + g0 * inv : ta - 2 * (a0 - g0) * (a1 - g1) + g1 * diff + g0 * inv + 255) >> 8);
                b = (byte)(((2 * b1 < a1) ? 2 * b1 * b0 + b1 * diff + b0 * inv : ta - 2 * (a0 - b0) * (a1 - b1) + b1 * diff + b0 * inv + 255) >> 8);
                a = (byte)(a1 + a0 - ((a1 * a0 + 255) >> 8));
                timerPosition[parentContainer + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }
        /// <summary>
        /// Four-byte RGBA variant: pixel i starts at offset + 4*i in both timerPosition and
        /// pathToken, while the mask stays one byte per pixel at nodePosition + i.
        /// </summary>
        internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            byte r0, g0, b0, a0;
            byte r1, g1, b1, a1;
            byte r, g, b, a;

            for (var i = 0; i < uriCount; i++)
            {
                if (variableCollection[nodePosition + i] == 0)
                    continue;

                // In byte buffers red comes first and alpha is the fourth byte, unlike the packed
                // ints where alpha is the top byte.
                r1 = pathToken[messagePosition + 4 * i];
                g1 = pathToken[messagePosition + 4 * i + 1];
                b1 = pathToken[messagePosition + 4 * i + 2];
                a1 = pathToken[messagePosition + 4 * i + 3];

                if (variableCollection[nodePosition + i] < 255)
                {
                    a1 = (byte)((a1 * variableCollection[nodePosition + i] + 255) >> 8);
                    r1 = (byte)((r1 * variableCollection[nodePosition + i] + 255) >> 8);
                    g1 = (byte)((g1 * variableCollection[nodePosition + i] + 255) >> 8);
                    b1 = (byte)((b1 * variableCollection[nodePosition + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                // The destination is read in the same R, G, B, A order, and the results are
                // written back in that order after the blend.
                r0 = timerPosition[parentContainer + 4 * i];
                g0 = timerPosition[parentContainer + 4 * i + 1];
                b0 = timerPosition[parentContainer + 4 * i + 2];
                a0 = timerPosition[parentContainer + 4 * i + 3];
                byte diff = (byte)(255 - a0);
                byte inv = (byte)(255 - a1);
                int ta = a1 * a0;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (a0 - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                g = (byte)(((2 * g1 < a1) ? 2 * g1 * g0 + g1 * diff + g0 * inv : ta - 2 * (a0 - g0) * (a1 - g1) + g1 * diff + g0 * inv + 255) >> 8);
                b = (byte)(((2 * b1 < a1) ? 2 * b1 * b0 + b1 * diff + b0 * inv : ta - 2 * (a0 - b0) * (a1 - b1) + b1 * diff + b0 * inv + 255) >> 8);
                a = (byte)(a1 + a0 - ((a1 * a0 + 255) >> 8));
                timerPosition[parentContainer + 4 * i] = r;
                timerPosition[parentContainer + 4 * i + 1] = g;
                timerPosition[parentContainer + 4 * i + 2] = b;
                timerPosition[parentContainer + 4 * i + 3] = a;
            }
        }
        /// <summary>
        /// Solid colour over an RGBA byte buffer. The colour arrives packed as ARGB in an int and
        /// is unpacked field by field, while the destination uses separate R, G, B, A bytes.
        /// </summary>
        internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte r0, g0, b0, a0;
            byte r1, g1, b1, a1;
            byte r, g, b, a;


            for (var i = 0; i < uriCount; i++)
            {
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                // The colour is unpacked again for every pixel because the coverage scaling below
                // overwrites a1, r1, g1 and b1.
                a1 = (byte)((pathToken >> 24) & 255);
                r1 = (byte)((pathToken >> 16) & 255);
                g1 = (byte)((pathToken >> 8) & 255);
                b1 = (byte)(pathToken & 255);
                if (messagePosition[variableCollection + i] < 255)
                {
                    a1 = (byte)((a1 * messagePosition[variableCollection + i] + 255) >> 8);
                    r1 = (byte)((r1 * messagePosition[variableCollection + i] + 255) >> 8);
                    g1 = (byte)((g1 * messagePosition[variableCollection + i] + 255) >> 8);
                    b1 = (byte)((b1 * messagePosition[variableCollection + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                r0 = timerPosition[parentContainer + 4 * i];
                g0 = timerPosition[parentContainer + 4 * i + 1];
                b0 = timerPosition[parentContainer + 4 * i + 2];
                a0 = timerPosition[parentContainer + 4 * i + 3];
                byte diff = (byte)(255 - a0);
                byte inv = (byte)(255 - a1);
                int ta = a1 * a0;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (a0 - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                g = (byte)(((2 * g1 < a1) ? 2 * g1 * g0 + g1 * diff + g0 * inv : ta - 2 * (a0 - g0) * (a1 - g1) + g1 * diff + g0 * inv + 255) >> 8);
                b = (byte)(((2 * b1 < a1) ? 2 * b1 * b0 + b1 * diff + b0 * inv : ta - 2 * (a0 - b0) * (a1 - b1) + b1 * diff + b0 * inv + 255) >> 8);
                a = (byte)(a1 + a0 - ((a1 * a0 + 255) >> 8));
                timerPosition[parentContainer + 4 * i] = r;
                timerPosition[parentContainer + 4 * i + 1] = g;
                timerPosition[parentContainer + 4 * i + 2] = b;
                timerPosition[parentContainer + 4 * i + 3] = a;
            }
        }
        /// <summary>
        /// The destination here is three bytes per pixel (R, G, B) with no alpha, while the source
        /// stays four-byte RGBA. alpha = 255 makes the destination count as fully opaque.
        /// </summary>
        internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            byte r0, g0, b0;
            byte alpha = 255;
            byte r1, g1, b1, a1;
            byte r, g, b;

            for (var i = 0; i < uriCount; i++)
            {
                if (variableCollection[nodePosition + i] == 0)
                    continue;

                r1 = pathToken[messagePosition + 4 * i];
                g1 = pathToken[messagePosition + 4 * i + 1];
                b1 = pathToken[messagePosition + 4 * i + 2];
                a1 = pathToken[messagePosition + 4 * i + 3];

                if (variableCollection[nodePosition + i] < 255)
                {
                    a1 = (byte)((a1 * variableCollection[nodePosition + i] + 255) >> 8);
                    r1 = (byte)((r1 * variableCollection[nodePosition + i] + 255) >> 8);
                    g1 = (byte)((g1 * variableCollection[nodePosition + i] + 255) >> 8);
                    b1 = (byte)((b1 * variableCollection[nodePosition + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                r0 = timerPosition[parentContainer + 3 * i];
                g0 = timerPosition[parentContainer + 3 * i + 1];
                b0 = timerPosition[parentContainer + 3 * i + 2];
                // Because alpha is fixed at 255, diff is 0 and the Cs*(1-ad) term drops out, while
                // ta is a1*255. No output alpha is computed because the buffer has no slot for it.
                byte diff = (byte)(255 - alpha);
                byte inv = (byte)(255 - a1);
                int ta = a1 * alpha;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (alpha - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                g = (byte)(((2 * g1 < a1) ? 2 * g1 * g0 + g1 * diff + g0 * inv : ta - 2 * (alpha - g0) * (a1 - g1) + g1 * diff + g0 * inv + 255) >> 8);
                b = (byte)(((2 * b1 < a1) ? 2 * b1 * b0 + b1 * diff + b0 * inv : ta - 2 * (alpha - b0) * (a1 - b1) + b1 * diff + b0 * inv + 255) >> 8);
                
                timerPosition[parentContainer + 3 * i] = r;
                timerPosition[parentContainer + 3 * i + 1] = g;
                timerPosition[parentContainer + 3 * i + 2] = b;
            }
        }
        /// <summary>
        /// Solid packed ARGB colour over a three-byte RGB destination, with the mask array passed
        /// as messagePosition and its offset as variableCollection.
        /// </summary>
        internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte r0, g0, b0;
            byte alpha = 255;
            byte r1, g1, b1, a1;
            byte r, g, b;


            for (var i = 0; i < uriCount; i++)
            {
                if (messagePosition[variableCollection + i] == 0)
                    continue;
                // The colour is reloaded on each pixel because the mask scaling overwrites the
                // unpacked channels.
                a1 = (byte)((pathToken >> 24) & 255);
                r1 = (byte)((pathToken >> 16) & 255);
                g1 = (byte)((pathToken >> 8) & 255);
                b1 = (byte)(pathToken & 255);
                if (messagePosition[variableCollection + i] < 255)
                {
                    a1 = (byte)((a1 * messagePosition[variableCollection + i] + 255) >> 8);
                    r1 = (byte)((r1 * messagePosition[variableCollection + i] + 255) >> 8);
                    g1 = (byte)((g1 * messagePosition[variableCollection + i] + 255) >> 8);
                    b1 = (byte)((b1 * messagePosition[variableCollection + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                r0 = timerPosition[parentContainer + 3 * i];
                g0 = timerPosition[parentContainer + 3 * i + 1];
                b0 = timerPosition[parentContainer + 3 * i + 2];
                var diff = (byte)(255 - alpha);
                var inv = (byte)(255 - a1);
                var ta = a1 * alpha;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (alpha - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                g = (byte)(((2 * g1 < a1) ? 2 * g1 * g0 + g1 * diff + g0 * inv : ta - 2 * (alpha - g0) * (a1 - g1) + g1 * diff + g0 * inv + 255) >> 8);
                b = (byte)(((2 * b1 < a1) ? 2 * b1 * b0 + b1 * diff + b0 * inv : ta - 2 * (alpha - b0) * (a1 - b1) + b1 * diff + b0 * inv + 255) >> 8);

                timerPosition[parentContainer + 3 * i] = r;
                timerPosition[parentContainer + 3 * i + 1] = g;
                timerPosition[parentContainer + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// Single-channel variant: the destination is one byte per pixel, and the source is two
        /// bytes per pixel (value, then alpha). The hard-light formula runs on that one channel
        /// against a destination treated as opaque.
        /// </summary>
        internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
        {
            byte r0;

            byte alpha = 255;
            byte r1, a1;
            byte r;

            for (var i = 0; i < uriCount; i++)
            {
                r1 = pathToken[messagePosition + 2 * i];
                a1 = pathToken[messagePosition + 2 * i + 1];

                // There is no separate zero-mask check. A mask of 0 gives a1 = (a1*0 + 255) >> 8 =
                // 0, which the next test skips.
                if (variableCollection[nodePosition + i] < 255)
                {
                    a1 = (byte)((a1 * variableCollection[nodePosition + i] + 255) >> 8);
                    r1 = (byte)((r1 * variableCollection[nodePosition + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                // The destination offset advances by one per pixel, while the source offset
                // advances by two.
                r0 = timerPosition[parentContainer + i];
                byte diff = (byte)(255 - alpha);
                byte inv = (byte)(255 - a1);
                int ta = a1 * alpha;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (alpha - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);
                
                timerPosition[parentContainer + i] = r;
            }
        }
        /// <summary>
        /// Solid single-channel colour: the value is in bits 0-7 of pathToken and its alpha in bits
        /// 8-15. Both are reloaded each pixel because the mask scaling overwrites them.
        /// </summary>
        internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
        {
            byte r0;
            byte alpha = 255;
            byte r1, a1;
            byte r;


            for (var i = 0; i < uriCount; i++)
            {
                // As in the array form, a mask byte of 0 drives a1 to 0 through the scaling, so
                // the pixel is skipped by the a1 test.
                a1 = (byte)((pathToken >> 8) & 255);
                r1 = (byte)(pathToken & 255);
                if (messagePosition[variableCollection + i] < 255)
                {
                    a1 = (byte)((a1 * messagePosition[variableCollection + i] + 255) >> 8);
                    r1 = (byte)((r1 * messagePosition[variableCollection + i] + 255) >> 8);
                }
                if (a1 == 0)
                    continue;
                r0 = timerPosition[parentContainer + i];
                byte diff = (byte)(255 - alpha);
                byte inv = (byte)(255 - a1);
                int ta = a1 * alpha;
                r = (byte)(((2 * r1 < a1) ? 2 * r1 * r0 + r1 * diff + r0 * inv : ta - 2 * (alpha - r0) * (a1 - r1) + r1 * diff + r0 * inv + 255) >> 8);

                timerPosition[parentContainer + i] = r;
            }
        }
    }
}
