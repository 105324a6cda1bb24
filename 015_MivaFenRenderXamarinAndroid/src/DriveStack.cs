using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Composites source pixels over the destination at half of their opacity.
    /// </summary>
    internal class DriveStack 
        : NodeEventArgs
    {
        #region Methods

        #region Public Methods

        #region Constructor

        /// <summary>
        /// Represents the drive stack constructor.
        /// </summary> 
        public DriveStack()
        {
        }

        #endregion

        #region HidePackage

        /// <summary>
        /// Composites packed ARGB source pixels over packed ARGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination pixels.</param>
        /// <param name="lastUserData">Index of the first destination pixel.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source pixels.</param>
        /// <param name="previousQuery">Index of the first source pixel.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void HidePackage(
            int[] containerToken,
            int lastUserData,
            int lockHeader,
            int[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // This class blends in floating point with weights in 0..1. The byte casts truncate
            // toward zero, e.g. 127.9 becomes 127.
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            double srcWeight,
                dstWeight,
                resultA;

            // There is no separate mask test here. A zero mask yields (0 + 255) >> 8 = 0, so the
            // srcA test below skips the pixel.
            for (int i = 0; i < lockHeader; i++)
            {
                // The mask is folded into alpha first, then halved. For example, alpha 200 and
                // mask 255 give (51000 + 255) >> 8 = 200, halved to 100.
                srcA = (byte)(((firstKeywords[previousQuery + i] >> 24 & 255) * nextColor[parentGenerator + i] + 255) >> 8);
                srcA >>= 1;

                // Halving turns source alpha 1 into 0, so the faintest sources leave the
                // destination unchanged.
                if (srcA > 0)
                {
                    if (srcA == 255)
                        containerToken[lastUserData + i] = firstKeywords[previousQuery + i];
                    else
                    {
                        srcR = (byte)(firstKeywords[previousQuery + i] >> 16 & 255);
                        srcG = (byte)(firstKeywords[previousQuery + i] >> 8 & 255);
                        srcB = (byte)(firstKeywords[previousQuery + i] & 255);

                        dstA = (byte)(containerToken[lastUserData + i] >> 24 & 255);

                        dstR = (byte)(containerToken[lastUserData + i] >> 16 & 255);
                        dstG = (byte)(containerToken[lastUserData + i] >> 8 & 255);
                        dstB = (byte)(containerToken[lastUserData + i] & 255);

                        // The halved alpha becomes a weight, e.g. 100 / 255 ≈ 0.392.
                        srcWeight = srcA / 255d;

                        // An opaque destination keeps alpha 255 and the plain weight. Otherwise
                        // the alpha is combined and the weight rescaled.
                        if (dstA != 255)
                        {
                            resultA = dstA / 255d;
                            // This is the union of coverages, Da + Sa - Da*Sa. For example, Da
                            // 128/255 ≈ 0.502 with Sa 0.392 gives ≈ 0.697, stored as 177.
                            resultA = resultA + srcWeight - resultA * srcWeight;
                            dstA = (byte)(resultA * 255);
                            // Dividing by the combined alpha gives the source's share of the
                            // result. In the example above, 0.392 / 0.697 ≈ 0.563. resultA is at
                            // least srcWeight, so the share never exceeds 1.
                            srcWeight /= resultA;
                        }

                        // The two weights sum to 1, so each channel stays within 0..255 before
                        // truncation.
                        dstWeight = 1 - srcWeight;

                        // Channels are truncated, not rounded, so repeated passes drift slightly
                        // toward zero.
                        dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                        dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                        dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                        containerToken[lastUserData + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Composites a single packed ARGB color over packed ARGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination pixels.</param>
        /// <param name="lastUserData">Index of the first destination pixel.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source color.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void HidePackage(
            int[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            byte dstA,
                dstR,
                dstG,
                dstB;

            // The colour's alpha is read once. Only the mask changes per pixel.
            byte colorA = (byte)(firstKeywords >> 24 & 255);
            byte srcA;

            byte srcR = (byte)(firstKeywords >> 16 & 255);
            byte srcG = (byte)(firstKeywords >> 8 & 255);
            byte srcB = (byte)(firstKeywords & 255);

            double srcWeight,
                dstWeight,
                resultA;

            for (int i = 0; i < lockHeader; i++)
            {
                // A zero mask gives 0 here, so no separate coverage test is needed.
                srcA = (byte)((colorA * previousQuery[nextColor + i] + 255) >> 8);
                // The halving follows the mask scaling. For example, alpha 255 and mask 128 give
                // 128, halved to 64.
                srcA >>= 1;

                if (srcA > 0)
                {
                    if (srcA == 255)
                        containerToken[lastUserData + i] = firstKeywords;
                    else
                    {
                        dstA = (byte)(containerToken[lastUserData + i] >> 24 & 255);

                        dstR = (byte)(containerToken[lastUserData + i] >> 16 & 255);
                        dstG = (byte)(containerToken[lastUserData + i] >> 8 & 255);
                        dstB = (byte)(containerToken[lastUserData + i] & 255);

                        // This uses the same weight and alpha union as the per-pixel packed
                        // overload.
                        srcWeight = srcA / 255d;

                        if (dstA != 255)
                        {
                            resultA = dstA / 255d;
                            resultA = resultA + srcWeight - resultA * srcWeight;
                            // The combined alpha is truncated when stored, e.g. 0.697 * 255 =
                            // 177.7 becomes 177.
                            dstA = (byte)(resultA * 255);
                            srcWeight /= resultA;
                        }

                        dstWeight = 1 - srcWeight;

                        dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                        dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                        dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                        containerToken[lastUserData + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Composites 4-byte RGBA source pixels over 4-byte RGBA destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void HidePackage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // Pixels are 4 bytes in R, G, B, A order for both source and destination.
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            double srcWeight,
                dstWeight,
                resultA;

            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    // Alpha is halved before the mask is applied. The mask enters the weight below
                    // instead of alpha.
                    srcA = firstKeywords[previousQuery + 4 * i + 3];
                    srcA >>= 1;

                    // This test uses only the halved source alpha. A source alpha of 0 or 1 is
                    // skipped whatever the mask.
                    if (srcA > 0)
                    {
                        srcR = firstKeywords[previousQuery + 4 * i];
                        srcG = firstKeywords[previousQuery + 4 * i + 1];
                        srcB = firstKeywords[previousQuery + 4 * i + 2];

                        dstR = containerToken[lastUserData + 4 * i];
                        dstG = containerToken[lastUserData + 4 * i + 1];
                        dstB = containerToken[lastUserData + 4 * i + 2];
                        dstA = containerToken[lastUserData + 4 * i + 3];

                        // The weight is mask * halvedAlpha / 255². For example, mask 255 and
                        // halved alpha 100 give ≈ 0.392, and mask 128 with the same alpha gives ≈
                        // 0.197.
                        srcWeight = nextColor[parentGenerator + i] * srcA / 255d / 255d;

                        // Only a non-opaque destination changes alpha. An opaque one stays at 255.
                        if (dstA != 255)
                        {
                            resultA = dstA / 255d;
                            // This is the same alpha union as the packed overloads, taken before
                            // the weight is rescaled.
                            resultA = resultA + srcWeight - resultA * srcWeight;
                            dstA = (byte)(resultA * 255);
                            srcWeight /= resultA;
                        }

                        // The remaining weight goes to the existing destination colour.
                        dstWeight = 1 - srcWeight;

                        dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                        dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                        dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                        // Results are stored back in R, G, B, A order.
                        containerToken[lastUserData + 4 * i] = dstR;
                        containerToken[lastUserData + 4 * i + 1] = dstG;
                        containerToken[lastUserData + 4 * i + 2] = dstB;
                        containerToken[lastUserData + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Composites a single packed ARGB color over 4-byte RGBA destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source color.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void HidePackage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA;

            // The colour channels do not depend on the mask, so they are unpacked once.
            byte srcR = (byte)(firstKeywords >> 16 & 255);
            byte srcG = (byte)(firstKeywords >> 8 & 255);
            byte srcB = (byte)(firstKeywords & 255);

            double srcWeight,
                dstWeight,
                resultA;

            for (int i = 0; i < lockHeader; i++)
            {
                if (previousQuery[nextColor + i] > 0)
                {
                    // Alpha is halved first, then scaled by this pixel's mask.
                    srcA = (byte)(firstKeywords >> 24 & 255);
                    srcA >>= 1;

                    if (srcA > 0)
                    {
                        // The mask is applied after halving, e.g. alpha 200 becomes 100, and with
                        // mask 128 that is (12800 + 255) >> 8 = 50.
                        srcA = (byte)((srcA * previousQuery[nextColor + i] + 255) >> 8);

                        // This branch writes the colour directly, bypassing the weighted blend.
                        if (srcA == 255)
                        {
                            containerToken[lastUserData + 4 * i] = srcR;
                            containerToken[lastUserData + 4 * i + 1] = srcG;
                            containerToken[lastUserData + 4 * i + 2] = srcB;
                            containerToken[lastUserData + 4 * i + 3] = srcA;
                        }
                        else
                        {
                            dstR = containerToken[lastUserData + 4 * i];
                            dstG = containerToken[lastUserData + 4 * i + 1];
                            dstB = containerToken[lastUserData + 4 * i + 2];
                            dstA = containerToken[lastUserData + 4 * i + 3];

                            // The weight comes from the already-masked alpha, so the mask is not
                            // applied a second time.
                            srcWeight = srcA / 255d;

                            if (dstA != 255)
                            {
                                resultA = dstA / 255d;
                                resultA = resultA + srcWeight - resultA * srcWeight;
                                dstA = (byte)(resultA * 255);
                                // The weight is rescaled by the combined alpha so the colour
                                // reflects the source's share of it.
                                srcWeight /= resultA;
                            }

                            dstWeight = 1 - srcWeight;

                            dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                            dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                            dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                            containerToken[lastUserData + 4 * i] = dstR;
                            containerToken[lastUserData + 4 * i + 1] = dstG;
                            containerToken[lastUserData + 4 * i + 2] = dstB;
                            containerToken[lastUserData + 4 * i + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Composites 2-byte gray-alpha source pixels over 1-byte gray destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void CopyClient(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // The grey destination has no alpha byte, so no alpha union or weight rescaling is
            // done.
            byte dstGray,
                srcA,
                srcGray;

            double srcWeight,
                dstWeight;

            // Source pixels are 2 bytes (grey, alpha) and destination pixels 1 byte.
            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    srcA = firstKeywords[previousQuery + 2 * i + 1];
                    // Halving makes the source at most about half opaque. Alpha 255 becomes 127, a
                    // weight of ≈ 0.498 at full coverage.
                    srcA >>= 1;

                    if (srcA > 0)
                    {
                        srcGray = firstKeywords[previousQuery + 2 * i];
                        dstGray = containerToken[lastUserData + i];

                        // This is mask * halvedAlpha / 255². For example, mask 255 and halved
                        // alpha 127 give ≈ 0.498.
                        srcWeight = nextColor[parentGenerator + i] * srcA / 255d / 255d;

                        dstWeight = 1 - srcWeight;

                        // This is a plain weighted mix, truncated. For example, grey 200 over 0 at
                        // weight 0.498 gives 99.
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        containerToken[lastUserData + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Composites a single gray-alpha color over 1-byte gray destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source color, alpha in bits 8-15 and gray in bits 0-7.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void CopyClient(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            byte dstGray;

            // Alpha is halved once outside the loop, since it does not depend on the pixel.
            byte srcA = (byte)((firstKeywords >> 8 & 255) >> 1);
            byte srcGray = (byte)(firstKeywords & 255);

            double srcWeight,
                dstWeight;

            for (int i = 0; i < lockHeader; i++)
            {
                // Both tests are needed: zero coverage, or a colour alpha below 2, leaves the
                // pixel unchanged.
                if (previousQuery[nextColor + i] > 0)
                {
                    if (srcA > 0)
                    {
                        dstGray = containerToken[lastUserData + i];

                        // The per-pixel mask scales the fixed halved alpha into a weight.
                        srcWeight = previousQuery[nextColor + i] * srcA / 255d / 255d;

                        dstWeight = 1 - srcWeight;

                        // The destination is treated as opaque, so only the grey value changes.
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        containerToken[lastUserData + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Composites 2-byte gray-alpha source pixels over 2-byte gray-alpha destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void ChangeAssistant(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // Both source and destination are 2-byte grey-alpha pixels, grey first.
            byte dstA,
                dstGray,
                srcA;

            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    srcA = firstKeywords[previousQuery + 2 * i + 1];
                    // Source alpha 1 halves to 0 and the pixel is skipped.
                    srcA >>= 1;
                    if (srcA > 0)
                    {
                        byte srcGray = firstKeywords[previousQuery + 2 * i];
                        dstGray = containerToken[lastUserData + 2 * i];
                        dstA = containerToken[lastUserData + 2 * i + 1];

                        // This is the same mask * halvedAlpha / 255² weight as the other grey
                        // overloads.
                        double srcWeight = nextColor[parentGenerator + i] * srcA / 255d / 255d;
                        // For a non-opaque destination, alpha grows by the union rule and the
                        // weight becomes the source's share of it.
                        if (dstA != 255)
                        {
                            var resultA = dstA / 255d;
                            resultA = resultA + srcWeight - resultA * srcWeight;
                            // Alpha is truncated when stored, e.g. 0.697 * 255 becomes 177.
                            dstA = (byte)(resultA * 255);
                            srcWeight /= resultA;
                        }

                        double dstWeight = 1 - srcWeight;

                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        // Grey and alpha are written back in the same order they were read.
                        containerToken[lastUserData + 2 * i] = dstGray;
                        containerToken[lastUserData + 2 * i + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Composites a single gray-alpha color over 2-byte gray-alpha destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source color, alpha in bits 8-15 and gray in bits 0-7.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void ChangeAssistant(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            byte dstA,
                dstGray;

            // Alpha comes from bits 8-15 and is halved once for the whole call.
            byte srcA = (byte)((firstKeywords >> 8 & 255) >> 1);
            byte srcGray = (byte)(firstKeywords & 255);

            for (int i = 0; i < lockHeader; i++)
            {
                if (previousQuery[nextColor + i] > 0)
                {
                    // A colour alpha of 0 or 1 becomes 0 after halving, so no pixel is changed.
                    if (srcA > 0)
                    {
                        dstGray = containerToken[lastUserData + 2 * i];
                        dstA = containerToken[lastUserData + 2 * i + 1];

                        // Each pixel's coverage scales the shared halved alpha into its weight.
                        double srcWeight = previousQuery[nextColor + i] * srcA / 255d / 255d;
                        // This follows the same union and rescaling as the per-pixel grey-alpha
                        // overload.
                        if (dstA != 255)
                        {
                            var resultA = dstA / 255d;
                            resultA = resultA + srcWeight - resultA * srcWeight;
                            dstA = (byte)(resultA * 255);
                            srcWeight /= resultA;
                        }

                        double dstWeight = 1 - srcWeight;

                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        containerToken[lastUserData + 2 * i] = dstGray;
                        containerToken[lastUserData + 2 * i + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Composites 4-byte RGBA source pixels over 3-byte RGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void DisconnectPage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // Source pixels are 4-byte RGBA and destination pixels 3-byte RGB with no alpha to
            // update.
            byte dstR,
                dstG,
                dstB,
                srcA;

            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    srcA = firstKeywords[previousQuery + 4 * i + 3];
                    // Alpha is halved before the mask enters the weight.
                    srcA >>= 1;
                    if (srcA > 0)
                    {
                        byte srcR = firstKeywords[previousQuery + 4 * i];
                        byte srcG = firstKeywords[previousQuery + 4 * i + 1];
                        byte srcB = firstKeywords[previousQuery + 4 * i + 2];
                        dstR = containerToken[lastUserData + 3 * i];
                        dstG = containerToken[lastUserData + 3 * i + 1];
                        dstB = containerToken[lastUserData + 3 * i + 2];

                        // This is mask * halvedAlpha / 255², between 0 and about 0.498.
                        double srcWeight = nextColor[parentGenerator + i] * srcA / 255d / 255d;

                        // The destination is treated as opaque, so the weight is not rescaled by
                        // any combined alpha.
                        double dstWeight = 1 - srcWeight;

                        dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                        dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                        dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                        // Three bytes are stored back in R, G, B order.
                        containerToken[lastUserData + 3 * i] = dstR;
                        containerToken[lastUserData + 3 * i + 1] = dstG;
                        containerToken[lastUserData + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Composites a single packed ARGB color over 3-byte RGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to composite.</param>
        /// <param name="firstKeywords">Source color.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void DisconnectPage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            byte dstR,
                dstG,
                dstB;

            // Alpha is halved once for the whole call. The colour channels are unpacked alongside
            // it.
            byte srcA = (byte)((firstKeywords >> 24 & 255) >> 1);
            byte srcR = (byte)(firstKeywords >> 16 & 255);
            byte srcG = (byte)(firstKeywords >> 8 & 255);
            byte srcB = (byte)(firstKeywords & 255);

            double srcWeight,
                dstWeight;

            for (int i = 0; i < lockHeader; i++)
            {
                if (previousQuery[nextColor + i] > 0)
                {
                    // The source-alpha test repeats per pixel but depends only on the colour.
                    if (srcA > 0)
                    {
                        dstR = containerToken[lastUserData + 3 * i];
                        dstG = containerToken[lastUserData + 3 * i + 1];
                        dstB = containerToken[lastUserData + 3 * i + 2];

                        // The weight varies only with this pixel's coverage.
                        srcWeight = previousQuery[nextColor + i] * srcA / 255d / 255d;

                        dstWeight = 1 - srcWeight;

                        // This is a weighted mix truncated to a byte. The weights sum to 1, so
                        // values stay within 0..255.
                        dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                        dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                        dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                        containerToken[lastUserData + 3 * i] = dstR;
                        containerToken[lastUserData + 3 * i + 1] = dstG;
                        containerToken[lastUserData + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
