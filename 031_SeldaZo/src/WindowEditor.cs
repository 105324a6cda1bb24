/*
 * Draws a source onto a destination pixel span with ordinary alpha blending at half strength:
 * every method halves the source alpha with an integer divide before using it. Each method walks
 * handlerToken pixels, combines source alpha with a per-pixel coverage byte from a mask array, and
 * skips pixels where the result is zero. Where the destination carries alpha and is not opaque,
 * the new alpha is the union of both, and the source's weight is rescaled to its share of that
 * union. Colours are then mixed linearly in floating point and truncated to bytes. Layouts are
 * packed Int32 ARGB, four-byte R,G,B,A, three-byte R,G,B, one-byte gray and two-byte gray plus
 * alpha, each with a source-array form and a single-colour form.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Holds no fields; every override depends only on its arguments.
    /// </summary>
    class WindowEditor : DomainTable
    {
        public WindowEditor()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB form. activeCancel from optionsHandle is the destination,
        /// dataCount from managerDisposed the source, and currentGenerator from rootKeywords the
        /// coverage mask, each indexed by loc for loc below handlerToken. Coverage is not tested on
        /// its own: a zero mask byte makes the scaled alpha zero and the pixel is skipped.
        /// </summary>
        internal override void EditStore(Int32[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Int32 loc;
            byte clr_alpha, clr_red, clr_green, clr_blue, result_alpha, src_red, src_green, src_blue;
            double src_norm, dst_norm, retain_c;

            for (loc = 0; loc < handlerToken; loc++)
            {
                // Addition binds before the shift, so this is (alpha*coverage + 255) >> 8, alpha
                // scaled by coverage/255, before halving. Example: alpha 255 at coverage 255 gives
                // 255, halved to 127; alpha 200 at coverage 128 gives 100, halved to 50.
                result_alpha = (Byte)((dataCount[managerDisposed + loc] >> 24 & 0xFF) * currentGenerator[rootKeywords + loc] + 0xFF >> 8);
                result_alpha /= 2;
                if (result_alpha == 0)
                    continue;

                if (result_alpha == 255)
                {
                    activeCancel[optionsHandle + loc] = dataCount[managerDisposed + loc];
                }
                else
                {
                    // Both pixels are unpacked shift-then-mask, and the mask drops the sign bits
                    // an arithmetic shift copies down from a set top bit.
                    src_red = (Byte)(dataCount[managerDisposed + loc] >> 16 & 0xFF);
                    src_green = (Byte)(dataCount[managerDisposed + loc] >> 8 & 0xFF);
                    src_blue = (Byte)(dataCount[managerDisposed + loc] & 0xFF);
                    clr_alpha = (Byte)(activeCancel[optionsHandle + loc] >> 24 & 0xFF);
                    clr_red = (Byte)(activeCancel[optionsHandle + loc] >> 16 & 0xFF);
                    clr_green = (Byte)(activeCancel[optionsHandle + loc] >> 8 & 0xFF);
                    clr_blue = (Byte)(activeCancel[optionsHandle + loc] & 0xFF);

                    // Source weight on a 0 to 1 scale; an opaque destination keeps alpha 255 and
                    // uses this weight as is.
                    src_norm = result_alpha / 255d;
                    if (clr_alpha != 0xFF)
                    {
                        // New alpha is the union a + b - a*b, truncated to a byte, and the source
                        // weight becomes its share of that union. Example: 127 over 128 gives
                        // 0.75, byte 191, weight about 0.664. A fully transparent destination
                        // gives weight 1, so the source colour replaces it outright.
                        dst_norm = clr_alpha / 255d;
                        dst_norm = dst_norm + src_norm - dst_norm * src_norm;
                        clr_alpha = (Byte)(dst_norm * 255);
                        src_norm = src_norm / dst_norm;
                    }

                    // retain_c is the destination's weight. The byte casts truncate rather than
                    // round: channels 100 and 200 at weight 0.664 give 33.6 + 132.8 = 166.4,
                    // stored as 166.
                    retain_c = 1 - src_norm;
                    clr_blue = (Byte)(clr_blue * retain_c + src_blue * src_norm);
                    clr_green = (Byte)(clr_green * retain_c + src_green * src_norm);
                    clr_red = (Byte)(clr_red * retain_c + src_red * src_norm);

                    // Repacked in the A,R,G,B bit order it was read in.
                    activeCancel[optionsHandle + loc] = (Int32)((clr_alpha << 24) + (clr_red << 16) + (clr_green << 8) + clr_blue);
                }
            }
        }

        /// <summary>
        /// Single-colour packed ARGB form: dataCount is one ARGB colour for every pixel, and
        /// managerDisposed from currentGenerator is the coverage mask.
        /// </summary>
        internal override void EditStore(Int32[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Int32 loc;
            byte clr_alpha, clr_red, clr_green, clr_blue, result_alpha;
            double src_norm, dst_norm, retain_c;

            // Colour channels are extracted once; only the alpha depends on each pixel's coverage.
            Byte cand_red = (Byte)(dataCount >> 16 & 0xFF);
            Byte cand_green = (Byte)(dataCount >> 8 & 0xFF);
            Byte cand_blue = (Byte)(dataCount & 0xFF);

            for (loc = 0; loc < handlerToken; loc++)
            {
                // Colour alpha times coverage, approximately divided by 255 through the +255 and
                // shift by 8, then halved as in the per-pixel form.
                result_alpha = (Byte)(((dataCount >> 24 & 0xFF) * managerDisposed[currentGenerator + loc]) + 0xFF >> 8);
                result_alpha /= 2;
                if (result_alpha == 0)
                    continue;

                if (result_alpha == 255)
                {
                    activeCancel[optionsHandle + loc] = dataCount;
                    continue;
                }

                // The destination is unpacked shift-then-mask so a set top bit does not leak into
                // the channels.
                clr_alpha = (Byte)(activeCancel[optionsHandle + loc] >> 24 & 0xFF);
                clr_red = (Byte)(activeCancel[optionsHandle + loc] >> 16 & 0xFF);
                clr_green = (Byte)(activeCancel[optionsHandle + loc] >> 8 & 0xFF);
                clr_blue = (Byte)(activeCancel[optionsHandle + loc] & 0xFF);

                src_norm = result_alpha / 255d;
                // Union alpha and source share as in the per-pixel form; a transparent destination
                // ends up taking the colour unchanged.
                if (clr_alpha != 0xFF)
                {
                    dst_norm = clr_alpha / 255d;
                    dst_norm = dst_norm + src_norm - dst_norm * src_norm;
                    clr_alpha = (Byte)(dst_norm * 255);
                    src_norm = src_norm / dst_norm;
                }

                // Destination weight is 1 - s; the byte casts truncate the mixed channels.
                retain_c = 1 - src_norm;
                clr_blue = (Byte)(clr_blue * retain_c + cand_blue * src_norm);
                clr_green = (Byte)(clr_green * retain_c + cand_green * src_norm);
                clr_red = (Byte)(clr_red * retain_c + cand_red * src_norm);

                activeCancel[optionsHandle + loc] = (Int32)((clr_alpha << 24) + (clr_red << 16) + (clr_green << 8) + clr_blue);
            }
        }

        /// <summary>
        /// Per-pixel form for four-byte R,G,B,A pixels: source and destination advance four bytes
        /// per pixel, the mask one. Unlike the packed form, coverage is tested first and applied in
        /// the floating-point weight rather than folded into the alpha byte.
        /// </summary>
        internal override void EditStore(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Int32 loc;
            byte clr_alpha, clr_red, clr_green, clr_blue, result_alpha, src_red, src_green, src_blue;
            double src_norm, dst_norm, retain_c;

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (currentGenerator[rootKeywords + loc] == 0)
                    continue;

                // Source alpha comes from the fourth byte and is halved; a source alpha of 0 or 1
                // halves to zero and is skipped.
                result_alpha = dataCount[managerDisposed + 4 * loc + 3];
                result_alpha /= 2;
                if (result_alpha == 0)
                    continue;

                src_red = dataCount[managerDisposed + 4 * loc];
                src_green = dataCount[managerDisposed + 4 * loc + 1];
                src_blue = dataCount[managerDisposed + 4 * loc + 2];
                clr_red = activeCancel[optionsHandle + 4 * loc];
                clr_green = activeCancel[optionsHandle + 4 * loc + 1];
                clr_blue = activeCancel[optionsHandle + 4 * loc + 2];
                clr_alpha = activeCancel[optionsHandle + 4 * loc + 3];

                // Multiplying in int before dividing by 255 twice gives coverage times alpha on a
                // 0 to 1 scale. Example: coverage 255 and halved alpha 100 give 25500/65025, about
                // 0.392.
                src_norm = currentGenerator[rootKeywords + loc] * result_alpha / 255d / 255d;

                // The union alpha and rescaled source share apply only when the destination is not
                // already opaque.
                if (clr_alpha != 0xFF)
                {
                    dst_norm = clr_alpha / 255d;
                    dst_norm = dst_norm + src_norm - dst_norm * src_norm;
                    clr_alpha = (Byte)(dst_norm * 255);
                    src_norm = src_norm / dst_norm;
                }

                retain_c = 1 - src_norm;
                clr_blue = (Byte)(clr_blue * retain_c + src_blue * src_norm);
                clr_green = (Byte)(clr_green * retain_c + src_green * src_norm);
                clr_red = (Byte)(clr_red * retain_c + src_red * src_norm);

                // Written back in R,G,B,A order.
                activeCancel[optionsHandle + 4 * loc] = clr_red;
                activeCancel[optionsHandle + 4 * loc + 1] = clr_green;
                activeCancel[optionsHandle + 4 * loc + 2] = clr_blue;
                activeCancel[optionsHandle + 4 * loc + 3] = clr_alpha;
            }
        }

        /// <summary>
        /// Single-colour form for four-byte R,G,B,A pixels. The colour's alpha is halved before
        /// coverage is applied, the reverse of the order in the packed single-colour form.
        /// </summary>
        internal override void EditStore(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Int32 loc;
            byte clr_red, clr_green, clr_blue, clr_alpha, result_alpha;
            double src_norm, dst_norm, retain_c;

            Byte cand_red = (Byte)(dataCount >> 16 & 0xFF);
            Byte cand_green = (Byte)(dataCount >> 8 & 0xFF);
            Byte cand_blue = (Byte)(dataCount & 0xFF);

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (managerDisposed[currentGenerator + loc] == 0)
                    continue;

                // A colour alpha of 0 or 1 halves to zero, which skips every pixel.
                result_alpha = (Byte)(dataCount >> 24 & 0xFF);
                result_alpha /= 2;
                if (result_alpha == 0)
                    continue;

                // The halved alpha is scaled by coverage: 127 at coverage 128 gives (16256 + 255)
                // >> 8 = 64.
                result_alpha = (Byte)((result_alpha * managerDisposed[currentGenerator + loc]) + 0xFF >> 8);

                if (result_alpha == 0xFF)
                {
                    activeCancel[optionsHandle + 4 * loc] = cand_red;
                    activeCancel[optionsHandle + 4 * loc + 1] = cand_green;
                    activeCancel[optionsHandle + 4 * loc + 2] = cand_blue;
                    activeCancel[optionsHandle + 4 * loc + 3] = result_alpha;
                    continue;
                }

                clr_red = activeCancel[optionsHandle + 4 * loc];
                clr_green = activeCancel[optionsHandle + 4 * loc + 1];
                clr_blue = activeCancel[optionsHandle + 4 * loc + 2];
                clr_alpha = activeCancel[optionsHandle + 4 * loc + 3];

                // The weight comes from the coverage-scaled alpha, followed by the union and
                // rescale used in the other alpha-carrying forms.
                src_norm = result_alpha / 255d;

                if (clr_alpha != 0xFF)
                {
                    dst_norm = clr_alpha / 255d;
                    dst_norm = dst_norm + src_norm - dst_norm * src_norm;
                    clr_alpha = (Byte)(dst_norm * 255);
                    src_norm = src_norm / dst_norm;
                }

                retain_c = 1 - src_norm;
                clr_blue = (Byte)(clr_blue * retain_c + cand_blue * src_norm);
                clr_green = (Byte)(clr_green * retain_c + cand_green * src_norm);
                clr_red = (Byte)(clr_red * retain_c + cand_red * src_norm);

                activeCancel[optionsHandle + 4 * loc] = clr_red;
                activeCancel[optionsHandle + 4 * loc + 1] = clr_green;
                activeCancel[optionsHandle + 4 * loc + 2] = clr_blue;
                activeCancel[optionsHandle + 4 * loc + 3] = clr_alpha;
            }
        }

        /// <summary>
        /// One-byte gray destination with no alpha, blended from a two-byte source holding gray
        /// then alpha. The source advances two bytes per pixel, the destination and mask one.
        /// </summary>
        internal override void RebuildConfig(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Int32 loc;
            byte result_gray, result_naut, clr_naut;
            double src_norm, retain_c;

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (currentGenerator[rootKeywords + loc] == 0)
                    continue;

                // result_naut holds the source's halved alpha, and clr_naut, read next, holds its
                // gray level.
                result_naut = dataCount[managerDisposed + 2 * loc + 1];
                result_naut /= 2;
                if (result_naut == 0)
                    continue;

                clr_naut = dataCount[managerDisposed + 2 * loc];
                result_gray = activeCancel[optionsHandle + loc];
                // Coverage times halved alpha on a 0 to 1 scale; with no destination alpha there
                // is no union, only the linear mix. Example: gray 200 at weight 0.5 over 100 gives
                // 150.
                src_norm = currentGenerator[rootKeywords + loc] * result_naut / 255d / 255d;
                retain_c = 1 - src_norm;

                result_gray = (Byte)(result_gray * retain_c + clr_naut * src_norm);

                activeCancel[optionsHandle + loc] = result_gray;
            }
        }

        /// <summary>
        /// Single-gray form of the one-byte blend: the gray level is the low byte of dataCount and
        /// its alpha bits 8 to 15.
        /// </summary>
        internal override void RebuildConfig(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Int32 loc;
            byte result_naut, clr_naut;
            double src_norm, retain_c;

            Byte cand_naut = (Byte)(dataCount & 0xFF);

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (managerDisposed[currentGenerator + loc] == 0)
                    continue;

                // Here clr_naut is the colour's alpha, halved; the gray level is cand_naut.
                clr_naut = (Byte)(dataCount >> 8 & 0xFF);
                clr_naut /= 2;
                if (clr_naut == 0)
                    continue;

                result_naut = activeCancel[optionsHandle + loc];
                // Coverage times halved alpha, scaled to 0 to 1 by the two divides.
                src_norm = managerDisposed[currentGenerator + loc] * clr_naut / 255d / 255d;
                retain_c = 1 - src_norm;

                result_naut = (Byte)(result_naut * retain_c + cand_naut * src_norm);

                activeCancel[optionsHandle + loc] = result_naut;
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha destination blended from a two-byte gray-plus-alpha source;
        /// both advance two bytes per pixel, the mask one. Destination alpha is combined by union
        /// when not opaque, as in the colour forms.
        /// </summary>
        internal override void DeployPartition(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Int32 loc;
            byte result_gray, clr_naut, result_naut, result_alpha;
            double src_norm, dst_norm, retain_c;

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (currentGenerator[rootKeywords + loc] == 0)
                    continue;

                result_naut = dataCount[managerDisposed + 2 * loc + 1];
                result_naut /= 2;
                if (result_naut == 0)
                    continue;

                clr_naut = dataCount[managerDisposed + 2 * loc];
                // Destination gray is at 2*loc and alpha at 2*loc+1; result_alpha holds the
                // destination's alpha.
                result_gray = activeCancel[optionsHandle + 2 * loc];
                result_alpha = activeCancel[optionsHandle + 2 * loc + 1];

                src_norm = currentGenerator[rootKeywords + loc] * result_naut / 255d / 255d;
                // Union alpha and the source's share of it, so a transparent destination takes the
                // source gray outright.
                if (result_alpha != 0xFF)
                {
                    dst_norm = result_alpha / 255d;
                    dst_norm = dst_norm + src_norm - dst_norm * src_norm;
                    result_alpha = (Byte)(dst_norm * 255);
                    src_norm = src_norm / dst_norm;
                }

                retain_c = 1 - src_norm;
                result_gray = (Byte)(result_gray * retain_c + clr_naut * src_norm);

                // Gray and alpha are written back in the order read.
                activeCancel[optionsHandle + 2 * loc] = result_gray;
                activeCancel[optionsHandle + 2 * loc + 1] = result_alpha;
            }
        }

        /// <summary>
        /// Single-gray form of the gray-plus-alpha blend, with gray in the low byte of dataCount
        /// and alpha in bits 8 to 15.
        /// </summary>
        internal override void DeployPartition(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Int32 loc;
            byte result_gray, result_naut, clr_naut;
            double src_norm, dst_norm, retain_c;

            Byte cand_naut = (Byte)(dataCount & 0xFF);

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (managerDisposed[currentGenerator + loc] == 0)
                    continue;

                clr_naut = (Byte)(dataCount >> 8 & 0xFF);
                clr_naut /= 2;
                if (clr_naut == 0)
                    continue;

                result_gray = activeCancel[optionsHandle + 2 * loc];
                // Here result_naut is the destination alpha, updated by union below when not
                // opaque.
                result_naut = activeCancel[optionsHandle + 2 * loc + 1];

                src_norm = managerDisposed[currentGenerator + loc] * clr_naut / 255d / 255d;
                if (result_naut != 0xFF)
                {
                    dst_norm = result_naut / 255d;
                    dst_norm = dst_norm + src_norm - dst_norm * src_norm;
                    result_naut = (Byte)(dst_norm * 255);
                    src_norm = src_norm / dst_norm;
                }

                retain_c = 1 - src_norm;
                result_gray = (Byte)(result_gray * retain_c + cand_naut * src_norm);

                activeCancel[optionsHandle + 2 * loc] = result_gray;
                activeCancel[optionsHandle + 2 * loc + 1] = result_naut;
            }
        }

        /// <summary>
        /// Three-byte R,G,B destination with no alpha, blended from a four-byte R,G,B,A source. The
        /// destination advances three bytes per pixel, the source four and the mask one. Without
        /// destination alpha there is no union, only a linear mix.
        /// </summary>
        internal override void DeleteBookmark(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Int32 loc;
            byte clr_blue, clr_green, clr_red, result_alpha, src_red, src_green, src_blue;
            double src_norm, retain_c;

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (currentGenerator[rootKeywords + loc] == 0)
                    continue;

                result_alpha = dataCount[managerDisposed + 4 * loc + 3];
                result_alpha /= 2;
                if (result_alpha == 0)
                    continue;

                src_red = dataCount[managerDisposed + 4 * loc];
                src_green = dataCount[managerDisposed + 4 * loc + 1];
                src_blue = dataCount[managerDisposed + 4 * loc + 2];

                // The destination pixel starts at 3*loc, not at 4*loc as in the source.
                clr_red = activeCancel[optionsHandle + 3 * loc];
                clr_green = activeCancel[optionsHandle + 3 * loc + 1];
                clr_blue = activeCancel[optionsHandle + 3 * loc + 2];

                // Coverage times halved alpha on a 0 to 1 scale; for example coverage 128 and
                // halved alpha 127 give 16256/65025, about 0.25.
                src_norm = currentGenerator[rootKeywords + loc] * result_alpha / 255d / 255d;
                retain_c = 1 - src_norm;

                clr_blue = (Byte)(clr_blue * retain_c + src_blue * src_norm);
                clr_green = (Byte)(clr_green * retain_c + src_green * src_norm);
                clr_red = (Byte)(clr_red * retain_c + src_red * src_norm);

                activeCancel[optionsHandle + 3 * loc] = clr_red;
                activeCancel[optionsHandle + 3 * loc + 1] = clr_green;
                activeCancel[optionsHandle + 3 * loc + 2] = clr_blue;
            }
        }

        /// <summary>
        /// Single-colour form for three-byte pixels: the colour's alpha in bits 24 to 31 is halved,
        /// then combined with each pixel's coverage.
        /// </summary>
        internal override void DeleteBookmark(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Int32 loc;
            byte clr_red, clr_green, clr_blue, result_alpha;
            double src_norm, retain_c;

            Byte cand_red = (Byte)(dataCount >> 16 & 0xFF);
            Byte cand_green = (Byte)(dataCount >> 8 & 0xFF);
            Byte cand_blue = (Byte)(dataCount & 0xFF);

            for (loc = 0; loc < handlerToken; loc++)
            {
                if (managerDisposed[currentGenerator + loc] == 0)
                    continue;

                result_alpha = (Byte)(dataCount >> 24 & 0xFF);
                result_alpha /= 2;
                if (result_alpha == 0)
                    continue;

                clr_red = activeCancel[optionsHandle + 3 * loc];
                clr_green = activeCancel[optionsHandle + 3 * loc + 1];
                clr_blue = activeCancel[optionsHandle + 3 * loc + 2];

                // The weight is computed per pixel from coverage; the colour channels were fixed
                // before the loop.
                src_norm = managerDisposed[currentGenerator + loc] * result_alpha / 255d / 255d;
                retain_c = 1 - src_norm;

                clr_blue = (Byte)(clr_blue * retain_c + cand_blue * src_norm);
                clr_green = (Byte)(clr_green * retain_c + cand_green * src_norm);
                clr_red = (Byte)(clr_red * retain_c + cand_red * src_norm);

                // Only the colour bytes are written; this layout keeps no alpha.
                activeCancel[optionsHandle + 3 * loc] = clr_red;
                activeCancel[optionsHandle + 3 * loc + 1] = clr_green;
                activeCancel[optionsHandle + 3 * loc + 2] = clr_blue;
            }
        }
    }
}
