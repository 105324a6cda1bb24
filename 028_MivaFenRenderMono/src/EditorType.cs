/*
 * Blends a source color onto destination pixels with a soft-light formula, weighting each pixel by
 * an 8-bit coverage mask. The overloads differ only in data layout. Source colors come either from
 * a per-pixel array or from one packed color. The destination is packed ARGB ints, four bytes per
 * pixel in R,G,B,A order, or three bytes of RGB with no alpha. Each overload skips pixels with no
 * coverage, converts channels to doubles in 0..1, picks one of three formulas per channel and
 * writes rounded bytes back in place, so the destination array is both input and output.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields, so every result depends only on the arguments and on what the destination
    /// array already holds.
    /// </summary>
    internal class EditorType : IconAttribute
    {
        /// <summary>
        /// Blends per-pixel packed ARGB source colors into packed ARGB destination pixels. The
        /// destination starts at urlEnabled, the source at childSyncObject and the mask bytes at
        /// propStoreSet, and categoryHeader pixels are processed. A count of zero or less leaves
        /// the destination untouched. Each array must hold enough entries past its offset for every
        /// pixel reached, or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void PublishDisk( int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject,
                                            byte[] pathMap, int propStoreSet)
        {

            for (int i = 0; i < categoryHeader; i++)
            {

                // A zero mask byte means no coverage: the pixel is left as it is and the source
                // entry is not even read.
                if (pathMap[propStoreSet + i] != 0)
                {
                    byte alpha0;

                    byte r0, g0, b0;

                    // Source channels are unpacked from ARGB, with alpha in bits 24-31, red in
                    // 16-23, green in 8-15 and blue in 0-7. The & 0xFF also removes the sign
                    // extension that the arithmetic shift produces when alpha is 128 or more.
                    byte alpha = (byte)((propStoreHeader[childSyncObject + i] >> 24) & 0xFF);
                    byte r = (byte)((propStoreHeader[childSyncObject + i] >> 16) & 0xFF);
                    byte g = (byte)((propStoreHeader[childSyncObject + i] >> 8) & 0xFF);
                    byte b = (byte)((propStoreHeader[childSyncObject + i]) & 0xFF);

                    // Each source channel is multiplied by the mask byte and divided by 255*255,
                    // which gives a 0..1 value already scaled by coverage; r 200 with mask 128
                    // gives 25600 / 65025 ≈ 0.394. check is the same product for alpha and serves
                    // as the effective source alpha in the formulas below.
                    double Rs2 = (r * pathMap[propStoreSet + i]) / (255d * 255d);
                    double Gs2 = (g * pathMap[propStoreSet + i]) / (255d * 255d);
                    double Bs2 = (b * pathMap[propStoreSet + i]) / (255d * 255d);
                    double check = (alpha * pathMap[propStoreSet + i]) / (255d * 255d);

                    // A source alpha of 0 makes check 0, so a fully transparent source leaves the
                    // pixel unchanged whatever its color bytes are.
                    if (check > 0)
                    {

                        // The destination is unpacked with the same ARGB bit layout as the source.
                        alpha0 = (byte)((parentUserData[urlEnabled + i] >> 24) & 0xFF);

                        r0 = (byte)((parentUserData[urlEnabled + i] >> 16) & 0xFF);
                        g0 = (byte)((parentUserData[urlEnabled + i] >> 8) & 0xFF);
                        b0 = (byte)(parentUserData[urlEnabled + i] & 0xFF);

                        // Destination channels are divided by 255 into 0..1. Inside the formulas
                        // they are divided again by alpha_pi_1 to get the channel-to-alpha ratio
                        // that selects and shapes each branch.
                        double Rs1 = (double)r0 / 255;
                        double Gs1 = (double)g0 / 255;
                        double Bs1 = (double)b0 / 255;
                        // A destination alpha of 0 is replaced by 1 before dividing, so alpha_pi_1
                        // becomes 1/255 instead of 0 and the Rs1 / alpha_pi_1 ratios never divide
                        // by zero.
                        double alpha_pi_1 = (double)(alpha0 == 0 ? 1 : alpha0) / 255;

                        // The byte alpha is rescaled by the mask only for the final alpha union,
                        // because the color formulas already use check. (alpha * mask + 255) >> 8
                        // approximates alpha * mask / 255: alpha 255 with mask 128 gives 32895 >>
                        // 8 = 128, and a full mask keeps alpha as it is.
                        if (pathMap[propStoreSet + i] < 255)
                        {
                            alpha = (byte)((alpha * pathMap[propStoreSet + i] + 255) >> 8);
                        }

                        // The first branch applies when the scaled source channel is below half of
                        // check, and it pulls the destination darker. Example: an opaque black
                        // source (Rs2 0, check 1) over red 128 with alpha 255 turns Rs1 0.502 into
                        // 0.502 * (1 - 0.498) ≈ 0.252, which rounds to 64.
                        if ((2d * Rs2) < check)
                        {
                            Rs1 = Rs1 * (check + ((1d - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else if ((8d * Rs1) <= alpha_pi_1)
                        {
                            // The second branch covers a lighter source over a dark destination
                            // whose ratio Rs1 / alpha_pi_1 is at most 1/8; it scales the
                            // lightening by the extra factor (3 - 8 * ratio). Example: opaque
                            // white over 16 with alpha 255 gives ratio 0.0627 and factor 2.498, so
                            // the result is 0.0627 * (1 + 0.937 * 2.498) ≈ 0.210, which becomes
                            // 53.
                            Rs1 = Rs1 * (check + ((1 - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check) * (3 - (8 * Rs1) / alpha_pi_1))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else
                        {
                            // The remaining case uses the square root of the ratio, which lifts
                            // mid and light destinations. Example: opaque white over 64 with alpha
                            // 255 gives 0.251 + (0.501 - 0.251) * 1 ≈ 0.501, which becomes 128. In
                            // every branch, the last two terms add the source where the
                            // destination is transparent and keep the destination where the source
                            // is not opaque.
                            Rs1 = Rs1 * check + (Math.Sqrt(Rs1 / alpha_pi_1) * alpha_pi_1 - Rs1) * ((2 * Rs2) - check) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }

                        // Green and blue repeat the same three-way choice independently, so one
                        // pixel can take a different branch for each channel.
                        if ((2d * Gs2) < check)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else if ((8d * Gs1) <= alpha_pi_1)
                        {
                            Gs1 = Gs1 * (check + ((1d - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check) * (3 - (8 * Gs1) / alpha_pi_1))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else
                        {
                            Gs1 = Gs1 * check + (Math.Sqrt(Gs1 / alpha_pi_1) * alpha_pi_1 - Gs1) * ((2 * Gs2) - check) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }

                        if ((2d * Bs2) < check)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else if ((8d * Bs1) <= alpha_pi_1)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check) * (3 - (8 * Bs1) / alpha_pi_1))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else
                        {
                            Bs1 = Bs1 * check + (Math.Sqrt(Bs1 / alpha_pi_1) * alpha_pi_1 - Bs1) * ((2 * Bs2) - check) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }

                        // Adding 0.5 before the byte cast rounds to the nearest value, because the
                        // cast truncates toward zero.
                        r0 = (byte)(Rs1 * 255 + 0.5d);
                        g0 = (byte)(Gs1 * 255 + 0.5d);
                        b0 = (byte)(Bs1 * 255 + 0.5d);

                        // Alpha combines as a + b - a*b/255 with the same +255 >> 8 rounding; 128
                        // and 128 give 256 - 64 = 192. If either side is 255, the result stays
                        // 255.
                        alpha0 = (byte)(alpha + alpha0 - ((alpha * alpha0 + 255) >> 8));

                        // Channels are repacked in the same ARGB order they were read. Alpha of
                        // 128 or above makes the packed int negative, which matches the bit
                        // pattern the unpacking expects.
                        parentUserData[urlEnabled + i] = ((alpha0 << 24) + (r0 << 16) + (g0 << 8) + b0);

                    }
                }
            }

        }

        /// <summary>
        /// Same blend with a single packed ARGB color for every pixel. Here propStoreHeader is the
        /// color, childSyncObject holds the mask bytes and pathMap is their offset; the destination
        /// layout matches the per-pixel int overload.
        /// </summary>
        internal override void PublishDisk( int[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            byte alpha0;

            byte r0, g0, b0;

            // The color is unpacked once, before the loop, because all pixels share it.
            byte alpha = (byte)((propStoreHeader >> 24) & 0xFF);
            byte r = (byte)((propStoreHeader >> 16) & 0xFF);
            byte g = (byte)((propStoreHeader >> 8) & 0xFF);
            byte b = (byte)((propStoreHeader) & 0xFF);

            for (int i = 0; i < categoryHeader; i++)
            {
                if (childSyncObject[pathMap + i] != 0)
                {
                    // Only the mask changes from pixel to pixel, so the scaled channels and check
                    // are recomputed from the fixed color on each pass.
                    double Rs2 = (r * childSyncObject[pathMap + i]) / (255d * 255d);
                    double Gs2 = (g * childSyncObject[pathMap + i]) / (255d * 255d);
                    double Bs2 = (b * childSyncObject[pathMap + i]) / (255d * 255d);
                    double check = (alpha * childSyncObject[pathMap + i]) / (255d * 255d);

                    if (check > 0)
                    {
                        alpha0 = (byte)((parentUserData[urlEnabled + i] >> 24) & 0xFF);

                        r0 = (byte)((parentUserData[urlEnabled + i] >> 16) & 0xFF);
                        g0 = (byte)((parentUserData[urlEnabled + i] >> 8) & 0xFF);
                        b0 = (byte)(parentUserData[urlEnabled + i] & 0xFF);

                        double Rs1 = (double)r0 / 255;
                        double Gs1 = (double)g0 / 255;
                        double Bs1 = (double)b0 / 255;
                        double alpha_pi_1 = (double)(alpha0 == 0 ? 1 : alpha0) / 255;

                        // The mask-scaled alpha goes into a copy because alpha is declared outside
                        // the loop; overwriting alpha would carry one pixel's mask into every
                        // later pixel.
                        byte pixelAlpha = alpha;
                        if (childSyncObject[pathMap + i] < 255)
                        {
                            pixelAlpha = (byte)((alpha * childSyncObject[pathMap + i] + 255) >> 8);
                        }

                        // Uses the same three-branch choice as the per-pixel overload, with Rs2
                        // and check taken from the fixed color and this pixel's mask.
                        if ((2 * Rs2) < check)
                        {
                            Rs1 = Rs1 * (check + ((1 - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else if ((8 * Rs1) <= alpha_pi_1)
                        {
                            Rs1 = Rs1 * (check + ((1d - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check) * (3d - (8 * Rs1) / alpha_pi_1))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else
                        {
                            Rs1 = Rs1 * check + (Math.Sqrt(Rs1 / alpha_pi_1) * alpha_pi_1 - Rs1) * ((2 * Rs2) - check) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }

                        if ((2d * Gs2) < check)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else if ((8d * Gs1) <= alpha_pi_1)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check) * (3 - (8 * Gs1) / alpha_pi_1))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else
                        {
                            Gs1 = Gs1 * check + (Math.Sqrt(Gs1 / alpha_pi_1) * alpha_pi_1 - Gs1) * ((2 * Gs2) - check) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }

                        if ((2 * Bs2) < check)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else if ((8 * Bs1) <= alpha_pi_1)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check) * (3 - (8 * Bs1) / alpha_pi_1))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else
                        {
                            Bs1 = Bs1 * check + (Math.Sqrt(Bs1 / alpha_pi_1) * alpha_pi_1 - Bs1) * ((2 * Bs2) - check) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }

                        r0 = (byte)(Rs1 * 255 + 0.5);
                        g0 = (byte)(Gs1 * 255 + 0.5);
                        b0 = (byte)(Bs1 * 255 + 0.5);

                        // The union uses pixelAlpha, the per-pixel coverage-scaled value, not the
                        // raw color alpha.
                        alpha0 = (byte)(pixelAlpha + alpha0 - ((pixelAlpha * alpha0 + 255) >> 8));

                        // The result is written back as ARGB into the slot it was read from.
                        parentUserData[urlEnabled + i] = ((alpha0 << 24) + (r0 << 16) + (g0 << 8) + b0);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the per-pixel blend. Source and destination both hold four bytes per
        /// pixel in R,G,B,A order, so pixel i starts at offset + 4*i; the mask still has one byte
        /// per pixel.
        /// </summary>
        internal override void PublishDisk( byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject,
                                            byte[] pathMap, int propStoreSet)
        {

            for (int i = 0; i < categoryHeader; i++)
            {
                if (pathMap[propStoreSet + i] != 0)
                {
                    byte alpha0;

                    byte r0, g0, b0;

                    // Channel order here comes from byte position, R,G,B,A, unlike the packed
                    // ints, where alpha is the top byte.
                    byte r = propStoreHeader[childSyncObject + 4 * i];
                    byte g = propStoreHeader[childSyncObject + 4 * i + 1];
                    byte b = propStoreHeader[childSyncObject + 4 * i + 2];
                    byte alpha = propStoreHeader[childSyncObject + 4 * i + 3];

                    double Rs2 = (r * pathMap[propStoreSet + i]) / (255d * 255d);
                    double Gs2 = (g * pathMap[propStoreSet + i]) / (255d * 255d);
                    double Bs2 = (b * pathMap[propStoreSet + i]) / (255d * 255d);
                    // A zero alpha byte makes check zero and skips the pixel even if its color
                    // bytes are nonzero.
                    double check = (alpha * pathMap[propStoreSet + i]) / (255d * 255d);

                    if (check > 0)
                    {

                        // Destination bytes are read in the same R,G,B,A order as the source.
                        r0 = parentUserData[urlEnabled + 4 * i];
                        g0 = parentUserData[urlEnabled + 4 * i + 1];
                        b0 = parentUserData[urlEnabled + 4 * i + 2];
                        alpha0 = parentUserData[urlEnabled + 4 * i + 3];

                        double Rs1 = (double)r0 / 255;
                        double Gs1 = (double)g0 / 255;
                        double Bs1 = (double)b0 / 255;
                        double alpha_pi_1 = (double)(alpha0 == 0 ? 1 : alpha0) / 255;

                        if (pathMap[propStoreSet + i] < 255)
                        {
                            // alpha is local to this iteration, so overwriting it in place does
                            // not affect the next pixel.
                            alpha = (byte)((alpha * pathMap[propStoreSet + i] + 255) >> 8);
                        }

                        if ((2d * Rs2) < check)
                        {
                            Rs1 = Rs1 * (check + ((1d - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else if ((8d * Rs1) <= alpha_pi_1)
                        {
                            Rs1 = Rs1 * (check + ((1 - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check) * (3 - (8 * Rs1) / alpha_pi_1))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else
                        {
                            Rs1 = Rs1 * check + (Math.Sqrt(Rs1 / alpha_pi_1) * alpha_pi_1 - Rs1) * ((2 * Rs2) - check) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }

                        if ((2d * Gs2) < check)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else if ((8d * Gs1) <= alpha_pi_1)
                        {
                            Gs1 = Gs1 * (check + ((1d - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check) * (3d - (8 * Gs1) / alpha_pi_1))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else
                        {
                            Gs1 = Gs1 * check + (Math.Sqrt(Gs1 / alpha_pi_1) * alpha_pi_1 - Gs1) * ((2 * Gs2) - check) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }

                        if ((2d * Bs2) < check)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else if ((8d * Bs1) <= alpha_pi_1)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check) * (3 - (8 * Bs1) / alpha_pi_1))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else
                        {
                            Bs1 = Bs1 * check + (Math.Sqrt(Bs1 / alpha_pi_1) * alpha_pi_1 - Bs1) * ((2 * Bs2) - check) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }

                        r0 = (byte)(Rs1 * 255 + 0.5d);
                        g0 = (byte)(Gs1 * 255 + 0.5d);
                        b0 = (byte)(Bs1 * 255 + 0.5d);

                        alpha0 = (byte)(alpha + alpha0 - ((alpha * alpha0 + 255) >> 8));

                        parentUserData[urlEnabled + 4 * i] = r0;
                        parentUserData[urlEnabled + 4 * i + 1] = g0;
                        parentUserData[urlEnabled + 4 * i + 2] = b0;
                        parentUserData[urlEnabled + 4 * i + 3] = alpha0;
                    }
                }
            }

        }


        /// <summary>
        /// Single-color form for four-byte RGBA destinations. The color still arrives as a packed
        /// ARGB int and is split once before the loop.
        /// </summary>
        internal override void PublishDisk( byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            byte alpha0;

            byte r0, g0, b0;

            byte alpha = (byte)((propStoreHeader >> 24) & 0xFF);
            byte r = (byte)((propStoreHeader >> 16) & 0xFF);
            byte g = (byte)((propStoreHeader >> 8) & 0xFF);
            byte b = (byte)((propStoreHeader) & 0xFF);

            for (int i = 0; i < categoryHeader; i++)
            {
                // A zero mask byte skips the pixel before any destination bytes are read.
                if (childSyncObject[pathMap + i] != 0)
                {
                    double Rs2 = (r * childSyncObject[pathMap + i]) / (255d * 255d);
                    double Gs2 = (g * childSyncObject[pathMap + i]) / (255d * 255d);
                    double Bs2 = (b * childSyncObject[pathMap + i]) / (255d * 255d);
                    double check = (alpha * childSyncObject[pathMap + i]) / (255d * 255d);

                    if (check > 0)
                    {
                        r0 = parentUserData[urlEnabled + 4 * i];
                        g0 = parentUserData[urlEnabled + 4 * i + 1];
                        b0 = parentUserData[urlEnabled + 4 * i + 2];
                        alpha0 = parentUserData[urlEnabled + 4 * i + 3];

                        double Rs1 = (double)r0 / 255;
                        double Gs1 = (double)g0 / 255;
                        double Bs1 = (double)b0 / 255;
                        double alpha_pi_1 = (double)(alpha0 == 0 ? 1 : alpha0) / 255;

                        // A separate per-pixel copy is needed because alpha lives across
                        // iterations, just as in the packed single-color overload.
                        byte pixelAlpha = alpha;
                        if (childSyncObject[pathMap + i] < 255)
                        {
                            pixelAlpha = (byte)((alpha * childSyncObject[pathMap + i] + 255) >> 8);
                        }

                        if ((2 * Rs2) < check)
                        {
                            Rs1 = Rs1 * (check + ((1 - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else if ((8 * Rs1) <= alpha_pi_1)
                        {
                            Rs1 = Rs1 * (check + ((1d - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check) * (3d - (8 * Rs1) / alpha_pi_1))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else
                        {
                            Rs1 = Rs1 * check + (Math.Sqrt(Rs1 / alpha_pi_1) * alpha_pi_1 - Rs1) * ((2 * Rs2) - check) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }

                        if ((2 * Gs2) < check)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else if ((8 * Gs1) <= alpha_pi_1)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check) * (3 - (8 * Gs1) / alpha_pi_1))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else
                        {
                            Gs1 = Gs1 * check + (Math.Sqrt(Gs1 / alpha_pi_1) * alpha_pi_1 - Gs1) * ((2 * Gs2) - check) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }

                        if ((2 * Bs2) < check)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else if ((8 * Bs1) <= alpha_pi_1)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check) * (3 - (8 * Bs1) / alpha_pi_1))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else
                        {
                            Bs1 = Bs1 * check + (Math.Sqrt(Bs1 / alpha_pi_1) * alpha_pi_1 - Bs1) * ((2 * Bs2) - check) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }

                        r0 = (byte)(Rs1 * 255 + 0.5);
                        g0 = (byte)(Gs1 * 255 + 0.5);
                        b0 = (byte)(Bs1 * 255 + 0.5);

                        alpha0 = (byte)(pixelAlpha + alpha0 - ((pixelAlpha * alpha0 + 255) >> 8));

                        // Writes all four bytes back into the slot they were read from.
                        parentUserData[urlEnabled + 4 * i] = r0;
                        parentUserData[urlEnabled + 4 * i + 1] = g0;
                        parentUserData[urlEnabled + 4 * i + 2] = b0;
                        parentUserData[urlEnabled + 4 * i + 3] = alpha0;
                    }
                }
            }
        }

        /// <summary>
        /// Blends into a three-byte RGB destination with no alpha channel. Destination pixel i
        /// starts at urlEnabled + 3*i, while source pixels still take four bytes each. The
        /// destination is treated as fully opaque, and only color bytes are written.
        /// </summary>
        internal override void RegisterAspect( byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject,
                                            byte[] pathMap, int propStoreSet)
        {
            for (int i = 0; i < categoryHeader; i++)
            {
                if (pathMap[propStoreSet + i] != 0)
                {
                    byte alpha0;

                    byte r0, g0, b0;

                    byte r = propStoreHeader[childSyncObject + 4 * i];
                    byte g = propStoreHeader[childSyncObject + 4 * i + 1];
                    byte b = propStoreHeader[childSyncObject + 4 * i + 2];
                    byte alpha = propStoreHeader[childSyncObject + 4 * i + 3];

                    double Rs2 = (r * pathMap[propStoreSet + i]) / (255d * 255d);
                    double Gs2 = (g * pathMap[propStoreSet + i]) / (255d * 255d);
                    double Bs2 = (b * pathMap[propStoreSet + i]) / (255d * 255d);
                    double check = (alpha * pathMap[propStoreSet + i]) / (255d * 255d);

                    // check still carries source alpha times mask, so a transparent or uncovered
                    // source leaves the RGB bytes untouched.
                    if (check > 0)
                    {

                        r0 = parentUserData[urlEnabled + 3 * i];
                        g0 = parentUserData[urlEnabled + 3 * i + 1];
                        b0 = parentUserData[urlEnabled + 3 * i + 2];
                        // Fixed at 255, so alpha_pi_1 is 1, the ratio Rs1 / alpha_pi_1 is just
                        // Rs1, and the Rs2 * (1 - alpha_pi_1) terms vanish.
                        alpha0 = 255;

                        double Rs1 = (double)r0 / 255;
                        double Gs1 = (double)g0 / 255;
                        double Bs1 = (double)b0 / 255;
                        double alpha_pi_1 = (double)(alpha0 == 0 ? 1 : alpha0) / 255;

                        if (pathMap[propStoreSet + i] < 255)
                        {
                            alpha = (byte)((alpha * pathMap[propStoreSet + i] + 255) >> 8);
                        }

                        // With an opaque destination, the first branch reduces to Rs1 * (check +
                        // (1 - Rs1) * (2*Rs2 - check)) + Rs1 * (1 - check).
                        if ((2d * Rs2) < check)
                        {
                            Rs1 = Rs1 * (check + ((1d - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else if ((8d * Rs1) <= alpha_pi_1)
                        {
                            Rs1 = Rs1 * (check + ((1 - (Rs1 / alpha_pi_1)) * ((2 * Rs2) - check) * (3 - (8 * Rs1) / alpha_pi_1))) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }
                        else
                        {
                            Rs1 = Rs1 * check + (Math.Sqrt(Rs1 / alpha_pi_1) * alpha_pi_1 - Rs1) * ((2 * Rs2) - check) + Rs2 * (1d - alpha_pi_1) + Rs1 * (1d - check);
                        }

                        if ((2d * Gs2) < check)
                        {
                            Gs1 = Gs1 * (check + ((1 - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else if ((8d * Gs1) <= alpha_pi_1)
                        {
                            Gs1 = Gs1 * (check + ((1d - (Gs1 / alpha_pi_1)) * ((2 * Gs2) - check) * (3d - (8 * Gs1) / alpha_pi_1))) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }
                        else
                        {
                            Gs1 = Gs1 * check + (Math.Sqrt(Gs1 / alpha_pi_1) * alpha_pi_1 - Gs1) * ((2 * Gs2) - check) + Gs2 * (1d - alpha_pi_1) + Gs1 * (1d - check);
                        }

                        if ((2d * Bs2) < check)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else if ((8d * Bs1) <= alpha_pi_1)
                        {
                            Bs1 = Bs1 * (check + ((1 - (Bs1 / alpha_pi_1)) * ((2 * Bs2) - check) * (3 - (8 * Bs1) / alpha_pi_1))) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }
                        else
                        {
                            Bs1 = Bs1 * check + (Math.Sqrt(Bs1 / alpha_pi_1) * alpha_pi_1 - Bs1) * ((2 * Bs2) - check) + Bs2 * (1d - alpha_pi_1) + Bs1 * (1d - check);
                        }

                        r0 = (byte)(Rs1 * 255 + 0.5d);
                        g0 = (byte)(Gs1 * 255 + 0.5d);
                        b0 = (byte)(Bs1 * 255 + 0.5d);

                        // Only three bytes per pixel are written, so the next pixel's first byte
                        // at 3*i + 3 is not touched.
                        parentUserData[urlEnabled + 3 * i] = r0;
                        parentUserData[urlEnabled + 3 * i + 1] = g0;
                        parentUserData[urlEnabled + 3 * i + 2] = b0;

                    }
                }
            }
        }
    }
}
