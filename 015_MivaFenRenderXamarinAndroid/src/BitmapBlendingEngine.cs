/*
 * Blends a run of pixels from a source buffer or from one packed color onto a destination buffer,
 * in place, under a per-pixel coverage mask, for several pixel layouts. AddinLayout declares a
 * pair of virtual methods per layout, one taking a source buffer and one a constant color, and
 * MemoryContext overrides all ten with the same per-channel color-burn rule. Each method walks
 * count pixels and skips any whose mask byte is 0. It then scales the source alpha by the mask,
 * skips pixels whose source alpha is 0, and writes the blended result back into dest. GroupService
 * holds a blend mode that defaults to Normal, a handle and an identifier, and can be built as a
 * copy of another instance.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class GroupService
    {
        internal string handlerID;
        internal TreeNodeContext wrapperHandle;
        internal MivaFen.Graphics.PdfBlendMode previousReason;

        /// <summary>
        /// wrapperHandle and handlerID stay null here; only the blend mode gets a default.
        /// </summary>
        internal GroupService()
            : base()
        {
            this.previousReason = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        /// <summary>
        /// The blend mode is copied by value and wrapperHandle is rebuilt through TreeNodeContext's
        /// constructor from other's handle. handlerID is not assigned, so the copy has a null
        /// handlerID.
        /// </summary>
        internal GroupService(GroupService other)
            : base()
        {
            this.wrapperHandle = new TreeNodeContext(other.wrapperHandle);
            this.previousReason = other.previousReason;
        }
    }

    /// <summary>
    /// Each virtual method is a layout-specific pair, one overload reading a source buffer and one
    /// a constant color. The working versions come from an override such as MemoryContext. Every
    /// base version throws NotSupportedException except the color overload of ExitTreeNode.
    /// </summary>
    internal class AddinLayout
    {
        public AddinLayout()
            : base()
        {
        }

        /// <summary>
        /// Packed 32-bit int layout with alpha in the top byte, as the MemoryContext override reads
        /// it.
        /// </summary>
        internal virtual void ExtractActivator(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractActivator(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Four bytes per pixel, in R, G, B, A order per the MemoryContext override.
        /// </summary>
        internal virtual void ExtractActivator(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractActivator(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// One-byte destination per pixel, blended from a two-byte value-and-alpha source.
        /// </summary>
        internal virtual void EditDockingPane(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void EditDockingPane(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Two-byte value-and-alpha destination per pixel.
        /// </summary>
        internal virtual void ReplaceVector(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ReplaceVector(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Three-byte RGB destination blended from a four-byte RGBA source.
        /// </summary>
        internal virtual void ExitTreeNode(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other base methods this one does nothing instead of throwing, so a subclass
        /// without this override leaves dest unchanged.
        /// </summary>
        internal virtual void ExitTreeNode(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }

    /// <summary>
    /// Every override uses one per-channel rule, with Sc and Dc the source and destination channel
    /// and Sa and Da their alphas, all on 0..255. If Sc*Da + Dc*Sa &lt;= Sa*Da, the channel is
    /// (Sc*(255-Da) + Dc*(255-Sa)) &gt;&gt; 8. Otherwise (Sc*Da + Dc*Sa - Sa*Da)*Sa/Sc and a
    /// rounding 255 are added before the shift. This is the color-burn blend in its alpha-weighted
    /// form.
    /// </summary>
    internal class MemoryContext : AddinLayout
    {
        public MemoryContext()
            : base()
        {
        }

        /// <summary>
        /// Blends count packed ARGB ints from src into dest at the same index, with mask[maskOffset
        /// + i] as each pixel's coverage. All three arrays must hold count entries past their
        /// offsets.
        /// </summary>
        internal override void ExtractActivator(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ra, rr, rg, rb;

            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel untouched and avoids even reading
                // the source.
                if (mask[maskOffset + i] == 0)
                    continue;

                // Shifting a negative int fills with sign bits, so the & 0xFF is what keeps each
                // channel in 0..255.
                sa = (byte)((src[srcOffset + i] >> 24) & 0xFF);
                sr = (byte)((src[srcOffset + i] >> 16) & 0xFF);
                sg = (byte)((src[srcOffset + i] >> 8) & 0xFF);
                sb = (byte)((src[srcOffset + i]) & 0xFF);

                // Partial coverage scales source alpha by mask/256, rounded up: sa 255 with mask
                // 128 gives (32640 + 255) >> 8 = 128. Because the mask is at least 1 here, the
                // +255 keeps any nonzero sa at 1 or more. The check below therefore only skips
                // pixels whose source alpha was already 0.
                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                da = (byte)((dest[destOffset + i] >> 24) & 0xFF);
                dr = (byte)((dest[destOffset + i] >> 16) & 0xFF);
                dg = (byte)((dest[destOffset + i] >> 8) & 0xFF);
                db = (byte)((dest[destOffset + i]) & 0xFF);

                // tBS and tBD are the complements 255 - Da and 255 - Sa, weighting the parts of
                // each color that the other does not cover.
                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);

                // These are the cross products Dc*Sa and Sc*Da per channel. Comparing their sum
                // with tmp = Sa*Da chooses the branch below.
                int txS = dr * sa;
                int tyS = dg * sa;
                int tzS = db * sa;
                int txD = sr * da;
                int tyD = sg * da;
                int tzD = sb * da;
                int tmp = sa * da;
                // Trace with both alphas 255 and sr = dr = 128: 32640 + 32640 = 65280 exceeds
                // 65025, so the burn term is 255*255/128 = 508. Both weights are 0, so (508 + 255)
                // >> 8 gives 2. With sr = dr = 64 the sum 32640 stays at or below 65025, and the
                // result is 0.
                rr = (byte)(((txD + txS <= tmp) ?
                        (sr * tBS + dr * tBD) :
                        ((txD + txS - tmp) * sa / sr + sr * tBS + dr * tBD + 255)) >> 8);
                rg = (byte)(((tyD + tyS <= tmp) ?
                        (sg * tBS + dg * tBD) :
                        ((tyD + tyS - tmp) * sa / sg + sg * tBS + dg * tBD + 255)) >> 8);
                rb = (byte)(((tzD + tzS <= tmp) ?
                        (sb * tBS + db * tBD) :
                        ((tzD + tzS - tmp) * sa / sb + sb * tBS + db * tBD + 255)) >> 8);

                // Result alpha is Sa + Da - Sa*Da/256, rounded up. sa 128 over da 128 gives 128 +
                // 128 - ((16384 + 255) >> 8) = 192, and sa 128 over da 255 gives 255.
                ra = (byte)(sa + da - ((sa * da + 255) >> 8));

                // When ra is 128 or more, the shifted alpha sets the sign bit, so the stored int
                // is negative. In an unchecked context this still packs the four bytes as
                // intended.
                dest[destOffset + i] = (ra << 24) + (rr << 16) + (rg << 8) + (rb);
            }
        }

        /// <summary>
        /// Same blend as the buffer version, but every pixel uses the one packed ARGB color. RGB is
        /// unpacked once before the loop, while alpha is re-read per pixel because the mask
        /// rescales it.
        /// </summary>
        internal override void ExtractActivator(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ra, rr, rg, rb;
            byte colorR = (byte)((color >> 16) & 0xFF);
            byte colorG = (byte)((color >> 8) & 0xFF);
            byte colorB = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sa = (byte)((color >> 24) & 0xFF);
                sr = colorR;
                sg = colorG;
                sb = colorB;

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                da = (byte)((dest[destOffset + i] >> 24) & 0xFF);
                dr = (byte)((dest[destOffset + i] >> 16) & 0xFF);
                dg = (byte)((dest[destOffset + i] >> 8) & 0xFF);
                db = (byte)((dest[destOffset + i]) & 0xFF);

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);

                int txS = dr * sa;
                int tyS = dg * sa;
                int tzS = db * sa;
                int txD = sr * da;
                int tyD = sg * da;
                int tzD = sb * da;
                int tmp = sa * da;
                rr = (byte)(((txD + txS <= tmp) ?
                        (sr * tBS + dr * tBD) :
                        ((txD + txS - tmp) * sa / sr + sr * tBS + dr * tBD + 255)) >> 8);
                rg = (byte)(((tyD + tyS <= tmp) ?
                        (sg * tBS + dg * tBD) :
                        ((tyD + tyS - tmp) * sa / sg + sg * tBS + dg * tBD + 255)) >> 8);
                rb = (byte)(((tzD + tzS <= tmp) ?
                        (sb * tBS + db * tBD) :
                        ((tzD + tzS - tmp) * sa / sb + sb * tBS + db * tBD + 255)) >> 8);

                ra = (byte)(sa + da - ((sa * da + 255) >> 8));

                dest[destOffset + i] = (ra << 24) + (rr << 16) + (rg << 8) + (rb);
            }
        }

        /// <summary>
        /// Pixel i occupies bytes 4*i to 4*i+3 after each offset, in R, G, B, A order in both src
        /// and dest, while the mask is indexed per pixel. src and dest therefore need 4*count bytes
        /// and mask needs count bytes.
        /// </summary>
        internal override void ExtractActivator(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ra, rr, rg, rb;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sr = src[srcOffset + 4 * i];
                sg = src[srcOffset + 4 * i + 1];
                sb = src[srcOffset + 4 * i + 2];
                sa = src[srcOffset + 4 * i + 3];

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dr = dest[destOffset + 4 * i];
                dg = dest[destOffset + 4 * i + 1];
                db = dest[destOffset + 4 * i + 2];
                da = dest[destOffset + 4 * i + 3];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);
                int txS = dr * sa;
                int tyS = dg * sa;
                int tzS = db * sa;

                int txD = sr * da;
                int tyD = sg * da;
                int tzD = sb * da;
                int tmp = sa * da;
                rr = (byte)(((txD + txS <= tmp) ?
                        (sr * tBS + dr * tBD) :
                        ((txD + txS - tmp) * sa / sr + sr * tBS + dr * tBD + 255)) >> 8);
                rg = (byte)(((tyD + tyS <= tmp) ?
                        (sg * tBS + dg * tBD) :
                        ((tyD + tyS - tmp) * sa / sg + sg * tBS + dg * tBD + 255)) >> 8);
                rb = (byte)(((tzD + tzS <= tmp) ?
                        (sb * tBS + db * tBD) :
                        ((tzD + tzS - tmp) * sa / sb + sb * tBS + db * tBD + 255)) >> 8);

                ra = (byte)(sa + da - ((sa * da + 255) >> 8));

                // Results overwrite the same four bytes they were read from, so dest is both input
                // and output.
                dest[destOffset + 4 * i] = rr;
                dest[destOffset + 4 * i + 1] = rg;
                dest[destOffset + 4 * i + 2] = rb;
                dest[destOffset + 4 * i + 3] = ra;
            }
        }

        /// <summary>
        /// Constant-color form of the four-byte layout. The color arrives packed as ARGB even
        /// though dest stores R, G, B, A.
        /// </summary>
        internal override void ExtractActivator(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ra, rr, rg, rb;
            byte colorR = (byte)((color >> 16) & 0xFF);
            byte colorG = (byte)((color >> 8) & 0xFF);
            byte colorB = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sr = colorR;
                sg = colorG;
                sb = colorB;
                sa = (byte)((color >> 24) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dr = dest[destOffset + 4 * i];
                dg = dest[destOffset + 4 * i + 1];
                db = dest[destOffset + 4 * i + 2];
                da = dest[destOffset + 4 * i + 3];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);
                int txS = dr * sa;
                int tyS = dg * sa;
                int tzS = db * sa;

                int txD = sr * da;
                int tyD = sg * da;
                int tzD = sb * da;
                int tmp = sa * da;
                rr = (byte)(((txD + txS <= tmp) ?
                        (sr * tBS + dr * tBD) :
                        ((txD + txS - tmp) * sa / sr + sr * tBS + dr * tBD + 255)) >> 8);
                rg = (byte)(((tyD + tyS <= tmp) ?
                        (sg * tBS + dg * tBD) :
                        ((tyD + tyS - tmp) * sa / sg + sg * tBS + dg * tBD + 255)) >> 8);
                rb = (byte)(((tzD + tzS <= tmp) ?
                        (sb * tBS + db * tBD) :
                        ((tzD + tzS - tmp) * sa / sb + sb * tBS + db * tBD + 255)) >> 8);

                ra = (byte)(sa + da - ((sa * da + 255) >> 8));

                dest[destOffset + 4 * i] = rr;
                dest[destOffset + 4 * i + 1] = rg;
                dest[destOffset + 4 * i + 2] = rb;
                dest[destOffset + 4 * i + 3] = ra;
            }
        }

        /// <summary>
        /// Blends an RGBA source onto an RGB destination of three bytes per pixel with no alpha, so
        /// dest is treated as opaque. With da fixed at 255, tBS is zero and the Sc*(255-Da) term
        /// drops out of both branches.
        /// </summary>
        internal override void ExitTreeNode(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte sa, sr, sg, sb;
            byte dr, dg, db;
            byte rr, rg, rb;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sr = src[srcOffset + 4 * i];
                sg = src[srcOffset + 4 * i + 1];
                sb = src[srcOffset + 4 * i + 2];
                sa = src[srcOffset + 4 * i + 3];

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                // dest advances three bytes per pixel while src advances four, so dest needs
                // 3*count bytes and src 4*count.
                dr = dest[destOffset + 3 * i];
                dg = dest[destOffset + 3 * i + 1];
                db = dest[destOffset + 3 * i + 2];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);
                int txS = dr * sa;
                int tyS = dg * sa;
                int tzS = db * sa;

                int txD = sr * da;
                int tyD = sg * da;
                int tzD = sb * da;
                int tmp = sa * da;
                rr = (byte)(((txD + txS <= tmp) ?
                        (sr * tBS + dr * tBD) :
                        ((txD + txS - tmp) * sa / sr + sr * tBS + dr * tBD + 255)) >> 8);
                rg = (byte)(((tyD + tyS <= tmp) ?
                        (sg * tBS + dg * tBD) :
                        ((tyD + tyS - tmp) * sa / sg + sg * tBS + dg * tBD + 255)) >> 8);
                rb = (byte)(((tzD + tzS <= tmp) ?
                        (sb * tBS + db * tBD) :
                        ((tzD + tzS - tmp) * sa / sb + sb * tBS + db * tBD + 255)) >> 8);

                // No alpha is written because this destination layout has none; with da at 255 it
                // would always come out 255.
                dest[destOffset + 3 * i] = rr;
                dest[destOffset + 3 * i + 1] = rg;
                dest[destOffset + 3 * i + 2] = rb;
            }
        }

        /// <summary>
        /// Constant-color form of the RGB blend, with the color packed as ARGB and dest treated as
        /// opaque.
        /// </summary>
        internal override void ExitTreeNode(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte sa, sr, sg, sb;
            byte dr, dg, db;
            byte rr, rg, rb;
            byte colorR = (byte)((color >> 16) & 0xFF);
            byte colorG = (byte)((color >> 8) & 0xFF);
            byte colorB = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sa = (byte)((color >> 24) & 0xFF);
                sr = colorR;
                sg = colorG;
                sb = colorB;

                // Unlike every other method here, partial coverage scales the color channels as
                // well as alpha, each by the same rounded-up factor. For example, sr 200 at mask
                // 128 becomes (25600 + 255) >> 8 = 100.
                if (mask[maskOffset + i] < 255)
                {
                    sr = (byte)(((sr * mask[maskOffset + i]) + 255) >> 8);
                    sg = (byte)(((sg * mask[maskOffset + i]) + 255) >> 8);
                    sb = (byte)(((sb * mask[maskOffset + i]) + 255) >> 8);
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dr = dest[destOffset + 3 * i];
                dg = dest[destOffset + 3 * i + 1];
                db = dest[destOffset + 3 * i + 2];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);
                int txS = dr * sa;
                int tyS = dg * sa;
                int tzS = db * sa;

                int txD = sr * da;
                int tyD = sg * da;
                int tzD = sb * da;
                int tmp = sa * da;
                rr = (byte)(((txD + txS <= tmp) ?
                        (sr * tBS + dr * tBD) :
                        ((txD + txS - tmp) * sa / sr + sr * tBS + dr * tBD + 255)) >> 8);
                rg = (byte)(((tyD + tyS <= tmp) ?
                        (sg * tBS + dg * tBD) :
                        ((tyD + tyS - tmp) * sa / sg + sg * tBS + dg * tBD + 255)) >> 8);
                rb = (byte)(((tzD + tzS <= tmp) ?
                        (sb * tBS + db * tBD) :
                        ((tzD + tzS - tmp) * sa / sb + sb * tBS + db * tBD + 255)) >> 8);

                dest[destOffset + 3 * i] = rr;
                dest[destOffset + 3 * i + 1] = rg;
                dest[destOffset + 3 * i + 2] = rb;
            }
        }

        /// <summary>
        /// Blends a two-byte source (value, then alpha) onto a one-byte destination treated as
        /// opaque (da 255). src needs 2*count bytes, while dest and mask need count bytes each.
        /// </summary>
        internal override void EditDockingPane(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte sc;
            byte sa;
            byte dc;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sc = src[srcOffset + 2 * i];
                sa = src[srcOffset + 2 * i + 1];

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dc = dest[destOffset + i];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);

                int txS = dc * sa;
                int txD = sc * da;
                int tmp = sa * da;

                // Same rule as the color blends, applied to one channel. With da at 255 the first
                // branch reduces to (dc*(255-sa)) >> 8.
                dc = (byte)(((txD + txS <= tmp) ?
                        (sc * tBS + dc * tBD) :
                        ((txD + txS - tmp) * sa / sc + sc * tBS + dc * tBD + 255)) >> 8);

                dest[destOffset + i] = dc;
            }
        }

        /// <summary>
        /// The color argument packs the channel value in its low byte and its alpha in the next
        /// byte; higher bytes are ignored.
        /// </summary>
        internal override void EditDockingPane(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte sc;
            byte sa;
            byte dc;
            byte colorA = (byte)((color >> 8) & 0xFF);
            byte colorC = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sc = colorC;
                sa = colorA;

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dc = dest[destOffset + i];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);

                int txS = dc * sa;
                int txD = sc * da;
                int tmp = sa * da;

                dc = (byte)(((txD + txS <= tmp) ?
                        (sc * tBS + dc * tBD) :
                        ((txD + txS - tmp) * sa / sc + sc * tBS + dc * tBD + 255)) >> 8);

                dest[destOffset + i] = dc;
            }
        }

        /// <summary>
        /// Single-channel blend where source and destination both carry alpha, two bytes per pixel
        /// (value, then alpha), so src and dest each need 2*count bytes.
        /// </summary>
        internal override void ReplaceVector(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sc;
            byte dc, sa;
            byte da;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sc = src[srcOffset + 2 * i];
                sa = src[srcOffset + 2 * i + 1];

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dc = dest[destOffset + 2 * i];
                da = dest[destOffset + 2 * i + 1];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);

                int txS = dc * sa;
                int txD = sc * da;
                int tmp = sa * da;

                dc = (byte)(((txD + txS <= tmp) ?
                        (sc * tBS + dc * tBD) :
                        ((txD + txS - tmp) * sa / sc + sc * tBS + dc * tBD + 255)) >> 8);

                // sa is reused for the combined alpha only after the channel blend, because that
                // blend still needs the masked source alpha.
                sa = (byte)(sa + da - ((sa * da + 255) >> 8));

                dest[destOffset + 2 * i] = dc;
                dest[destOffset + 2 * i + 1] = sa;
            }
        }

        /// <summary>
        /// Constant-color form of the two-byte blend, with the color packed as in the
        /// EditDockingPane color overload: value in the low byte, alpha in the next.
        /// </summary>
        internal override void ReplaceVector(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da;
            byte sc;
            byte dc, sa;
            byte colorA = (byte)((color >> 8) & 0xFF);
            byte colorC = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;

                sc = colorC;
                sa = colorA;

                if (mask[maskOffset + i] < 255)
                {
                    sa = (byte)(((sa * mask[maskOffset + i]) + 255) >> 8);
                }

                if (sa == 0)
                    continue;

                dc = dest[destOffset + 2 * i];
                da = dest[destOffset + 2 * i + 1];

                byte tBS = (byte)(255 - da);
                byte tBD = (byte)(255 - sa);

                int txS = dc * sa;
                int txD = sc * da;
                int tmp = sa * da;

                dc = (byte)(((txD + txS <= tmp) ?
                        (sc * tBS + dc * tBD) :
                        ((txD + txS - tmp) * sa / sc + sc * tBS + dc * tBD + 255)) >> 8);

                // Combined alpha follows the same rule as the four-channel versions: sa 255 over
                // da 0 gives 255 + 0 - ((0 + 255) >> 8) = 255.
                sa = (byte)(sa + da - ((sa * da + 255) >> 8));

                dest[destOffset + 2 * i] = dc;
                dest[destOffset + 2 * i + 1] = sa;
            }
        }
    }
}
