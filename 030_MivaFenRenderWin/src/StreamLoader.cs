/*
 * Composites a source onto a destination pixel buffer in place, one mask byte per pixel, using the
 * screen formula s + d − s·d/255 on premultiplied channels. The source is either a per-pixel array
 * or one packed color used for every pixel. Destinations come as packed 32-bit ARGB ints,
 * four-byte r,g,b,a runs, three-byte opaque r,g,b runs, or single bytes fed from two-byte
 * gray,alpha sources. Every method follows the same steps per pixel: skip a zero mask, scale the
 * source by the mask when it is below 255, skip a zero scaled alpha, blend, and write back. The
 * class keeps no state between calls.
 */
using System.Drawing.Imaging;
using MivaFen;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides the StreamTree blend hooks; it has no fields and an empty constructor, so calls
    /// share no instance state.
    /// </summary>
    internal class StreamLoader : StreamTree
    {
        public StreamLoader()
        { }


        /// <summary>
        /// Blends per-pixel packed ARGB source ints (keywordsID from lastCaption) into packed ARGB
        /// destination ints (valuesCount from handlerCollection), masked by lineAvailable from
        /// nextMessage. All three advance one element per pixel, so each must hold userDataLength
        /// entries past its offset.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            // q, j, k, l hold the source alpha, red, green and blue; pa, pr, pg, pb the
            // premultiplied source; a, r, g, b the destination and then the result.
            byte a, r, g, b, pa, pr, pg, pb, q, j, k, l;

            // userDataLength is the pixel count; zero or a negative value runs no iterations and
            // changes nothing.
            for (int i = 0; i < userDataLength; i++)
            {
                // A zero mask byte leaves the destination pixel untouched.
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    // Source alpha sits in the top byte, followed by red, green and blue.
                    q = (byte)((keywordsID[lastCaption + i] >> 24) & 0xff);
                    j = (byte)((keywordsID[lastCaption + i] >> 16) & 0xff);
                    k = (byte)((keywordsID[lastCaption + i] >> 8) & 0xff);
                    l = (byte)(keywordsID[lastCaption + i] & 0xff);

                    // Each channel is scaled by mask/255 with a rounding bias, e.g. j = 200 and
                    // mask 128 give (25600 + 255) >> 8 = 100. A mask of 255 would return every
                    // value unchanged, because (x * 255 + 255) >> 8 equals x for any byte, so that
                    // case is skipped.
                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        j = (byte)((j * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        k = (byte)((k * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        l = (byte)((l * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    // A source that is fully transparent after masking changes nothing; this check
                    // also keeps the new alpha below from being zero.
                    if (q != 0x00)
                    {
                        // Source colors are premultiplied by the masked alpha pa, so pr, pg and pb
                        // lie in 0..pa.
                        pa = q;
                        pr = (byte)((j * pa + 0xff) >> 8);
                        pg = (byte)((k * pa + 0xff) >> 8);
                        pb = (byte)((l * pa + 0xff) >> 8);

                        // The destination is unpacked with the same layout as the source: alpha in
                        // the top byte.
                        a = (byte)((valuesCount[handlerCollection + i] >> 24) & 0xff);
                        r = (byte)((valuesCount[handlerCollection + i] >> 16) & 0xff);
                        g = (byte)((valuesCount[handlerCollection + i] >> 8) & 0xff);
                        b = (byte)(valuesCount[handlerCollection + i] & 0xff);

                        // Destination colors are premultiplied by their own alpha, so both sides
                        // of the blend are in the same form.
                        byte a1 = (byte)((r * a + 0xff) >> 8);
                        byte b1 = (byte)((g * a + 0xff) >> 8);
                        byte c1 = (byte)((b * a + 0xff) >> 8);

                        // Screen per channel: s + d − s·d/255. For example, pr = 100 and a1 = 100
                        // give 200 − ((10000 + 255) >> 8) = 200 − 40 = 160.
                        r = (byte)(pr + a1 - (byte)((pr * a1 + 0xff) >> 8));
                        g = (byte)(pg + b1 - (byte)((pg * b1 + 0xff) >> 8));
                        b = (byte)(pb + c1 - (byte)((pb * c1 + 0xff) >> 8));

                        // Alpha is combined as pa + a − pa·a/255. The subtracted term is never
                        // more than a, so the new alpha is at least pa, hence at least 1, and the
                        // divisions below cannot be by zero.
                        a = (byte)(pa + a - (byte)((pa * a + 0xff) >> 8));

                        // The blended colors are premultiplied, so they are divided by the new alpha
                        // before being stored in straight form.
                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        // The a / 2 term rounds the division to nearest and Min caps the result at
                        // 255; e.g. r = 100 with a = 200 gives (25500 + 100) / 200 = 128.
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                        // Repacked as ARGB; an alpha of 128 or more lands in the sign bit, so the
                        // stored int is negative but carries the same bits.
                        valuesCount[handlerCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same blend as the overload above, but keywordsID is one packed ARGB color used
        /// for every pixel and lastCaption is the mask array, read from lineAvailable. Only the
        /// destination and the mask advance per pixel.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a, r, g, b, pa, pr, pg, pb, q, j, k, l;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    // The color is unpacked inside the loop because the mask scaling below
                    // overwrites q, j, k and l for each pixel.
                    q = (byte)((keywordsID >> 24) & 0xff);
                    j = (byte)((keywordsID >> 16) & 0xff);
                    k = (byte)((keywordsID >> 8) & 0xff);
                    l = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        j = (byte)((j * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        k = (byte)((k * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        l = (byte)((l * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }

                    // Zero masked alpha leaves the pixel as it was.
                    if (q != 0x00)
                    {
                        pa = q;
                        pr = (byte)((j * pa + 0xff) >> 8);
                        pg = (byte)((k * pa + 0xff) >> 8);
                        pb = (byte)((l * pa + 0xff) >> 8);

                        // Destination pixel, packed with alpha in the top byte.
                        a = (byte)((valuesCount[handlerCollection + i] >> 24) & 0xff);
                        r = (byte)((valuesCount[handlerCollection + i] >> 16) & 0xff);
                        g = (byte)((valuesCount[handlerCollection + i] >> 8) & 0xff);
                        b = (byte)(valuesCount[handlerCollection + i] & 0xff);

                        byte a1 = (byte)((r * a + 0xff) >> 8);
                        byte b1 = (byte)((g * a + 0xff) >> 8);
                        byte c1 = (byte)((b * a + 0xff) >> 8);

                        r = (byte)(pr + a1 - (byte)((pr * a1 + 0xff) >> 8));
                        g = (byte)(pg + b1 - (byte)((pg * b1 + 0xff) >> 8));
                        b = (byte)(pb + c1 - (byte)((pb * c1 + 0xff) >> 8));

                        a = (byte)(pa + a - (byte)((pa * a + 0xff) >> 8));

                        // Converted back to straight color with rounding, as in the overload
                        // above.
                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                        valuesCount[handlerCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer variant: source and destination are runs of four bytes per pixel, read and
        /// written in r, g, b, a order at offset + i * 4, while the mask still advances one byte
        /// per pixel.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a, r, g, b, pa, pr, pg, pb, q, j, k, l;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    // In this layout alpha comes last, unlike the packed ints where it is the top
                    // byte.
                    j = keywordsID[lastCaption + i * 4];
                    k = keywordsID[lastCaption + i * 4 + 1];
                    l = keywordsID[lastCaption + i * 4 + 2];
                    q = keywordsID[lastCaption + i * 4 + 3];

                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        j = (byte)((j * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        k = (byte)((k * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        l = (byte)((l * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    // Skipped when masking leaves no source alpha.
                    if (q != 0x00)
                    {
                        pa = q;
                        pr = (byte)((j * pa + 0xff) >> 8);
                        pg = (byte)((k * pa + 0xff) >> 8);
                        pb = (byte)((l * pa + 0xff) >> 8);

                        // Destination channels are read from the same four-byte layout as the
                        // source.
                        r = valuesCount[handlerCollection + i * 4];
                        g = valuesCount[handlerCollection + i * 4 + 1];
                        b = valuesCount[handlerCollection + i * 4 + 2];
                        a = valuesCount[handlerCollection + i * 4 + 3];

                        byte a1 = (byte)((r * a + 0xff) >> 8);
                        byte b1 = (byte)((g * a + 0xff) >> 8);
                        byte c1 = (byte)((b * a + 0xff) >> 8);

                        r = (byte)(pr + a1 - (byte)((pr * a1 + 0xff) >> 8));
                        g = (byte)(pg + b1 - (byte)((pg * b1 + 0xff) >> 8));
                        b = (byte)(pb + c1 - (byte)((pb * c1 + 0xff) >> 8));

                        a = (byte)(pa + a - (byte)((pa * a + 0xff) >> 8));

                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                        // Written back in the order it was read, alpha last.
                        valuesCount[handlerCollection + i * 4] = r;
                        valuesCount[handlerCollection + i * 4 + 1] = g;
                        valuesCount[handlerCollection + i * 4 + 2] = b;
                        valuesCount[handlerCollection + i * 4 + 3] = a;
                    }
                }
            }

        }

        /// <summary>
        /// Four-byte destination with one packed ARGB source color for every pixel, masked by
        /// lastCaption from lineAvailable.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a, r, g, b, pa, pr, pg, pb, q, j, k, l;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    // The packed color keeps alpha in its top byte even though the destination
                    // stores it last.
                    q = (byte)((keywordsID >> 24) & 0xff);
                    j = (byte)((keywordsID >> 16) & 0xff);
                    k = (byte)((keywordsID >> 8) & 0xff);
                    l = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        j = (byte)((j * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        k = (byte)((k * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        l = (byte)((l * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }

                    // Zero masked alpha leaves the pixel unchanged.
                    if (q != 0x00)
                    {
                        pa = q;
                        pr = (byte)((j * pa + 0xff) >> 8);
                        pg = (byte)((k * pa + 0xff) >> 8);
                        pb = (byte)((l * pa + 0xff) >> 8);

                        r = valuesCount[handlerCollection + i * 4];
                        g = valuesCount[handlerCollection + i * 4 + 1];
                        b = valuesCount[handlerCollection + i * 4 + 2];
                        a = valuesCount[handlerCollection + i * 4 + 3];

                        byte a1 = (byte)((r * a + 0xff) >> 8);
                        byte b1 = (byte)((g * a + 0xff) >> 8);
                        byte c1 = (byte)((b * a + 0xff) >> 8);

                        r = (byte)(pr + a1 - (byte)((pr * a1 + 0xff) >> 8));
                        g = (byte)(pg + b1 - (byte)((pg * b1 + 0xff) >> 8));
                        b = (byte)(pb + c1 - (byte)((pb * c1 + 0xff) >> 8));

                        a = (byte)(pa + a - (byte)((pa * a + 0xff) >> 8));

                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                        valuesCount[handlerCollection + i * 4] = r;
                        valuesCount[handlerCollection + i * 4 + 1] = g;
                        valuesCount[handlerCollection + i * 4 + 2] = b;
                        valuesCount[handlerCollection + i * 4 + 3] = a;
                    }
                }
            }

        }

        /// <summary>
        /// Blends into a destination of three bytes per pixel with no alpha, so the destination is
        /// taken as opaque with fa = 255 as its alpha. No alpha is computed or written. The source
        /// is four bytes per pixel, and the mask advances one byte per pixel.
        /// </summary>
        internal override void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte fa = 0xff;
            byte r, g, b, pr, pg, pb, q, j, k, l;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    j = keywordsID[lastCaption + i * 4];
                    k = keywordsID[lastCaption + i * 4 + 1];
                    l = keywordsID[lastCaption + i * 4 + 2];
                    q = keywordsID[lastCaption + i * 4 + 3];

                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        j = (byte)((j * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        k = (byte)((k * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        l = (byte)((l * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    if (q != 0x00)
                    {
                        // Premultiplied directly by the masked alpha q; no separate pa is kept
                        // here.
                        pr = (byte)((j * q + 0xff) >> 8);
                        pg = (byte)((k * q + 0xff) >> 8);
                        pb = (byte)((l * q + 0xff) >> 8);

                        // Destination advances three bytes per pixel.
                        r = valuesCount[handlerCollection + i * 3];
                        g = valuesCount[handlerCollection + i * 3 + 1];
                        b = valuesCount[handlerCollection + i * 3 + 2];

                        // With fa = 255, (r * 255 + 255) >> 8 equals r for every byte, e.g. r =
                        // 128 gives 32895 >> 8 = 128, so a1, b1 and c1 are the destination colors
                        // unchanged.
                        byte a1 = (byte)((r * fa + 0xff) >> 8);
                        byte b1 = (byte)((g * fa + 0xff) >> 8);
                        byte c1 = (byte)((b * fa + 0xff) >> 8);

                        // There is no unpremultiply step after the screen, because the destination
                        // alpha stays at 255.
                        r = (byte)(pr + a1 - (byte)((pr * a1 + 0xff) >> 8));
                        g = (byte)(pg + b1 - (byte)((pg * b1 + 0xff) >> 8));
                        b = (byte)(pb + c1 - (byte)((pb * c1 + 0xff) >> 8));

                        valuesCount[handlerCollection + i * 3] = r;
                        valuesCount[handlerCollection + i * 3 + 1] = g;
                        valuesCount[handlerCollection + i * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte opaque destination with one packed ARGB source color for every pixel.
        /// </summary>
        internal override void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte fa = 0xff;
            byte r, g, b, pr, pg, pb, q, j, k, l;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    // Unpacked per pixel because the mask scaling overwrites these values.
                    q = (byte)((keywordsID >> 24) & 0xff);
                    j = (byte)((keywordsID >> 16) & 0xff);
                    k = (byte)((keywordsID >> 8) & 0xff);
                    l = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        j = (byte)((j * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        k = (byte)((k * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        l = (byte)((l * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }
                    if (q != 0x00)
                    {
                        pr = (byte)((j * q + 0xff) >> 8);
                        pg = (byte)((k * q + 0xff) >> 8);
                        pb = (byte)((l * q + 0xff) >> 8);

                        // Destination advances three bytes per pixel while the mask advances one.
                        r = valuesCount[handlerCollection + i * 3];
                        g = valuesCount[handlerCollection + i * 3 + 1];
                        b = valuesCount[handlerCollection + i * 3 + 2];

                        byte a1 = (byte)((r * fa + 0xff) >> 8);
                        byte b1 = (byte)((g * fa + 0xff) >> 8);
                        byte c1 = (byte)((b * fa + 0xff) >> 8);

                        r = (byte)(pr + a1 - (byte)((pr * a1 + 0xff) >> 8));
                        g = (byte)(pg + b1 - (byte)((pg * b1 + 0xff) >> 8));
                        b = (byte)(pb + c1 - (byte)((pb * c1 + 0xff) >> 8));

                        valuesCount[handlerCollection + i * 3] = r;
                        valuesCount[handlerCollection + i * 3 + 1] = g;
                        valuesCount[handlerCollection + i * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination blended from a source of two bytes per pixel, gray then alpha,
        /// at offset + i * 2. The destination byte is taken as opaque gray, and the screen formula
        /// is applied to it alone.
        /// </summary>
        internal override void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte fa = 0xff;
            byte a, q, gray, pgray;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    gray = keywordsID[lastCaption + i * 2];
                    q = keywordsID[lastCaption + i * 2 + 1];

                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        gray = (byte)((gray * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    if (q != 0x00)
                    {
                        // Gray is premultiplied by the masked alpha.
                        pgray = (byte)((gray * q + 0xff) >> 8);

                        a = valuesCount[handlerCollection + i];

                        // fa = 255 makes a1 equal a, as in ClearPath.
                        byte a1 = (byte)((a * fa + 0xff) >> 8);

                        // Screen of the premultiplied source gray over the destination byte, which
                        // is stored back with no further step.
                        a = (byte)(pgray + a1 - (byte)((pgray * a1 + 0xff) >> 8));

                        valuesCount[handlerCollection + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination with one packed source value: alpha in bits 8–15 and gray in
        /// bits 0–7. Higher bits are ignored.
        /// </summary>
        internal override void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte fa = 0xff;
            byte a, q, gray, pgray;

            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    q = (byte)((keywordsID >> 8) & 0xff);
                    gray = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        gray = (byte)((gray * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }
                    // Zero masked alpha leaves the byte unchanged.
                    if (q != 0x00)
                    {
                        pgray = (byte)((gray * q + 0xff) >> 8);

                        a = valuesCount[handlerCollection + i];

                        byte a1 = (byte)((a * fa + 0xff) >> 8);

                        // For example, pgray = 64 and a = 128 give 192 − ((8192 + 255) >> 8) = 192
                        // − 32 = 160.
                        a = (byte)(pgray + a1 - (byte)((pgray * a1 + 0xff) >> 8));

                        valuesCount[handlerCollection + i] = a;
                    }
                }
            }
        }
    }
}
