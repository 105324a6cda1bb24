/*
 * Blends a source into a destination row by plain source-over weighting in floating point, after
 * halving the source alpha with integer division. Each pixel's source weight comes from that
 * halved alpha and a coverage byte. Over a destination that is not opaque, the result alpha is the
 * union of both alphas, and the weight is rescaled by it so color reflects the source's share. The
 * destination is overwritten in place in packed ARGB int, RGBA, RGB, gray or gray-plus-alpha byte
 * layouts, each with a per-pixel-source and a one-color overload; channel results are truncated to
 * bytes, not rounded.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Overrides the same DirectoryAttribute members as StubType plus CloneDialog, and keeps no
    /// state between calls.
    /// </summary>
    internal class SymbolService : DirectoryAttribute
    {
        public SymbolService()
        {
        }


        /// <summary>
        /// Per-pixel int ARGB form: pixel i is lineMap[nextSession + i] and rootOutput[querySet +
        /// i], with coverage propStoreSet[rootCaption + i]. There is no separate zero-coverage
        /// test: coverage 0 gives (0 + 255) &gt;&gt; 8 = 0, so the alpha check skips the pixel.
        /// </summary>
        internal override void RemovePane(int[] lineMap, int nextSession, int nextAddress, int[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            double srcWeight;
            double dstWeight;
            double outAlpha;
            int index = 0;
            while (index < nextAddress)
            {
                // Coverage is folded into the alpha before halving; alpha 255 at coverage 255
                // gives (65025 + 255) >> 8 = 255, which the next line turns into 127.
                srcAlpha = (byte)((((rootOutput[querySet + index] >> 24) & 255) * propStoreSet[rootCaption + index] + 255) >> 8);
                // Integer halving truncates: 255 becomes 127 and an alpha of 1 becomes 0, which
                // skips the pixel.
                srcAlpha = (byte)(srcAlpha / 2);
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 255)
                    {
                        lineMap[nextSession + index] = rootOutput[querySet + index];
                    }
                    else
                    {
                        // Channels are unpacked only on the blended path; the & 255 clears sign
                        // bits that >> carries in for high alphas.
                        srcRed = (byte)((rootOutput[querySet + index] >> 16) & 255);
                        srcGreen = (byte)((rootOutput[querySet + index] >> 8) & 255);
                        srcBlue = (byte)(rootOutput[querySet + index] & 255);
                        dstAlpha = (byte)((lineMap[nextSession + index] >> 24) & 255);
                        dstRed = (byte)((lineMap[nextSession + index] >> 16) & 255);
                        dstGreen = (byte)((lineMap[nextSession + index] >> 8) & 255);
                        dstBlue = (byte)(lineMap[nextSession + index] & 255);
                        // srcWeight is the source's fraction of the new color, from 0 to 1.
                        srcWeight = (double)((double)srcAlpha / 255);
                        // Over an opaque destination the alpha stays 255 and the weight is used as
                        // is. Otherwise the result alpha is Da + w - Da*w and the weight is
                        // divided by it, so a fully transparent destination gets weight 1 and
                        // takes the source color. Example: Da 128 and source alpha 100 give 0.697,
                        // stored as 177, and weight 0.392/0.697 = 0.562.
                        if (dstAlpha != 255)
                        {
                            outAlpha = (double)((double)dstAlpha / 255);
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        // Linear mix of straight channels; the byte cast truncates, so source 200
                        // at weight 127/255 over 0 gives 99.6, stored as 99.
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        lineMap[nextSession + index] = (int)((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (dstBlue << 0));
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color int form: rootOutput is one ARGB color, querySet the coverage array and
        /// propStoreSet its offset.
        /// </summary>
        internal override void RemovePane(int[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            // The color is the same for the whole row, so its channels are unpacked once before
            // the loop and only the coverage-scaled alpha is computed per pixel.
            byte colorAlpha = (byte)(rootOutput >> 24 & 255);
            byte srcRed = (byte)(rootOutput >> 16 & 255);
            byte srcGreen = (byte)(rootOutput >> 8 & 255);
            byte srcBlue = (byte)(rootOutput & 255);
            double srcWeight;
            double dstWeight;
            double outAlpha;
            int index = 0;
            while (index < nextAddress)
            {
                // Coverage scaling then halving, as in the per-pixel int form; zero coverage again
                // yields 0 and skips the pixel.
                srcAlpha = (byte)(colorAlpha * querySet[propStoreSet + index] + 255 >> 8);
                srcAlpha = (byte)(srcAlpha / 2);
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 255)
                    {
                        lineMap[nextSession + index] = rootOutput;
                    }
                    else
                    {
                        dstAlpha = (byte)(lineMap[nextSession + index] >> 24 & 255);
                        dstRed = (byte)(lineMap[nextSession + index] >> 16 & 255);
                        dstGreen = (byte)(lineMap[nextSession + index] >> 8 & 255);
                        dstBlue = (byte)(lineMap[nextSession + index] & 255);
                        srcWeight = (double)((double)srcAlpha / 255);
                        if (dstAlpha != 255)
                        {
                            outAlpha = (double)((double)dstAlpha / 255);
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        lineMap[nextSession + index] = (int)((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (dstBlue << 0));
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Byte RGBA form (four bytes per pixel, byte offsets). Unlike the int forms, coverage is
        /// not folded into the alpha byte but into the weight below, and zero-coverage pixels are
        /// skipped up front.
        /// </summary>
        internal override void RemovePane(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            double srcWeight;
            double dstWeight;
            double outAlpha;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    // Halved source alpha from byte 3 of the source pixel.
                    srcAlpha = rootOutput[querySet + index * 4 + 3];
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcRed = rootOutput[querySet + index * 4];
                        srcGreen = rootOutput[querySet + index * 4 + 1];
                        srcBlue = rootOutput[querySet + index * 4 + 2];
                        dstRed = lineMap[nextSession + index * 4];
                        dstGreen = lineMap[nextSession + index * 4 + 1];
                        dstBlue = lineMap[nextSession + index * 4 + 2];
                        dstAlpha = lineMap[nextSession + index * 4 + 3];
                        // Weight is coverage times halved alpha over 255*255, with the product
                        // taken in int first. Example: alpha 200 at coverage 255 halves to 100,
                        // giving 25500/65025 = 0.392.
                        srcWeight = (double)(propStoreSet[rootCaption + index] * srcAlpha / 255d / 255d);
                        if (dstAlpha != 255)
                        {
                            outAlpha = (double)((double)dstAlpha / 255);
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        // Written back in R, G, B, A order; alpha changes only when the
                        // destination was not opaque.
                        lineMap[nextSession + index * 4] = dstRed;
                        lineMap[nextSession + index * 4 + 1] = dstGreen;
                        lineMap[nextSession + index * 4 + 2] = dstBlue;
                        lineMap[nextSession + index * 4 + 3] = dstAlpha;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color byte RGBA form: the color's red, green and blue are unpacked once, while
        /// alpha is re-read, halved and scaled by coverage for each pixel.
        /// </summary>
        internal override void RemovePane(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed = (byte)(rootOutput >> 16 & 255);
            byte srcGreen = (byte)(rootOutput >> 8 & 255);
            byte srcBlue = (byte)(rootOutput & 255);
            double srcWeight;
            double dstWeight;
            double outAlpha;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    // Here alpha is halved first and then scaled by coverage, the reverse of the
                    // int forms. Example: alpha 255 becomes 127, and at coverage 128 becomes
                    // (16256 + 255) >> 8 = 64.
                    srcAlpha = (byte)(rootOutput >> 24 & 255);
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcAlpha = (byte)(srcAlpha * querySet[propStoreSet + index] + 255 >> 8);
                        if (srcAlpha == 255)
                        {
                            lineMap[nextSession + index * 4] = srcRed;
                            lineMap[nextSession + index * 4 + 1] = srcGreen;
                            lineMap[nextSession + index * 4 + 2] = srcBlue;
                            lineMap[nextSession + index * 4 + 3] = srcAlpha;
                        }
                        else
                        {
                            dstRed = lineMap[nextSession + index * 4];
                            dstGreen = lineMap[nextSession + index * 4 + 1];
                            dstBlue = lineMap[nextSession + index * 4 + 2];
                            dstAlpha = lineMap[nextSession + index * 4 + 3];
                            // Coverage is already inside srcAlpha, so the weight is just
                            // srcAlpha/255.
                            srcWeight = (double)((double)srcAlpha / 255);
                            if (dstAlpha != 255)
                            {
                                outAlpha = (double)((double)dstAlpha / 255);
                                outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                                dstAlpha = (byte)(outAlpha * 255);
                                srcWeight = srcWeight / outAlpha;
                            }
                            dstWeight = 1 - srcWeight;
                            dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                            dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                            dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                            lineMap[nextSession + index * 4] = dstRed;
                            lineMap[nextSession + index * 4 + 1] = dstGreen;
                            lineMap[nextSession + index * 4 + 2] = dstBlue;
                            lineMap[nextSession + index * 4 + 3] = dstAlpha;
                        }
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Gray destination of one byte per pixel with no alpha and a source of two bytes per pixel
        /// (gray then alpha): a plain mix by coverage and halved alpha, with no alpha to update.
        /// </summary>
        internal override void CloneOptions(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            double srcWeight;
            double dstWeight;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    srcAlpha = rootOutput[querySet + index * 2 + 1];
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcGray = rootOutput[querySet + index * 2];
                        dstGray = lineMap[nextSession + index];
                        // Same weight as the byte RGBA form; source alpha 255 at coverage 255
                        // halves to 127, a weight of 32385/65025 = 0.498.
                        srcWeight = (double)(propStoreSet[rootCaption + index] * srcAlpha / 255d / 255d);
                        dstWeight = 1 - srcWeight;
                        // Truncating mix: source 200 at weight 0.498 over 100 gives about 149.8,
                        // stored as 149.
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        lineMap[nextSession + index] = dstGray;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color gray form: rootOutput packs alpha in bits 8-15 and gray in bits 0-7; both
        /// stay fixed for the row, so the halved alpha and the gray are computed once before the
        /// loop.
        /// </summary>
        internal override void CloneOptions(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstGray;
            byte srcAlpha = (byte)((rootOutput >> 8 & 255) / 2);
            byte srcGray = (byte)(rootOutput & 255);
            double srcWeight;
            double dstWeight;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    // srcAlpha is fixed, so when it is 0 this test skips every pixel of the row.
                    if (srcAlpha != 0)
                    {
                        dstGray = lineMap[nextSession + index];
                        srcWeight = (double)(querySet[propStoreSet + index] * srcAlpha / 255d / 255d);
                        dstWeight = 1 - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        lineMap[nextSession + index] = dstGray;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination of two bytes per pixel (gray then alpha) with a source of
        /// the same layout; unlike CloneOptions it updates the destination alpha as the RGBA forms
        /// do.
        /// </summary>
        internal override void CloneDialog(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte dstGray;
            byte dstAlpha;
            byte srcAlpha;
            byte srcGray;
            double srcWeight;
            double dstWeight;
            double outAlpha;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    srcAlpha = rootOutput[querySet + index * 2 + 1];
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcGray = rootOutput[querySet + index * 2];
                        // Destination steps two bytes per pixel here, not one as in CloneOptions.
                        dstGray = lineMap[nextSession + index * 2];
                        dstAlpha = lineMap[nextSession + index * 2 + 1];
                        srcWeight = (double)(propStoreSet[rootCaption + index] * srcAlpha / 255d / 255d);
                        // Same union and rescaling as the color forms; an opaque destination keeps
                        // alpha 255 and the unscaled weight.
                        if (dstAlpha != 255)
                        {
                            outAlpha = (double)((double)dstAlpha / 255);
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        lineMap[nextSession + index * 2] = dstGray;
                        lineMap[nextSession + index * 2 + 1] = dstAlpha;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color gray-plus-alpha form: halved alpha from bits 8-15 and gray from bits 0-7,
        /// both computed once; querySet is the coverage array and propStoreSet its offset.
        /// </summary>
        internal override void CloneDialog(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstGray;
            byte dstAlpha;
            byte srcAlpha = (byte)((rootOutput >> 8 & 255) / 2);
            byte srcGray = (byte)(rootOutput & 255);
            double srcWeight;
            double dstWeight;
            double outAlpha;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        dstGray = lineMap[nextSession + index * 2];
                        dstAlpha = lineMap[nextSession + index * 2 + 1];
                        srcWeight = (double)(querySet[propStoreSet + index] * srcAlpha / 255d / 255d);
                        if (dstAlpha != 255)
                        {
                            outAlpha = (double)((double)dstAlpha / 255);
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        lineMap[nextSession + index * 2] = dstGray;
                        lineMap[nextSession + index * 2 + 1] = dstAlpha;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Opaque RGB destination of three bytes per pixel and an RGBA source of four: a plain
        /// weighted mix with no alpha written, since the destination has no alpha byte.
        /// </summary>
        internal override void SplitCommand(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            double srcWeight;
            double dstWeight;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    // Halved alpha from the source's fourth byte; pixels with source alpha 0 or 1
                    // end here.
                    srcAlpha = rootOutput[querySet + index * 4 + 3];
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcRed = rootOutput[querySet + index * 4];
                        srcGreen = rootOutput[querySet + index * 4 + 1];
                        srcBlue = rootOutput[querySet + index * 4 + 2];
                        dstRed = lineMap[nextSession + index * 3];
                        dstGreen = lineMap[nextSession + index * 3 + 1];
                        dstBlue = lineMap[nextSession + index * 3 + 2];
                        // Coverage and halved alpha combine into one weight, so coverage 128 with
                        // source alpha 255 gives 128*127/65025, about 0.25.
                        srcWeight = (double)(propStoreSet[rootCaption + index] * srcAlpha / 255d / 255d);
                        dstWeight = 1 - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        lineMap[nextSession + index * 3] = dstRed;
                        lineMap[nextSession + index * 3 + 1] = dstGreen;
                        lineMap[nextSession + index * 3 + 2] = dstBlue;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color RGB form: the packed ARGB color is unpacked and its alpha halved once
        /// before the loop; querySet is the coverage array and propStoreSet its offset.
        /// </summary>
        internal override void SplitCommand(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha = (byte)((rootOutput >> 24 & 255) / 2);
            byte srcRed = (byte)(rootOutput >> 16 & 255);
            byte srcGreen = (byte)(rootOutput >> 8 & 255);
            byte srcBlue = (byte)(rootOutput & 255);
            double srcWeight;
            double dstWeight;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        dstRed = lineMap[nextSession + index * 3];
                        dstGreen = lineMap[nextSession + index * 3 + 1];
                        dstBlue = lineMap[nextSession + index * 3 + 2];
                        // Only coverage varies per pixel, so this weight is the sole per-pixel
                        // value computed before the mix.
                        srcWeight = (double)(querySet[propStoreSet + index] * srcAlpha / 255d / 255d);
                        dstWeight = 1 - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        lineMap[nextSession + index * 3] = dstRed;
                        lineMap[nextSession + index * 3 + 1] = dstGreen;
                        lineMap[nextSession + index * 3 + 2] = dstBlue;
                    }
                }
                index = index + 1;
            }
        }
    }
}
