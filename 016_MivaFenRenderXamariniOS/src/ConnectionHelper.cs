/*
 * Blends a source into a destination pixel span in place with the difference formula, weighting
 * each pixel by a coverage byte. The CheckClient overloads cover packed ARGB int buffers and
 * four-byte R, G, B, A buffers, each with either a per-pixel source or one fixed packed color.
 * Every overload scales source color and alpha by coverage below 255, skips pixels with zero
 * coverage or zero scaled alpha, and writes back the blended channels together with the alpha
 * union cm + a - cm * a / 255.
 */
#pragma warning disable 1591

// ReSharper disable UnusedMember.Global, ConditionIsAlwaysTrueOrFalse, RedundantIfElseBlock, ArrangeThisQualifier

using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Has no fields; all state lives in the arrays passed to each call.
    /// </summary>
    internal class ConnectionHelper : TreeNodeSerializer
    {
        public ConnectionHelper() { }

        /// <summary>
        /// Reads the source from rootQuery at address + i and coverage from childPath at firstId +
        /// i, and overwrites wrapperHeader at syncObjectCollection + i; each array needs urlCount
        /// entries past its offset.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                // With zero coverage the pixel is neither read nor written.
                if (childPath[firstId + i] != 0)
                {
                    cm = (byte)((rootQuery[address + i] >> 24) & 0xFF);
                    cr = (byte)((rootQuery[address + i] >> 16) & 0xFF);
                    cg = (byte)((rootQuery[address + i] >> 8) & 0xFF);
                    cb = (byte)(rootQuery[address + i] & 0xFF);

                    // The + 255 rounds the shift so that any nonzero channel under nonzero
                    // coverage stays at least 1; for c = 255 and m = 1, (255 + 255) >> 8 = 1.
                    if (childPath[firstId + i] < 255)
                    {
                        cr = (byte)((cr * childPath[firstId + i] + 0xFF) >> 8);
                        cg = (byte)((cg * childPath[firstId + i] + 0xFF) >> 8);
                        cb = (byte)((cb * childPath[firstId + i] + 0xFF) >> 8);
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    // After scaling, cm is zero only when the source alpha itself was zero.
                    if (cm != 0)
                    {
                        a = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        r = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        g = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        b = (byte)(wrapperHeader[syncObjectCollection + i] & 0xFF);


                        // Each channel is cr + r - 2 * min(cr * a, r * cm) / 255, comparing the
                        // source color weighted by destination alpha with the destination color
                        // weighted by source alpha. With cr = 200, r = 100 and both alphas 255,
                        // min(51000, 25500) = 25500 and (2 * 25500 + 255) >> 8 = 200, so the
                        // result is 200 + 100 - 200 = 100.
                        r = (byte)(cr + r - ((2 * System.Math.Min(cr * a, r * cm) + 0xFF) >> 8));
                        g = (byte)(cg + g - ((2 * System.Math.Min(cg * a, g * cm) + 0xFF) >> 8));
                        b = (byte)(cb + b - ((2 * System.Math.Min(cb * a, b * cm) + 0xFF) >> 8));
                        // For cm = 255 and a = 0 the new alpha is 255 + 0 - 0 = 255.
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        // An alpha of 128 or more makes the packed int negative; the & 0xFF masks
                        // used when unpacking still recover each byte.
                        wrapperHeader[syncObjectCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Uses one packed ARGB color in rootQuery for every pixel, with coverage read from address
        /// from childPath on.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Unpacked again for every pixel because the coverage step overwrites these
                    // locals.
                    cm = (byte)((rootQuery >> 24) & 0xFF);
                    cr = (byte)((rootQuery >> 16) & 0xFF);
                    cg = (byte)((rootQuery >> 8) & 0xFF);
                    cb = (byte)(rootQuery & 0xFF);

                    if (address[childPath + i] < 255)
                    {
                        cr = (byte)((cr * address[childPath + i] + 0xFF) >> 8);
                        cg = (byte)((cg * address[childPath + i] + 0xFF) >> 8);
                        cb = (byte)((cb * address[childPath + i] + 0xFF) >> 8);
                        cm = (byte)((cm * address[childPath + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        a = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        r = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        g = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        b = (byte)(wrapperHeader[syncObjectCollection + i] & 0xFF);


                        r = (byte)(cr + r - ((2 * System.Math.Min(cr * a, r * cm) + 0xFF) >> 8));
                        g = (byte)(cg + g - ((2 * System.Math.Min(cg * a, g * cm) + 0xFF) >> 8));
                        b = (byte)(cb + b - ((2 * System.Math.Min(cb * a, b * cm) + 0xFF) >> 8));
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Pixel i occupies four bytes from offset 4 * i in both rootQuery and wrapperHeader, in R,
        /// G, B, A order; coverage is one byte per pixel.
        /// </summary>
        internal override void CheckClient(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (childPath[firstId + i] != 0)
                {
                    cr = rootQuery[address + 4 * i];
                    cg = rootQuery[address + 4 * i + 1];
                    cb = rootQuery[address + 4 * i + 2];
                    cm = rootQuery[address + 4 * i + 3];

                    if (childPath[firstId + i] < 255)
                    {
                        cr = (byte)((cr * childPath[firstId + i] + 0xFF) >> 8);
                        cg = (byte)((cg * childPath[firstId + i] + 0xFF) >> 8);
                        cb = (byte)((cb * childPath[firstId + i] + 0xFF) >> 8);
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        // Destination alpha is the fourth byte of each pixel.
                        r = wrapperHeader[syncObjectCollection + 4 * i];
                        g = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        a = wrapperHeader[syncObjectCollection + 4 * i + 3];


                        // Over a transparent destination (a = 0) the min term is 0 and (0 + 255)
                        // >> 8 is 0, so the channel becomes cr + r.
                        r = (byte)(cr + r - ((2 * System.Math.Min(cr * a, r * cm) + 0xFF) >> 8));
                        g = (byte)(cg + g - ((2 * System.Math.Min(cg * a, g * cm) + 0xFF) >> 8));
                        b = (byte)(cb + b - ((2 * System.Math.Min(cb * a, b * cm) + 0xFF) >> 8));
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + 4 * i] = r;
                        wrapperHeader[syncObjectCollection + 4 * i + 1] = g;
                        wrapperHeader[syncObjectCollection + 4 * i + 2] = b;
                        wrapperHeader[syncObjectCollection + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into a four-byte R, G, B, A buffer, so the color is split
        /// by shifts and stored by byte position.
        /// </summary>
        internal override void CheckClient(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // The color is unpacked per pixel because coverage scaling changes these
                    // locals.
                    cm = (byte)((rootQuery >> 24) & 0xFF);
                    cr = (byte)((rootQuery >> 16) & 0xFF);
                    cg = (byte)((rootQuery >> 8) & 0xFF);
                    cb = (byte)(rootQuery & 0xFF);

                    if (address[childPath + i] < 255)
                    {
                        cr = (byte)((cr * address[childPath + i] + 0xFF) >> 8);
                        cg = (byte)((cg * address[childPath + i] + 0xFF) >> 8);
                        cb = (byte)((cb * address[childPath + i] + 0xFF) >> 8);
                        cm = (byte)((cm * address[childPath + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        r = wrapperHeader[syncObjectCollection + 4 * i];
                        g = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        a = wrapperHeader[syncObjectCollection + 4 * i + 3];

                        r = (byte)(cr + r - ((2 * System.Math.Min(cr * a, r * cm) + 0xFF) >> 8));
                        g = (byte)(cg + g - ((2 * System.Math.Min(cg * a, g * cm) + 0xFF) >> 8));
                        b = (byte)(cb + b - ((2 * System.Math.Min(cb * a, b * cm) + 0xFF) >> 8));
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + 4 * i] = r;
                        wrapperHeader[syncObjectCollection + 4 * i + 1] = g;
                        wrapperHeader[syncObjectCollection + 4 * i + 2] = b;
                        wrapperHeader[syncObjectCollection + 4 * i + 3] = a;
                    }
                }
            }
        }
    }
}
