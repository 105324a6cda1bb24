/*
 * Blends a source colour into a run of destination pixels under a per-pixel 8-bit coverage mask,
 * using the exclusion formula for premultiplied colour. Every OpenOutline overload takes the same
 * steps per pixel. It skips zero coverage, unpacks the source and scales all four source channels
 * by coverage. It then skips the pixel if the scaled alpha is zero, and otherwise combines it with
 * the destination and writes the result back in place. The overloads differ only in storage: the
 * source is a per-pixel array or one packed colour, and the destination is packed ints or four
 * bytes per pixel. lastCategory is the pixel count.
 */
namespace MivaFen.Render.Uwp
{
    class BitmapLayout : FileSettings
    {
        public BitmapLayout()
            : base()
        {
        }

        /// <summary>
        /// Per-pixel source: pixel i reads previousHandler[wrapperAvailable + i], mask byte
        /// captionSet[categoryMap + i] and destination syncObjectInstance[containerInitialized +
        /// i]. All three ranges must hold lastCategory entries from their offsets. A zero or
        /// negative lastCategory does nothing.
        /// </summary>
        internal override void OpenOutline(int[] syncObjectInstance, int containerInitialized, int lastCategory, int[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            for (int i = 0; i < lastCategory; i++)
            {
                byte b;
                byte g;
                byte r;
                byte a;
                // A zero mask byte leaves the destination pixel untouched, so uncovered pixels
                // cost a single read.
                if (captionSet[categoryMap + i] != 0)
                {
                    // The source int is read with alpha in the top byte, then red, then green,
                    // with blue in the low byte.
                    a = (byte)((previousHandler[wrapperAvailable + i] >> 24) & 0xff);
                    r = (byte)((previousHandler[wrapperAvailable + i] >> 16) & 0xff);
                    g = (byte)((previousHandler[wrapperAvailable + i] >> 8) & 0xff);
                    b = (byte)(previousHandler[wrapperAvailable + i] & 0xff);

                    // Scales every channel by coverage/256 with a +255 bias; for example, 200 at
                    // coverage 128 gives (25600 + 255) >> 8 = 100. At coverage 255 the formula
                    // would return each channel unchanged, so this branch only saves work.
                    if (captionSet[categoryMap + i] < 255)
                    {
                        r = (byte)((r * captionSet[categoryMap + i] + 255) >> 8);
                        g = (byte)((g * captionSet[categoryMap + i] + 255) >> 8);
                        b = (byte)((b * captionSet[categoryMap + i] + 255) >> 8);
                        a = (byte)((a * captionSet[categoryMap + i] + 255) >> 8);
                    }

                    // A scaled alpha of zero skips the pixel even when the colour channels are
                    // nonzero.
                    if (a != 0)
                    {
                        // The byte positions match the source, but the names are shifted: r1 holds
                        // the top byte, which pairs with a. g1, b1 and a1 hold the bytes that pair
                        // with r, g and b.
                        byte r1 = (byte)((syncObjectInstance[containerInitialized + i] >> 24) & 0xff);
                        byte g1 = (byte)((syncObjectInstance[containerInitialized + i] >> 16) & 0xff);
                        byte b1 = (byte)((syncObjectInstance[containerInitialized + i] >> 8) & 0xff);
                        byte a1 = (byte)(syncObjectInstance[containerInitialized + i] & 0xff);

                        byte inv_r1 = (byte)(255 - r1);
                        byte inv_a = (byte)(255 - a);

                        // Since inv_r1 = 255 - r1 and inv_a = 255 - a, the terms reduce to 255*s +
                        // 255*d - 2*s*d, which keeps the result within 0..255. Example with r =
                        // 200, g1 = 100, r1 = a = 255: 51000 + 25500 - 40000 + 255 = 36755, and >>
                        // 8 gives 143.
                        g1 = (byte)((r * r1 + g1 * a - 2 * r * g1 + r * inv_r1 + g1 * inv_a + 255) >> 8);
                        b1 = (byte)((g * r1 + b1 * a - 2 * g * b1 + g * inv_r1 + b1 * inv_a + 255) >> 8);
                        a1 = (byte)((b * r1 + a1 * a - 2 * b * a1 + b * inv_r1 + a1 * inv_a + 255) >> 8);
                        // The top byte becomes a + r1 - a*r1/255, the union of the two alphas. It
                        // must come after the three colour lines because they read the original
                        // r1. For a = r1 = 128: 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        // The four fields do not overlap, so adding them packs them exactly as OR
                        // would.
                        syncObjectInstance[containerInitialized + i] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour variant: previousHandler is one packed colour with alpha in the top byte,
        /// applied across the run. Its strength at each pixel comes from
        /// wrapperAvailable[captionSet + i].
        /// </summary>
        internal override void OpenOutline(int[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            for (int i = 0; i < lastCategory; i++)
            {
                byte b;
                byte g;
                byte r;
                byte a;
                if (wrapperAvailable[captionSet + i] != 0)
                {
                    // The colour is unpacked again for every pixel because the coverage step
                    // overwrites a, r, g and b with scaled values.
                    a = (byte)((previousHandler >> 24) & 0xff);
                    r = (byte)((previousHandler >> 16) & 0xff);
                    g = (byte)((previousHandler >> 8) & 0xff);
                    b = (byte)(previousHandler & 0xff);

                    if (wrapperAvailable[captionSet + i] < 255)
                    {
                        r = (byte)((r * wrapperAvailable[captionSet + i] + 255) >> 8);
                        g = (byte)((g * wrapperAvailable[captionSet + i] + 255) >> 8);
                        b = (byte)((b * wrapperAvailable[captionSet + i] + 255) >> 8);
                        a = (byte)((a * wrapperAvailable[captionSet + i] + 255) >> 8);
                    }

                    if (a != 0)
                    {
                        byte r1 = (byte)((syncObjectInstance[containerInitialized + i] >> 24) & 0xff);
                        byte g1 = (byte)((syncObjectInstance[containerInitialized + i] >> 16) & 0xff);
                        byte b1 = (byte)((syncObjectInstance[containerInitialized + i] >> 8) & 0xff);
                        byte a1 = (byte)(syncObjectInstance[containerInitialized + i] & 0xff);

                        byte inv_r1 = (byte)(255 - r1);
                        byte inv_a = (byte)(255 - a);

                        g1 = (byte)((r * r1 + g1 * a - 2 * r * g1 + r * inv_r1 + g1 * inv_a + 255) >> 8);
                        b1 = (byte)((g * r1 + b1 * a - 2 * g * b1 + g * inv_r1 + b1 * inv_a + 255) >> 8);
                        a1 = (byte)((b * r1 + a1 * a - 2 * b * a1 + b * inv_r1 + a1 * inv_a + 255) >> 8);
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        syncObjectInstance[containerInitialized + i] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array variant: each pixel takes four consecutive bytes at offset + 4 * i in both
        /// source and destination, while the mask keeps one byte per pixel. wrapperAvailable and
        /// containerInitialized are byte offsets, not pixel indices.
        /// </summary>
        internal override void OpenOutline(byte[] syncObjectInstance, int containerInitialized, int lastCategory, byte[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            for (int i = 0; i < lastCategory; i++)
            {
                byte b;
                byte g;
                byte r;
                byte a;
                if (captionSet[categoryMap + i] != 0)
                {
                    // Source bytes 0..2 are colour and byte 3 is alpha, which drives the coverage
                    // scaling and the zero-alpha skip.
                    r = previousHandler[wrapperAvailable + 4 * i];
                    g = previousHandler[wrapperAvailable + 4 * i + 1];
                    b = previousHandler[wrapperAvailable + 4 * i + 2];
                    a = previousHandler[wrapperAvailable + 4 * i + 3];

                    if (captionSet[categoryMap + i] < 255)
                    {
                        r = (byte)((r * captionSet[categoryMap + i] + 255) >> 8);
                        g = (byte)((g * captionSet[categoryMap + i] + 255) >> 8);
                        b = (byte)((b * captionSet[categoryMap + i] + 255) >> 8);
                        a = (byte)((a * captionSet[categoryMap + i] + 255) >> 8);
                    }

                    if (a != 0)
                    {
                        // Destination byte 3 goes into r1, the alpha role, and bytes 0..2 go into
                        // g1, b1 and a1. Each source byte is therefore blended with the
                        // destination byte at the same offset.
                        byte g1 = syncObjectInstance[containerInitialized + 4 * i];
                        byte b1 = syncObjectInstance[containerInitialized + 4 * i + 1];
                        byte a1 = syncObjectInstance[containerInitialized + 4 * i + 2];
                        byte r1 = syncObjectInstance[containerInitialized + 4 * i + 3];

                        byte inv_r1 = (byte)(255 - r1);
                        byte inv_a = (byte)(255 - a);

                        g1 = (byte)((r * r1 + g1 * a - 2 * r * g1 + r * inv_r1 + g1 * inv_a + 255) >> 8);
                        b1 = (byte)((g * r1 + b1 * a - 2 * g * b1 + g * inv_r1 + b1 * inv_a + 255) >> 8);
                        a1 = (byte)((b * r1 + a1 * a - 2 * b * a1 + b * inv_r1 + a1 * inv_a + 255) >> 8);
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        syncObjectInstance[containerInitialized + 4 * i] = g1;
                        syncObjectInstance[containerInitialized + 4 * i + 1] = b1;
                        syncObjectInstance[containerInitialized + 4 * i + 2] = a1;
                        syncObjectInstance[containerInitialized + 4 * i + 3] = r1;
                    }
                }
            }
        }

        /// <summary>
        /// Packed colour into four-byte pixels: source bits 16-23, 8-15 and 0-7 pair with
        /// destination bytes 0, 1 and 2, and the source top byte pairs with byte 3.
        /// </summary>
        internal override void OpenOutline(byte[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            for (int i = 0; i < lastCategory; i++)
            {
                byte b;
                byte g;
                byte r;
                byte a;
                if (wrapperAvailable[captionSet + i] != 0)
                {
                    a = (byte)((previousHandler >> 24) & 0xff);
                    r = (byte)((previousHandler >> 16) & 0xff);
                    g = (byte)((previousHandler >> 8) & 0xff);
                    b = (byte)(previousHandler & 0xff);

                    if (wrapperAvailable[captionSet + i] < 255)
                    {
                        r = (byte)((r * wrapperAvailable[captionSet + i] + 255) >> 8);
                        g = (byte)((g * wrapperAvailable[captionSet + i] + 255) >> 8);
                        b = (byte)((b * wrapperAvailable[captionSet + i] + 255) >> 8);
                        a = (byte)((a * wrapperAvailable[captionSet + i] + 255) >> 8);
                    }

                    if (a != 0)
                    {
                        byte g1 = syncObjectInstance[containerInitialized + 4 * i];
                        byte b1 = syncObjectInstance[containerInitialized + 4 * i + 1];
                        byte a1 = syncObjectInstance[containerInitialized + 4 * i + 2];
                        byte r1 = syncObjectInstance[containerInitialized + 4 * i + 3];

                        byte inv_r1 = (byte)(255 - r1);
                        byte inv_a = (byte)(255 - a);

                        g1 = (byte)((r * r1 + g1 * a - 2 * r * g1 + r * inv_r1 + g1 * inv_a + 255) >> 8);
                        b1 = (byte)((g * r1 + b1 * a - 2 * g * b1 + g * inv_r1 + b1 * inv_a + 255) >> 8);
                        a1 = (byte)((b * r1 + a1 * a - 2 * b * a1 + b * inv_r1 + a1 * inv_a + 255) >> 8);
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        syncObjectInstance[containerInitialized + 4 * i] = g1;
                        syncObjectInstance[containerInitialized + 4 * i + 1] = b1;
                        syncObjectInstance[containerInitialized + 4 * i + 2] = a1;
                        syncObjectInstance[containerInitialized + 4 * i + 3] = r1;
                    }
                }
            }
        }
    }
}
