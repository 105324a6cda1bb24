/*
 * Blends a source colour into a run of destination pixels under a per-pixel 8-bit coverage mask,
 * using the difference formula for premultiplied colour. Each colour channel becomes s + d -
 * 2*min(s*da, d*sa)/255, and alpha becomes the union of both alphas. The OpenOutline overloads
 * share one path: skip zero mask bytes, unpack and coverage-scale the source, skip zero alpha,
 * blend, then store in place. They differ in whether the source is per pixel or one packed colour,
 * and whether the destination is packed ints or four bytes per pixel.
 */
using System;

namespace MivaFen.Render.Uwp
{
    class DeploymentService : FileSettings
    {
        public DeploymentService()
            : base()
        {
        }

        /// <summary>
        /// Per-pixel overload: source, mask and destination are each indexed by i from their own
        /// offset. Each range must cover lastCategory entries.
        /// </summary>
        internal override void OpenOutline(int[] syncObjectInstance, int containerInitialized, int lastCategory, int[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            for (int i = 0; i < lastCategory; i++)
            {
                byte b;
                byte g;
                byte r;
                byte a;
                // Zero coverage leaves the destination pixel as it was.
                if (captionSet[categoryMap + i] != 0)
                {
                    a = (byte)((previousHandler[wrapperAvailable + i] >> 24) & 0xff);
                    r = (byte)((previousHandler[wrapperAvailable + i] >> 16) & 0xff);
                    g = (byte)((previousHandler[wrapperAvailable + i] >> 8) & 0xff);
                    b = (byte)(previousHandler[wrapperAvailable + i] & 0xff);

                    // Coverage scaling computes (c*m + 255) >> 8; at m = 255 this would return c
                    // anyway, so the branch only skips work.
                    if (captionSet[categoryMap + i] < 255)
                    {
                        r = (byte)((r * captionSet[categoryMap + i] + 255) >> 8);
                        g = (byte)((g * captionSet[categoryMap + i] + 255) >> 8);
                        b = (byte)((b * captionSet[categoryMap + i] + 255) >> 8);
                        a = (byte)((a * captionSet[categoryMap + i] + 255) >> 8);
                    }

                    if (a != 0)
                    {
                        // r1 holds the destination top byte, the alpha slot that matches a. g1, b1
                        // and a1 hold the bytes that match r, g and b.
                        byte r1 = (byte)((syncObjectInstance[containerInitialized + i] >> 24) & 0xff);
                        byte g1 = (byte)((syncObjectInstance[containerInitialized + i] >> 16) & 0xff);
                        byte b1 = (byte)((syncObjectInstance[containerInitialized + i] >> 8) & 0xff);
                        byte a1 = (byte)(syncObjectInstance[containerInitialized + i] & 0xff);

                        // Min takes the smaller of source colour times destination alpha and
                        // destination colour times source alpha. For opaque pixels this gives the
                        // absolute difference: with r = 200, g1 = 100 and r1 = a = 255, min is
                        // 25500, (51000 + 255) >> 8 = 200, and 200 + 100 - 200 = 100.
                        g1 = (byte)(r + g1 - ((2 * Math.Min(r * r1, g1 * a) + 255) >> 8));
                        b1 = (byte)(g + b1 - ((2 * Math.Min(g * r1, b1 * a) + 255) >> 8));
                        a1 = (byte)(b + a1 - ((2 * Math.Min(b * r1, a1 * a) + 255) >> 8));
                        // Alpha union a + r1 - a*r1/255. It is computed last because the three
                        // colour lines need the original r1.
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        // The fields do not overlap, so adding them packs them like OR.
                        syncObjectInstance[containerInitialized + i] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour with alpha in the top byte is blended across the run. The mask byte at
        /// captionSet + i sets its strength at each pixel.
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
                    // Unpacked inside the loop because the scaling step overwrites these locals
                    // for every pixel.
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

                        g1 = (byte)(r + g1 - ((2 * Math.Min(r * r1, g1 * a) + 255) >> 8));
                        b1 = (byte)(g + b1 - ((2 * Math.Min(g * r1, b1 * a) + 255) >> 8));
                        a1 = (byte)(b + a1 - ((2 * Math.Min(b * r1, a1 * a) + 255) >> 8));
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        syncObjectInstance[containerInitialized + i] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination use four bytes per pixel at offset + 4 * i, and their offsets
        /// count bytes. The mask still holds one byte per pixel.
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
                    // Source byte 3 is alpha; bytes 0..2 are colour.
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
                        // Destination byte 3 goes into r1, the alpha role, so each source byte is
                        // blended with the destination byte at the same offset.
                        byte g1 = syncObjectInstance[containerInitialized + 4 * i];
                        byte b1 = syncObjectInstance[containerInitialized + 4 * i + 1];
                        byte a1 = syncObjectInstance[containerInitialized + 4 * i + 2];
                        byte r1 = syncObjectInstance[containerInitialized + 4 * i + 3];

                        // If the destination alpha r1 is 0, then r*r1 is 0 and min is 0, so the
                        // channel becomes r + g1 and the new alpha equals a.
                        g1 = (byte)(r + g1 - ((2 * Math.Min(r * r1, g1 * a) + 255) >> 8));
                        b1 = (byte)(g + b1 - ((2 * Math.Min(g * r1, b1 * a) + 255) >> 8));
                        a1 = (byte)(b + a1 - ((2 * Math.Min(b * r1, a1 * a) + 255) >> 8));
                        r1 = (byte)(a + r1 - ((a * r1 + 255) >> 8));

                        // Stored back at the same offsets they were read from.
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

                        g1 = (byte)(r + g1 - ((2 * Math.Min(r * r1, g1 * a) + 255) >> 8));
                        b1 = (byte)(g + b1 - ((2 * Math.Min(g * r1, b1 * a) + 255) >> 8));
                        a1 = (byte)(b + a1 - ((2 * Math.Min(b * r1, a1 * a) + 255) >> 8));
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
