namespace MivaFen.Render.Xamarin.Mac
{
    using System.Linq;
    using CoreGraphics;
    using CoreText;
    using Foundation;
    using AppKit;
    /// <summary>
    /// Hard light blending for each buffer layout. Every overload walks variableSet pixels, reads
    /// the mask at its own offset, and writes only the pixels whose mask and scaled source alpha
    /// are both non-zero. The rest of the destination is left untouched.
    /// </summary>
    internal class TeltanexToken : AssemblyToken
    {
        public TeltanexToken()
        {
        }
        /// <Description>
        /// Blends 'variableSet' packed ARGB pixels from one source onto the
        /// destination (hard light) with opacity and source (u32 array), with mask (byte) --> (packed ARGB)
        /// </Description>
        internal override void SplitToolbox(int[] firstFilter, int activeUrl, int variableSet, int[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            {
                // Locals
                byte sa; byte da; byte dr; byte dg; byte db;
                byte sr; byte sg; byte sb;

                // Each overload here indexes the source, the destination and the mask from its own
                // start offset, so they can be windows into larger buffers. Every index up to
                // offset + variableSet - 1 must be in range. A variableSet of zero or less writes
                // nothing.
                for (int sourceX = 0; sourceX < variableSet; sourceX++)
                {
                    // A zero mask skips the pixel entirely, so the destination keeps its old
                    // value, alpha included.
                    if (namesPosition[rootReason + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized[propStoreList + sourceX] >> 24) & 0xff);
                        sr = (byte)((valuesInitialized[propStoreList + sourceX] >> 16) & 0xff);
                        sg = (byte)((valuesInitialized[propStoreList + sourceX] >> 8) & 0xff);
                        sb = (byte)(valuesInitialized[propStoreList + sourceX] & 0xff);

                        // Scaling is skipped at a full mask of 255 so the source alpha comes
                        // through exactly. The approximate divide would not change 255 * 255,
                        // since (65025 + 255) >> 8 = 255, but it would change other values.
                        if (namesPosition[rootReason + sourceX] < 255)
                        {
                            // (x * m + 255) >> 8 approximates x * m / 255 and rounds up. For
                            // example, sa 200 with mask 128 gives (25600 + 255) >> 8 = 100. A
                            // non-zero mask on a non-zero alpha never drops the result to zero
                            // here, because x * m + 255 is at least 256.
                            sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                        }

                        // A source alpha of zero, after masking, contributes nothing, so the
                        // destination is left as it is.
                        if (sa != 0)
                        {
                            // The destination pixel
                            da = (byte)((firstFilter[activeUrl + sourceX] >> 24) & 0xff);
                            dr = (byte)((firstFilter[activeUrl + sourceX] >> 16) & 0xff);
                            dg = (byte)((firstFilter[activeUrl + sourceX] >> 8) & 0xff);
                            db = (byte)(firstFilter[activeUrl + sourceX] & 0xff);

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // Hard light per channel. When 2 * s < sa it
                            // multiplies, 2 * s * d. Otherwise it screens, sa * da - 2 * (da - d)
                            // * (sa - s). Both branches add s * (1 - da) + d * (1 - sa), and the
                            // sum is divided by 256 with rounding up. In the screen branch (da -
                            // d) can be negative. The formula takes s premultiplied by the masked
                            // sa, so s never exceeds sa.
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);
                            dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa
                               : alphaProduct - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);

                            dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa
                                : alphaProduct - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);

                            db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa
                                : alphaProduct - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                            // Union of the two alphas: sa + da - sa * da. For example, sa 128 and
                            // da 128 give 128 + 128 - 64 = 192.
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] =
                                (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' packed ARGB pixels onto the
        /// destination (hard light) with opacity and source (u32 solid color), with mask (byte) --> (packed ARGB)
        /// </Description>
        internal override void SplitToolbox(int[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // Same blend as the array overload, but the source colour comes from one packed ARGB
            // value and the mask buffer is propStoreList at offset namesPosition.
            byte sa; byte da; byte dr; byte dg; byte db;

            // Get the source from color
            byte sr = (byte)((valuesInitialized >> 16) & 0xff);
            byte sg = (byte)((valuesInitialized >> 8) & 0xff);
            byte sb = (byte)(valuesInitialized & 0xff);

            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 24) & 0xff);

                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The destination pixel
                            da = (byte)((firstFilter[activeUrl + sourceX] >> 24) & 0xff);
                            dr = (byte)((firstFilter[activeUrl + sourceX] >> 16) & 0xff);
                            dg = (byte)((firstFilter[activeUrl + sourceX] >> 8) & 0xff);
                            db = (byte)(firstFilter[activeUrl + sourceX] & 0xff);

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // s premultiplied by the masked sa, as in the packed overload.
                            byte pr = (byte)((sr * sa + 255) >> 8);
                            byte pg = (byte)((sg * sa + 255) >> 8);
                            byte pb = (byte)((sb * sa + 255) >> 8);
                            dr = (byte)(((2 * pr < sa) ? 2 * pr * dr + pr * invDa + dr * invSa
                                : alphaProduct - 2 * (da - dr) * (sa - pr) + pr * invDa + dr * invSa + 255) >> 8);

                            dg = (byte)(((2 * pg < sa) ? 2 * pg * dg + pg * invDa + dg * invSa
                                : alphaProduct - 2 * (da - dg) * (sa - pg) + pg * invDa + dg * invSa + 255) >> 8);

                            db = (byte)(((2 * pb < sa) ? 2 * pb * db + pb * invDa + db * invSa
                                : alphaProduct - 2 * (da - db) * (sa - pb) + pb * invDa + db * invSa + 255) >> 8);

                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] =
                                (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' RGBA pixels from one source onto the
        /// destination (hard light) with opacity and source (byte array), with mask (byte) --> (RGBA)
        /// </Description>
        internal override void SplitToolbox(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            {
                // Locals
                byte sa;
                // The RGBA byte overload: each pixel is 4 bytes, in the order R, G, B, A, for both
                // source and destination. Offsets count bytes, not pixels.
                byte da;
                byte dr;
                byte dg;
                byte db;
                byte sr;
                byte sg;
                byte sb;

                for (int sourceX = 0; sourceX < variableSet; sourceX++)
                {
                    if (namesPosition[rootReason + sourceX] != 0)
                    {
                        // Calculate the source
                        sr = valuesInitialized[propStoreList + (4 * sourceX)];
                        sg = valuesInitialized[propStoreList + (4 * sourceX) + 1];
                        sb = valuesInitialized[propStoreList + (4 * sourceX) + 2];
                        sa = valuesInitialized[propStoreList + (4 * sourceX) + 3];

                        if (namesPosition[rootReason + sourceX] < 255)
                        {
                            sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The destination pixel
                            dr = firstFilter[activeUrl + (4 * sourceX)];
                            dg = firstFilter[activeUrl + (4 * sourceX) + 1];
                            db = firstFilter[activeUrl + (4 * sourceX) + 2];
                            da = firstFilter[activeUrl + (4 * sourceX) + 3];

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // The same hard light formula as the packed overload, on s premultiplied
                            // by the masked sa.
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);
                            dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa
                               : alphaProduct - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);

                            dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa
                                : alphaProduct - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);

                            db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa
                                : alphaProduct - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Write the destination pixel
                            firstFilter[activeUrl + (4 * sourceX)] = dr;
                            firstFilter[activeUrl + (4 * sourceX) + 1] = dg;
                            firstFilter[activeUrl + (4 * sourceX) + 2] = db;
                            firstFilter[activeUrl + (4 * sourceX) + 3] = da;

                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' RGBA pixels onto the
        /// destination (hard light) with opacity and source (u32 color), with mask (byte) --> (RGBA)
        /// </Description>
        internal override void SplitToolbox(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // Packed ARGB solid colour onto an RGBA byte destination. Only the destination layout
            // differs from the packed overload.
            byte sa; byte da; byte dr; byte dg; byte db;
            // Get the source from color
            byte sr = (byte)((valuesInitialized >> 16) & 0xff);
            byte sg = (byte)((valuesInitialized >> 8) & 0xff);
            byte sb = (byte)(valuesInitialized & 0xff);

            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 24) & 0xff);

                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {

                            // The destination pixel
                            dr = firstFilter[activeUrl + (4 * sourceX)];
                            dg = firstFilter[activeUrl + (4 * sourceX) + 1];
                            db = firstFilter[activeUrl + (4 * sourceX) + 2];
                            da = firstFilter[activeUrl + (4 * sourceX) + 3];

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // s premultiplied by the masked sa, as in the packed overload.
                            byte pr = (byte)((sr * sa + 255) >> 8);
                            byte pg = (byte)((sg * sa + 255) >> 8);
                            byte pb = (byte)((sb * sa + 255) >> 8);
                            dr = (byte)(((2 * pr < sa) ? 2 * pr * dr + pr * invDa + dr * invSa
                                : alphaProduct - 2 * (da - dr) * (sa - pr) + pr * invDa + dr * invSa + 255) >> 8);

                            dg = (byte)(((2 * pg < sa) ? 2 * pg * dg + pg * invDa + dg * invSa
                                : alphaProduct - 2 * (da - dg) * (sa - pg) + pg * invDa + dg * invSa + 255) >> 8);

                            db = (byte)(((2 * pb < sa) ? 2 * pb * db + pb * invDa + db * invSa
                                : alphaProduct - 2 * (da - db) * (sa - pb) + pb * invDa + db * invSa + 255) >> 8);

                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Write the destination pixel
                            firstFilter[activeUrl + (4 * sourceX)] = dr;
                            firstFilter[activeUrl + (4 * sourceX) + 1] = dg;
                            firstFilter[activeUrl + (4 * sourceX) + 2] = db;
                            firstFilter[activeUrl + (4 * sourceX) + 3] = da;
                        }
                    }
                }
            }
        }
        /// <Description>
        /// Blends 'variableSet' RGBA pixels from one source onto the opaque
        /// destination (hard light) with opacity and source (byte array), with mask (byte) --> (RGB)
        /// </Description>
        internal override void CloseTemplate(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            // The destination is RGB with no alpha channel, so it is treated as opaque. da stays
            // 255, which makes invDa zero and the destination alpha never needs updating.
            byte da = 255; byte sa; byte dr; byte dg; byte db; byte sr; byte sg; byte sb;
            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (namesPosition[rootReason + sourceX] != 0)
                    {
                        // Calculate the source
                        sr = valuesInitialized[propStoreList + (4 * sourceX)];
                        sg = valuesInitialized[propStoreList + (4 * sourceX) + 1];
                        sb = valuesInitialized[propStoreList + (4 * sourceX) + 2];
                        sa = valuesInitialized[propStoreList + (4 * sourceX) + 3];

                        if (namesPosition[rootReason + sourceX] < 255)
                        {
                            sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The destination pixel
                            dr = firstFilter[activeUrl + (3 * sourceX)];
                            dg = firstFilter[activeUrl + (3 * sourceX) + 1];
                            db = firstFilter[activeUrl + (3 * sourceX) + 2];

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // s premultiplied by the masked sa, as in the packed overload.
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);
                            // With da at 255, the s * (1 - da) term is always zero.
                            dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa
                                : alphaProduct - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);

                            dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa
                                : alphaProduct - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);

