/*
 * Blends a source into a destination span in place with the color dodge formula, weighting each
 * pixel by a coverage byte. The CheckClient overloads handle packed ARGB ints and four-byte R, G,
 * B, A buffers and update destination alpha. OrderPage handles three-byte destinations that have
 * no alpha channel, and AttachDevice handles one-byte destinations fed by two-byte value-and-alpha
 * sources; both treat the destination as opaque. In every method coverage scales only the source
 * alpha, while the source color channels are used as read. A pixel with zero coverage or zero
 * scaled alpha is left unchanged.
 */
#pragma warning disable 1591

// ReSharper disable UnusedMember.Global, ConditionIsAlwaysTrueOrFalse, RedundantIfElseBlock, ArrangeThisQualifier


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Has no fields, so every call depends only on its arguments.
    /// </summary>
    internal class EmulatorStream : TreeNodeSerializer
    {
        public EmulatorStream() { }

        /// <summary>
        /// The source is read at rootQuery[address + i], coverage at childPath[firstId + i], and
        /// the destination at wrapperHeader[syncObjectCollection + i]. Each array needs urlCount
        /// entries past its offset, or an exception stops the loop after earlier pixels are already
        /// written.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte a, r, g, b, cm, cr, cg, cb;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (childPath[firstId + i] != 0)
                {
                    // Unpacks the source with alpha in the top byte, then red, green and blue.
                    cm = (byte)((rootQuery[address + i] >> 24) & 0xFF);
                    cr = (byte)((rootQuery[address + i] >> 16) & 0xFF);
                    cg = (byte)((rootQuery[address + i] >> 8) & 0xFF);
                    cb = (byte)(rootQuery[address + i] & 0xFF);

                    if (childPath[firstId + i] < 255)
                    {
                        // Only the alpha is scaled; for cm = 255 and coverage 128 it becomes
                        // (32640 + 255) >> 8 = 128, while cr, cg and cb keep their values.
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    // A nonzero alpha under nonzero coverage stays at least 1, so this test only
                    // skips sources whose own alpha is zero.
                    if (cm != 0)
                    {
                        a = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        r = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        g = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        b = (byte)(wrapperHeader[syncObjectCollection + i] & 0xFF);

                        // These products are computed once because each is used both in the branch
                        // test and in the branch results.
                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, gcm = g * cm, bcm = b * cm;
                        int cra = cr * a, cga = cg * a, cba = cb * a, cmxa = cm * a;

                        // When cr * a + r * cm reaches cm * a, the channel saturates to cm * a /
                        // 255 plus the uncovered terms cr * ia and r * icm. Otherwise it is r * cm
                        // / (255 - 256 * cr / cm) plus the same terms. The second branch is only
                        // reached with a > 0 and cr < cm, so (cr << 8) / cm is at most 254 and the
                        // divisor at least 1.
                        r = (byte)((cra + rcm >= cmxa) ? (cmxa + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));
                        g = (byte)((cga + gcm >= cmxa) ? (cmxa + cg * ia + g * icm + 0xFF) >> 8 : gcm / (0xFF - ((cg << 8) / cm)) + ((cg * ia + g * icm + 0xFF) >> 8));
                        b = (byte)((cba + bcm >= cmxa) ? (cmxa + cb * ia + b * icm + 0xFF) >> 8 : bcm / (0xFF - ((cb << 8) / cm)) + ((cb * ia + b * icm + 0xFF) >> 8));
                        // The new alpha is the union cm + a - cm * a / 255; for cm = a = 128 that
                        // is 192.
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        // An alpha of 128 or more makes the packed int negative; unpacking with
                        // masks still recovers each byte.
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
                    // Unpacked per pixel because the coverage step overwrites cm.
                    cm = (byte)((rootQuery >> 24) & 0xFF);
                    cr = (byte)((rootQuery >> 16) & 0xFF);
                    cg = (byte)((rootQuery >> 8) & 0xFF);
                    cb = (byte)(rootQuery & 0xFF);

                    if (address[childPath + i] < 255)
                    {
                        cm = (byte)((cm * address[childPath + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        a = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        r = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        g = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        b = (byte)(wrapperHeader[syncObjectCollection + i] & 0xFF);

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, gcm = g * cm, bcm = b * cm;
                        int cra = cr * a, cga = cg * a, cba = cb * a, cmxa = cm * a;

                        // Example with both alphas 255, cr = 128 and r = 64: 32640 + 16320 is
                        // below 65025, (128 << 8) / 255 = 128, and 16320 / 127 = 128. The
                        // uncovered terms add (0 + 0 + 255) >> 8 = 0, so r becomes 128.
                        r = (byte)((cra + rcm >= cmxa) ? (cmxa + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));
                        g = (byte)((cga + gcm >= cmxa) ? (cmxa + cg * ia + g * icm + 0xFF) >> 8 : gcm / (0xFF - ((cg << 8) / cm)) + ((cg * ia + g * icm + 0xFF) >> 8));
                        b = (byte)((cba + bcm >= cmxa) ? (cmxa + cb * ia + b * icm + 0xFF) >> 8 : bcm / (0xFF - ((cb << 8) / cm)) + ((cb * ia + b * icm + 0xFF) >> 8));
                        a = (byte)(cm + a - ((cm * a + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Pixel i occupies four bytes from offset 4 * i in both rootQuery and wrapperHeader, in R,
        /// G, B, A order; coverage stays one byte per pixel.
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
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        // Destination alpha is the fourth byte of each pixel.
                        r = wrapperHeader[syncObjectCollection + 4 * i];
                        g = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        a = wrapperHeader[syncObjectCollection + 4 * i + 3];
                        
                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, gcm = g * cm, bcm = b * cm;
                        int cra = cr * a, cga = cg * a, cba = cb * a, cmxa = cm * a;

                        // Saturating example with both alphas 255, cr = 200 and r = 100: 51000 +
                        // 25500 reaches 65025, so the channel is (65025 + 0 + 0 + 255) >> 8 = 255.
                        r = (byte)((cra + rcm >= cmxa) ? (cmxa + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));
                        g = (byte)((cga + gcm >= cmxa) ? (cmxa + cg * ia + g * icm + 0xFF) >> 8 : gcm / (0xFF - ((cg << 8) / cm)) + ((cg * ia + g * icm + 0xFF) >> 8));
                        b = (byte)((cba + bcm >= cmxa) ? (cmxa + cb * ia + b * icm + 0xFF) >> 8 : bcm / (0xFF - ((cb << 8) / cm)) + ((cb * ia + b * icm + 0xFF) >> 8));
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
                    // Unpacked per pixel because coverage scaling overwrites cm.
                    cm = (byte)((rootQuery >> 24) & 0xFF);
                    cr = (byte)((rootQuery >> 16) & 0xFF);
                    cg = (byte)((rootQuery >> 8) & 0xFF);
                    cb = (byte)(rootQuery & 0xFF);

                    if (address[childPath + i] < 255)
                    {
                        cm = (byte)((cm * address[childPath + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        r = wrapperHeader[syncObjectCollection + 4 * i];
                        g = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        a = wrapperHeader[syncObjectCollection + 4 * i + 3];

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, gcm = g * cm, bcm = b * cm;
                        int cra = cr * a, cga = cg * a, cba = cb * a, cmxa = cm * a;

                        r = (byte)((cra + rcm >= cmxa) ? (cmxa + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));
                        g = (byte)((cga + gcm >= cmxa) ? (cmxa + cg * ia + g * icm + 0xFF) >> 8 : gcm / (0xFF - ((cg << 8) / cm)) + ((cg * ia + g * icm + 0xFF) >> 8));
                        b = (byte)((cba + bcm >= cmxa) ? (cmxa + cb * ia + b * icm + 0xFF) >> 8 : bcm / (0xFF - ((cb << 8) / cm)) + ((cb * ia + b * icm + 0xFF) >> 8));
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
        /// The destination holds three bytes per pixel (R, G, B) and no alpha, while the source
        /// holds four bytes per pixel with alpha last. Coverage is one byte per pixel.
        /// </summary>
        internal override void OrderPage(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            // Every destination pixel is treated as opaque, so ia is 0, the cr * ia terms vanish,
            // and the branch test reduces to cr * 255 + r * cm >= cm * 255.
            byte a = 255;
            byte r, g, b, cm, cr, cg, cb;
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
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        // Destination stride is 3, against the source stride of 4.
                        r = wrapperHeader[syncObjectCollection + 3 * i];
                        g = wrapperHeader[syncObjectCollection + 3 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 3 * i + 2];

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, gcm = g * cm, bcm = b * cm;
                        int cra = cr * a, cga = cg * a, cba = cb * a, cmxa = cm * a;

                        // With a = 255 the saturating branch gives (cm * 255 + r * icm + 255) >>
                        // 8, which for cm = 255 is exactly 255.
                        r = (byte)((cra + rcm >= cmxa) ? (cmxa + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));
                        g = (byte)((cga + gcm >= cmxa) ? (cmxa + cg * ia + g * icm + 0xFF) >> 8 : gcm / (0xFF - ((cg << 8) / cm)) + ((cg * ia + g * icm + 0xFF) >> 8));
                        b = (byte)((cba + bcm >= cmxa) ? (cmxa + cb * ia + b * icm + 0xFF) >> 8 : bcm / (0xFF - ((cb << 8) / cm)) + ((cb * ia + b * icm + 0xFF) >> 8));

                        // Only the three color channels are written back; no alpha is computed or
                        // stored.
                        wrapperHeader[syncObjectCollection + 3 * i] = r;
                        wrapperHeader[syncObjectCollection + 3 * i + 1] = g;
                        wrapperHeader[syncObjectCollection + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into a three-byte destination; the color is unpacked per
        /// pixel because coverage scaling overwrites cm.
        /// </summary>
        internal override void OrderPage(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte a = 255;
            byte r, g, b, cm, cr, cg, cb;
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
                        cm = (byte)((cm * address[childPath + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        r = wrapperHeader[syncObjectCollection + 3 * i];
                        g = wrapperHeader[syncObjectCollection + 3 * i + 1];
                        b = wrapperHeader[syncObjectCollection + 3 * i + 2];

                        // With a fixed at 255, ia is 0, so only the destination's uncovered share
                        // r * icm is added outside the dodge term.
                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, gcm = g * cm, bcm = b * cm;
                        int cra = cr * a, cga = cg * a, cba = cb * a, cmxa = cm * a;

                        r = (byte)((cra + rcm >= cmxa) ? (cmxa + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));
                        g = (byte)((cga + gcm >= cmxa) ? (cmxa + cg * ia + g * icm + 0xFF) >> 8 : gcm / (0xFF - ((cg << 8) / cm)) + ((cg * ia + g * icm + 0xFF) >> 8));
                        b = (byte)((cba + bcm >= cmxa) ? (cmxa + cb * ia + b * icm + 0xFF) >> 8 : bcm / (0xFF - ((cb << 8) / cm)) + ((cb * ia + b * icm + 0xFF) >> 8));

                        // Only color channels are written; the destination has no alpha byte.
                        wrapperHeader[syncObjectCollection + 3 * i] = r;
                        wrapperHeader[syncObjectCollection + 3 * i + 1] = g;
                        wrapperHeader[syncObjectCollection + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form. The source holds two bytes per pixel (value, then alpha) and the
        /// destination one byte per pixel, treated as opaque through the fixed a.
        /// </summary>
        internal override void AttachDevice(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte a = 255;
            byte r, cm, cr;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (childPath[firstId + i] != 0)
                {
                    // Source pair i starts at offset 2 * i.
                    cr = rootQuery[address + 2 * i];
                    cm = rootQuery[address + 2 * i + 1];

                    if (childPath[firstId + i] < 255)
                    {
                        cm = (byte)((cm * childPath[firstId + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        // Destination value i is at syncObjectCollection + i, with no stride.
                        r = wrapperHeader[syncObjectCollection + i];
                        
                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, ra = cr * a, cma = cm * a;

                        // With cm = 255, cr = 0 and r = 100: 0 + 25500 is below 65025, the divisor
                        // is 255 - 0 = 255, and 25500 / 255 = 100. A zero source value therefore
                        // leaves the destination at 100.
                        r = (byte)((ra + rcm >= cma) ? (cma + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// rootQuery holds the alpha in bits 8 to 15 and the value in bits 0 to 7; higher bits are
        /// ignored.
        /// </summary>
        internal override void AttachDevice(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte a = 255;
            byte r, cm, cr;
            int i = 0;

            for (; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Unpacked per pixel because coverage scaling overwrites cm.
                    cm = (byte)((rootQuery >> 8) & 0xFF);
                    cr = (byte)(rootQuery & 0xFF);

                    if (address[childPath + i] < 255)
                    {
                        cm = (byte)((cm * address[childPath + i] + 0xFF) >> 8);
                    }

                    if (cm != 0)
                    {
                        // The destination is one byte per pixel and is treated as opaque through
                        // the fixed a of 255.
                        r = wrapperHeader[syncObjectCollection + i];

                        byte ia = (byte)(0xFF - a), icm = (byte)(0xFF - cm);
                        int rcm = r * cm, ra = cr * a, cma = cm * a;

                        r = (byte)((ra + rcm >= cma) ? (cma + cr * ia + r * icm + 0xFF) >> 8 : rcm / (0xFF - ((cr << 8) / cm)) + ((cr * ia + r * icm + 0xFF) >> 8));

                        wrapperHeader[syncObjectCollection + i] = r;
                    }
                }
            }
        }
    }
}
