/*
 * Blends a source into a destination pixel span in place with the exclusion formula, weighting
 * each pixel by a coverage byte. Each CheckClient overload walks urlCount pixels, skips a pixel
 * whose coverage is zero, scales the source color and alpha by the coverage when it is below 255,
 * and leaves the destination unchanged when the scaled source alpha is zero. The overloads differ
 * only in layout. Int arrays hold one packed ARGB value per pixel, and byte arrays hold four bytes
 * per pixel in R, G, B, A order. The overloads taking an int color blend that one color across the
 * whole span.
 */
#pragma warning disable 1591

// ReSharper disable UnusedMember.Global, ConditionIsAlwaysTrueOrFalse, RedundantIfElseBlock, ArrangeThisQualifier


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides the TreeNodeSerializer CheckClient overloads and keeps no fields, so every call
    /// depends only on its arguments.
    /// </summary>
    internal class AssemblyToken : TreeNodeSerializer
    {
        public AssemblyToken() { }

        /// <summary>
        /// Source pixels come from rootQuery from address on, coverage from childPath from firstId
        /// on, and results overwrite wrapperHeader from syncObjectCollection on. Each span needs
        /// urlCount entries past its offset; otherwise an IndexOutOfRangeException stops the loop
        /// after the earlier pixels have already been written.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                // With zero coverage the destination is neither read nor written.
                if (childPath[firstId + i] != 0)
                {
                    // Unpacks the source with alpha in the top byte, then red, green and blue.
                    cm = (byte)((rootQuery[address + i] >> 24) & 0xFF);
                    cr = (byte)((rootQuery[address + i] >> 16) & 0xFF);
                    cg = (byte)((rootQuery[address + i] >> 8) & 0xFF);
                    cb = (byte)(rootQuery[address + i] & 0xFF);

                    // (c * m + 255) >> 8 approximates c * m / 255; for c = 200 and m = 128 it
                    // gives 25855 >> 8 = 100. Full coverage of 255 skips the step, so an opaque
                    // source keeps its exact values.
                    if (childPath[firstId + i] < 255)
                    {
                        cr = (byte)((cr * childPath[firstId + i] + 0xFF) >> 8);
                        cg = (byte)((cg * childPath[firstId + i] + 0xFF) >> 8);
                        cb = (byte)((cb * childPath[firstId + i] + 0xFF) >> 8);
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    // A nonzero alpha scaled by nonzero coverage stays at least 1, because c * m +
                    // 255 is then at least 256. So this test only skips sources whose own alpha is
                    // zero.
                    if (cm != 0)
                    {
                        a = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        r = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        g = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        b = (byte)(wrapperHeader[syncObjectCollection + i] & 0xFF);

                        // ia and icm are the inverse alphas 255 - a and 255 - cm.
                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);

                        // The alpha terms cancel: cr * a + cr * ia is 255 * cr and r * cm + r *
                        // icm is 255 * r. Each channel is therefore cr + r - 2 * cr * r / 255.
                        // With cr = 200 and r = 100 this is (51000 + 25500 - 40000 + 255) >> 8 =
                        // 143.
                        r = (byte)((cr * a + r * cm - 2 * cr * r + cr * ia + r * icm + 0xFF) >> 8);
                        g = (byte)((cg * a + g * cm - 2 * cg * g + cg * ia + g * icm + 0xFF) >> 8);
                        b = (byte)((cb * a + b * cm - 2 * cb * b + cb * ia + b * icm + 0xFF) >> 8);
                        // The new alpha is the union cm + a - cm * a / 255; for cm = a = 128 that
                        // is 128 + 128 - 64 = 192.
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        // An alpha of 128 or more sets the sign bit, so the stored int can be
                        // negative; unpacking with >> 24 & 0xFF still recovers the byte.
                        wrapperHeader[syncObjectCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but rootQuery is one packed ARGB color used for every pixel, and address
        /// read from childPath on supplies the coverage.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // The color is unpacked again for each pixel because coverage scaling below
                    // overwrites cm, cr, cg and cb.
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

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);

                        r = (byte)((cr * a + r * cm - 2 * cr * r + cr * ia + r * icm + 0xFF) >> 8);
                        g = (byte)((cg * a + g * cm - 2 * cg * g + cg * ia + g * icm + 0xFF) >> 8);
                        b = (byte)((cb * a + b * cm - 2 * cb * b + cb * ia + b * icm + 0xFF) >> 8);
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Pixel i starts at offset 4 * i in both rootQuery and wrapperHeader, while coverage in
        /// childPath stays one byte per pixel.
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
                        // Alpha is the fourth byte here, not the top byte as in the packed int
                        // overloads.
                        r = wrapperHeader[syncObjectCollection + 4 * i];
                        g = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        a = wrapperHeader[syncObjectCollection + 4 * i + 3];

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);

                        r = (byte)((cr * a + r * cm - 2 * cr * r + cr * ia + r * icm + 0xFF) >> 8);
                        g = (byte)((cg * a + g * cm - 2 * cg * g + cg * ia + g * icm + 0xFF) >> 8);
                        b = (byte)((cb * a + b * cm - 2 * cb * b + cb * ia + b * icm + 0xFF) >> 8);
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
        /// The color arrives as a packed ARGB int, but the buffer is stored R, G, B, A, so the
        /// channels are unpacked by shift and written by byte position.
        /// </summary>
        internal override void CheckClient(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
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

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);

                        r = (byte)((cr * a + r * cm - 2 * cr * r + cr * ia + r * icm + 0xFF) >> 8);
                        g = (byte)((cg * a + g * cm - 2 * cg * g + cg * ia + g * icm + 0xFF) >> 8);
                        b = (byte)((cb * a + b * cm - 2 * cb * b + cb * ia + b * icm + 0xFF) >> 8);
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