                            db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa
                                : alphaProduct - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                            // Write the destination pixel
                            firstFilter[activeUrl + (3 * sourceX)] = dr;
                            firstFilter[activeUrl + (3 * sourceX) + 1] = dg;
                            firstFilter[activeUrl + (3 * sourceX) + 2] = db;
                        }
                    }
                }
            }
        }
        /// <Description>
        /// Blends 'variableSet' pixels onto the opaque
        /// destination (hard light) with opacity and source (u32 solid color), with mask (byte) --> (RGB)
        /// </Description>
        internal override void CloseTemplate(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // Solid colour onto an opaque RGB destination. da is fixed at 255 because the buffer
            // holds no alpha.
            byte da = 255; byte sa; byte dr; byte dg; byte db;

            // Get the source from color
            byte sr = (byte)((valuesInitialized >> 16) & 0xff);
            byte sg = (byte)((valuesInitialized >> 8) & 0xff);
            byte sb = (byte)(valuesInitialized & 0xff);

            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 24) & 0xff);

                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The destination pixel
                            dr = firstFilter[activeUrl + (3 * sourceX)];
                            dg = firstFilter[activeUrl + (3 * sourceX) + 1];
                            db = firstFilter[activeUrl + (3 * sourceX) + 2];

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // s premultiplied by the masked sa, as in the packed overload.
                            byte pr = (byte)((sr * sa + 255) >> 8);
                            byte pg = (byte)((sg * sa + 255) >> 8);
                            byte pb = (byte)((sb * sa + 255) >> 8);
                            dr = (byte)(((2 * pr < sa) ? 2 * pr * dr + pr * invDa + dr * invSa
                                : alphaProduct - 2 * (da - dr) * (sa - pr) + pr * invDa + dr * invSa + 255) >> 8);

                            dg = (byte)(((2 * pg < sa) ? 2 * pg * dg + pg * invDa + dg * invSa
                                : alphaProduct - 2 * (da - dg) * (sa - pg) + pg * invDa + dg * invSa + 255) >> 8);

                            db = (byte)(((2 * pb < sa) ? 2 * pb * db + pb * invDa + db * invSa
                                : alphaProduct - 2 * (da - db) * (sa - pb) + pb * invDa + db * invSa + 255) >> 8);

                            // Write the destination pixel
                            firstFilter[activeUrl + (3 * sourceX)] = dr;
                            firstFilter[activeUrl + (3 * sourceX) + 1] = dg;
                            firstFilter[activeUrl + (3 * sourceX) + 2] = db;
                        }
                    }
                }
            }
        }
        /// <Description>
        /// Blends 'variableSet' gray+alpha pixels from one source onto the opaque gray
        /// destination (hard light) with opacity and source (byte array), with mask (byte) --> (gray)
        /// </Description>
        internal override void AllocateStore(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            // Locals
            byte da = 255; byte sa; byte sc; byte dc;

            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (namesPosition[rootReason + sourceX] != 0)
                    {
                        // Calculate the source
                        sc = valuesInitialized[propStoreList + (2 * sourceX)];
                        sa = valuesInitialized[propStoreList + (2 * sourceX) + 1];

                        if (namesPosition[rootReason + sourceX] < 255)
                        {
                            sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The destination pixel
                            dc = firstFilter[activeUrl + sourceX];

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // s premultiplied by the masked sa, as in the packed overload.
                            sc = (byte)((sc * sa + 255) >> 8);
                            // Hard light on the single gray channel. With da fixed at 255 the
                            // invDa term is always zero.
                            dc = (byte)(((2 * sc < sa) ? 2 * sc * dc + sc * invDa + dc * invSa
                                : alphaProduct - 2 * (da - dc) * (sa - sc) + sc * invDa + dc * invSa + 255) >> 8);

                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] = dc;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' pixels onto the opaque gray
        /// destination (hard light) with opacity and source (u32 color), with mask (byte) --> (gray)
        /// </Description>
        internal override void AllocateStore(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // For gray, the packed colour holds the gray value in bits 0-7 and alpha in bits 8-15.
            // The upper bits are ignored.
            byte da = 255; byte sa; byte dc;
            byte sc = (byte)(valuesInitialized & 0xff);

            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 8) & 0xff);

                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // The destination pixel
                            dc = firstFilter[activeUrl + sourceX];

                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);
                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is s.a * d.a
                            int alphaProduct = sa * da;

                            // s premultiplied by the masked sa, as in the packed overload.
                            byte pc = (byte)((sc * sa + 255) >> 8);
                            dc = (byte)(((2 * pc < sa) ? 2 * pc * dc + pc * invDa + dc * invSa
                                : alphaProduct - 2 * (da - dc) * (sa - pc) + pc * invDa + dc * invSa + 255) >> 8);

                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] = dc;
                        }
                    }
                }
            }
        }
    }
}
