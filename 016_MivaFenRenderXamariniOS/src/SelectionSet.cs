/*
 * Composites a run of source pixels onto a destination buffer through a per-pixel coverage mask,
 * keeping for each colour channel the larger of the source and destination contributions, as in a
 * lighten blend. Each override handles one destination layout: packed 32-bit ARGB ints, four-byte
 * R,G,B,A, three-byte opaque RGB, one-byte opaque grey or two-byte grey-alpha. Each layout has a
 * pair of overrides, one reading a run of source pixels and one taking a single solid colour.
 * Every method follows the same per-pixel steps: skip on zero coverage, scale source alpha by
 * coverage, premultiply both sides, blend, and, where the destination stores alpha, form the union
 * alpha and divide colour back out. The class holds no fields, and results are written in place
 * into the destination array.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields, so its methods depend only on their arguments and the destination they
    /// write to.
    /// </summary>
    internal class SelectionSet : ProcessScope
    {
        public SelectionSet() { }

        /// <summary>
        /// wrapperMap is the destination read from rootLog, nextPath the pixel count,
        /// windowPosition the source read from managerPosition, and nextCaption the coverage bytes
        /// read from containerToken. Each array must hold nextPath entries past its offset, or
        /// indexing throws.
        /// </summary>
        internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;

            for (int index = 0; index < nextPath; index++)
            {
                // Zero coverage leaves the destination pixel exactly as it was, so masked-out
                // pixels cost one byte read.
                if (nextCaption[containerToken + index] != 0)
                {
                    // Packed layout: alpha in bits 24 to 31, red 16 to 23, green 8 to 15, blue 0
                    // to 7.
                    srcA = (byte)((windowPosition[managerPosition + index] >> 24) & 0xFF);
                    srcR = (byte)((windowPosition[managerPosition + index] >> 16) & 0xFF);
                    srcG = (byte)((windowPosition[managerPosition + index] >> 8) & 0xFF);
                    srcB = (byte)((windowPosition[managerPosition + index]) & 0xFF);

                    // (x*c + 255) >> 8 approximates x*c/255; for example alpha 200 at coverage 128
                    // gives (25600+255)>>8 = 100. Full coverage is skipped only to save work,
                    // because the same formula returns x unchanged at 255: 200 gives
                    // (51000+255)>>8 = 200.
                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    // A coverage-scaled alpha that rounds to zero leaves the pixel untouched. This
                    // test also keeps the combined alpha computed below nonzero.
                    if (srcA != 0)
                    {
                        // Colour is premultiplied by the alpha after coverage scaling, so partial
                        // coverage dims the colour as well as its alpha.
                        srcPr = (byte)((srcR * srcA + 255) >> 8);
                        srcPg = (byte)((srcG * srcA + 255) >> 8);
                        srcPb = (byte)((srcB * srcA + 255) >> 8);

                        // The destination is read and premultiplied by its own alpha. The block
                        // below then blends each channel as max(Sc·Da, Dc·Sa) + Sc·(255−Da) +
                        // Dc·(255−Sa), where +255 and >>8 stand in for division by 255. For
                        // example, opaque source red 100 over opaque destination red 150 gives
                        // max(25500, 38250) = 38250 and (38250+255)>>8 = 150.
                        dstA = (byte)((wrapperMap[rootLog + index] >> 24) & 0xFF);
                        dstR = (byte)((wrapperMap[rootLog + index] >> 16) & 0xFF);
                        dstG = (byte)((wrapperMap[rootLog + index] >> 8) & 0xFF);
                        dstB = (byte)((wrapperMap[rootLog + index]) & 0xFF);
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((Math.Max(srcPr * dstA, dstPr * srcA) + srcPr * invDstA + dstPr * invSrcA + 255) >> 8); dstG = (byte)((Math.Max(srcPg * dstA, dstPg * srcA) + srcPg * invDstA + dstPg * invSrcA + 255) >> 8); dstB = (byte)((Math.Max(srcPb * dstA, dstPb * srcA) + srcPb * invDstA + dstPb * invSrcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        // Before this store, the block combines alphas as Sa + Da −
                        // (Sa·Da+255)>>8. The subtracted term is at most the smaller alpha, so the
                        // result is never below srcA and the divisions back to straight colour
                        // never divide by zero. Those divisions round by adding half the alpha and
                        // clamp at 255. The channels are repacked in the same bit positions they
                        // were read from.
                        wrapperMap[rootLog + index] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form: windowPosition is one packed ARGB colour, managerPosition the
        /// coverage bytes and nextCaption their start index. The colour channels are unpacked once,
        /// before the loop.
        /// </summary>
        internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA;

            byte srcR = (byte)((windowPosition >> 16) & 0xFF);
            byte srcG = (byte)((windowPosition >> 8) & 0xFF);
            byte srcB = (byte)((windowPosition) & 0xFF);

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Alpha is reset from the colour on every pixel, because the previous pixel's
                    // coverage may have scaled srcA down.
                    srcA = (byte)((windowPosition >> 24) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The premultiplied source is recomputed per pixel, since it depends on
                        // that pixel's coverage-scaled alpha.
                        byte srcPr = (byte)((srcR * srcA + 255) >> 8);
                        byte srcPg = (byte)((srcG * srcA + 255) >> 8);
                        byte srcPb = (byte)((srcB * srcA + 255) >> 8);

                        dstA = (byte)((wrapperMap[rootLog + index] >> 24) & 0xFF);
                        dstR = (byte)((wrapperMap[rootLog + index] >> 16) & 0xFF);
                        dstG = (byte)((wrapperMap[rootLog + index] >> 8) & 0xFF);
                        dstB = (byte)((wrapperMap[rootLog + index]) & 0xFF);
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((Math.Max(srcPr * dstA, dstPr * srcA) + srcPr * invDstA + dstPr * invSrcA + 255) >> 8); dstG = (byte)((Math.Max(srcPg * dstA, dstPg * srcA) + srcPg * invDstA + dstPg * invSrcA + 255) >> 8); dstB = (byte)((Math.Max(srcPb * dstA, dstPb * srcA) + srcPb * invDstA + dstPb * invSrcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        wrapperMap[rootLog + index] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }


        /// <summary>
        /// Byte-buffer form: the destination and source both hold four bytes per pixel, so pixel i
        /// starts at offset + 4·i, while coverage stays one byte per pixel.
        /// </summary>
        internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;

            for (int index = 0; index < nextPath; index++)
            {
                if (nextCaption[containerToken + index] != 0)
                {
                    // The byte order here is R, G, B, A, with alpha last, unlike the packed int
                    // layout where alpha is the top byte.
                    srcR = windowPosition[managerPosition + 4 * index];
                    srcG = windowPosition[managerPosition + 4 * index + 1];
                    srcB = windowPosition[managerPosition + 4 * index + 2];
                    srcA = windowPosition[managerPosition + 4 * index + 3];

                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcPr = (byte)((srcR * srcA + 255) >> 8);
                        srcPg = (byte)((srcG * srcA + 255) >> 8);
                        srcPb = (byte)((srcB * srcA + 255) >> 8);

                        dstR = wrapperMap[rootLog + 4 * index];
                        dstG = wrapperMap[rootLog + 4 * index + 1];
                        dstB = wrapperMap[rootLog + 4 * index + 2];
                        // Destination alpha is the fourth byte; it feeds the premultiply and the
                        // union alpha.
                        dstA = wrapperMap[rootLog + 4 * index + 3];
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((Math.Max(srcPr * dstA, dstPr * srcA) + srcPr * invDstA + dstPr * invSrcA + 255) >> 8); dstG = (byte)((Math.Max(srcPg * dstA, dstPg * srcA) + srcPg * invDstA + dstPg * invSrcA + 255) >> 8); dstB = (byte)((Math.Max(srcPb * dstA, dstPb * srcA) + srcPb * invDstA + dstPb * invSrcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        // The channels are written back in R, G, B, A order, with the union alpha
                        // in the fourth byte.
                        wrapperMap[rootLog + 4 * index] = dstR;
                        wrapperMap[rootLog + 4 * index + 1] = dstG;
                        wrapperMap[rootLog + 4 * index + 2] = dstB;
                        wrapperMap[rootLog + 4 * index + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// A solid packed-ARGB colour is blended onto a four-byte R,G,B,A destination, so the
        /// source and destination use different channel orders.
        /// </summary>
        internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA;

            byte srcR = (byte)((windowPosition >> 16) & 0xFF);
            byte srcG = (byte)((windowPosition >> 8) & 0xFF);
            byte srcB = (byte)((windowPosition) & 0xFF);

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Reset per pixel, as in the packed-int solid form.
                    srcA = (byte)((windowPosition >> 24) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcPr = (byte)((srcR * srcA + 255) >> 8);
                        byte srcPg = (byte)((srcG * srcA + 255) >> 8);
                        byte srcPb = (byte)((srcB * srcA + 255) >> 8);

                        // Destination pixel i sits at rootLog + 4·i, read in R, G, B, A order.
                        dstR = wrapperMap[rootLog + 4 * index];
                        dstG = wrapperMap[rootLog + 4 * index + 1];
                        dstB = wrapperMap[rootLog + 4 * index + 2];
                        dstA = wrapperMap[rootLog + 4 * index + 3];
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((Math.Max(srcPr * dstA, dstPr * srcA) + srcPr * invDstA + dstPr * invSrcA + 255) >> 8); dstG = (byte)((Math.Max(srcPg * dstA, dstPg * srcA) + srcPg * invDstA + dstPg * invSrcA + 255) >> 8); dstB = (byte)((Math.Max(srcPb * dstA, dstPb * srcA) + srcPb * invDstA + dstPb * invSrcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        wrapperMap[rootLog + 4 * index] = dstR;
                        wrapperMap[rootLog + 4 * index + 1] = dstG;
                        wrapperMap[rootLog + 4 * index + 2] = dstB;
                        wrapperMap[rootLog + 4 * index + 3] = dstA;
                    }
                }
            }
        }


        /// <summary>
        /// The destination has three bytes per pixel and no alpha, so it is treated as opaque
        /// through the fixed dstA of 255, while the source is four-byte R,G,B,A. With dstA at 255,
        /// the Sc·(255−Da) term is zero and premultiplying leaves destination bytes unchanged,
        /// since (x·255+255)&gt;&gt;8 equals x for every byte x. No alpha is stored and nothing is
        /// divided back out.
        /// </summary>
        internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            // The steps match the four-byte form: skip zero coverage, scale alpha, skip zero
            // alpha, premultiply the source, then blend the three destination bytes at rootLog +
            // 3·i. For example, opaque source 40 over destination 90 gives max(10200, 22950) =
            // 22950 and (22950+255)>>8 = 90, so a darker source leaves the destination unchanged.
            byte dstA = 255; byte dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb; for (int index = 0; index < nextPath; index++) { if (nextCaption[containerToken + index] != 0) { srcR = windowPosition[managerPosition + 4 * index]; srcG = windowPosition[managerPosition + 4 * index + 1]; srcB = windowPosition[managerPosition + 4 * index + 2]; srcA = windowPosition[managerPosition + 4 * index + 3]; if (nextCaption[containerToken + index] < 255) { srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8); } if (srcA != 0) { srcPr = (byte)((srcR * srcA + 255) >> 8); srcPg = (byte)((srcG * srcA + 255) >> 8); srcPb = (byte)((srcB * srcA + 255) >> 8); dstR = wrapperMap[rootLog + 3 * index]; dstG = wrapperMap[rootLog + 3 * index + 1]; dstB = wrapperMap[rootLog + 3 * index + 2]; dstPr = (byte)((dstR * dstA + 255) >> 8); dstPg = (byte)((dstG * dstA + 255) >> 8); dstPb = (byte)((dstB * dstA + 255) >> 8); { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((Math.Max(srcPr * dstA, dstPr * srcA) + srcPr * invDstA + dstPr * invSrcA + 255) >> 8); dstG = (byte)((Math.Max(srcPg * dstA, dstPg * srcA) + srcPg * invDstA + dstPg * invSrcA + 255) >> 8); dstB = (byte)((Math.Max(srcPb * dstA, dstPb * srcA) + srcPb * invDstA + dstPb * invSrcA + 255) >> 8); } wrapperMap[rootLog + 3 * index] = dstR; wrapperMap[rootLog + 3 * index + 1] = dstG; wrapperMap[rootLog + 3 * index + 2] = dstB; } } }
        }

        /// <summary>
        /// Solid-colour form of the opaque three-byte blend. The colour is unpacked from packed
        /// ARGB once, and the coverage bytes come from managerPosition at nextCaption.
        /// </summary>
        internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA;

            byte srcR = (byte)((windowPosition >> 16) & 0xFF);
            byte srcG = (byte)((windowPosition >> 8) & 0xFF);
            byte srcB = (byte)((windowPosition) & 0xFF);

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Reset per pixel, since coverage scaling overwrites srcA.
                    srcA = (byte)((windowPosition >> 24) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcPr = (byte)((srcR * srcA + 255) >> 8);
                        byte srcPg = (byte)((srcG * srcA + 255) >> 8);
                        byte srcPb = (byte)((srcB * srcA + 255) >> 8);

                        // Destination pixel i is three bytes at rootLog + 3·i in R, G, B order.
                        dstR = wrapperMap[rootLog + 3 * index];
                        dstG = wrapperMap[rootLog + 3 * index + 1];
                        dstB = wrapperMap[rootLog + 3 * index + 2];
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((Math.Max(srcPr * dstA, dstPr * srcA) + srcPr * invDstA + dstPr * invSrcA + 255) >> 8); dstG = (byte)((Math.Max(srcPg * dstA, dstPg * srcA) + srcPg * invDstA + dstPg * invSrcA + 255) >> 8); dstB = (byte)((Math.Max(srcPb * dstA, dstPb * srcA) + srcPb * invDstA + dstPb * invSrcA + 255) >> 8); }

                        // Only the three colour bytes are stored. dstA is never reassigned, so it
                        // stays 255 for every pixel.
                        wrapperMap[rootLog + 3 * index] = dstR;
                        wrapperMap[rootLog + 3 * index + 1] = dstG;
                        wrapperMap[rootLog + 3 * index + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// A one-byte grey destination, treated as opaque through dstA 255, takes a two-byte source
        /// of grey then alpha. The blend is the single-channel form of the colour formula, and with
        /// an opaque destination it keeps the larger of the source's weighted grey and the
        /// destination grey.
        /// </summary>
        internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            byte dstA = 255;

            byte dstGray, dstPGray, srcA, srcGray, srcPGray;

            for (int index = 0; index < nextPath; index++)
            {
                if (nextCaption[containerToken + index] != 0)
                {
                    // Source pixel i is grey at managerPosition + 2·i, followed by its alpha.
                    srcGray = windowPosition[managerPosition + 2 * index];
                    srcA = windowPosition[managerPosition + 2 * index + 1];

                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The destination premultiply on the next lines leaves dstGray unchanged,
                        // because its alpha is 255.
                        srcPGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = wrapperMap[rootLog + index];
                        dstPGray = (byte)((dstGray * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstGray = (byte)((Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255) >> 8); }

                        // Only grey is stored; there is no destination alpha to update.
                        wrapperMap[rootLog + index] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form: the low byte of windowPosition is grey and bits 8 to 15 are alpha.
        /// Higher bits are not read.
        /// </summary>
        internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA = 255;
            byte dstGray, dstPGray, srcA;

            byte srcGray = (byte)((windowPosition) & 0xFF);

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Alpha is reread per pixel, because the coverage step overwrites it.
                    srcA = (byte)((windowPosition >> 8) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcPGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = wrapperMap[rootLog + index];
                        dstPGray = (byte)((dstGray * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstGray = (byte)((Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255) >> 8); }

                        wrapperMap[rootLog + index] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Grey-alpha destination at two bytes per pixel, fed from a source of the same layout. It
        /// runs the full path used by the RGBA forms: blend, union alpha, then divide grey back
        /// out.
        /// </summary>
        internal override void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            byte dstA, dstGray, dstPGray, srcA, srcGray, srcPGray;

            for (int index = 0; index < nextPath; index++)
            {
                if (nextCaption[containerToken + index] != 0)
                {
                    srcGray = windowPosition[managerPosition + 2 * index];
                    srcA = windowPosition[managerPosition + 2 * index + 1];

                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcPGray = (byte)((srcGray * srcA + 255) >> 8);
                        // Destination grey and alpha sit at rootLog + 2·i and the byte after it.
                        dstGray = wrapperMap[rootLog + 2 * index];
                        dstA = wrapperMap[rootLog + 2 * index + 1];
                        dstPGray = (byte)((dstGray * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstGray = (byte)((Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstGray = (byte)Math.Min(255, (dstGray * 255 + (dstA >> 1)) / dstA); }

                        // By this store, grey has been divided by the union alpha. That alpha is
                        // at least srcA, which is nonzero here, so the division is defined.
                        wrapperMap[rootLog + 2 * index] = dstGray;
                        wrapperMap[rootLog + 2 * index + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form of the grey-alpha blend, unpacking grey from the low byte and alpha from
        /// bits 8 to 15.
        /// </summary>
        internal override void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA, dstGray, dstPGray, srcA;
            byte srcGray = (byte)((windowPosition) & 0xFF);

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Reset per pixel before coverage scaling.
                    srcA = (byte)((windowPosition >> 8) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcPGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = wrapperMap[rootLog + 2 * index];
                        dstA = wrapperMap[rootLog + 2 * index + 1];
                        dstPGray = (byte)((dstGray * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstGray = (byte)((Math.Max(srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstGray = (byte)Math.Min(255, (dstGray * 255 + (dstA >> 1)) / dstA); }

                        // Grey and union alpha are written back to the same two bytes they were
                        // read from.
                        wrapperMap[rootLog + 2 * index] = dstGray;
                        wrapperMap[rootLog + 2 * index + 1] = dstA;
                    }
                }
            }
        }
    }
}
