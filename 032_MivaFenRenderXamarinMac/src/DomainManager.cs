/*
 * Blends a source colour onto a destination pixel buffer in place, one pixel at a time, weighted
 * by a per-pixel coverage byte. The four SplitToolbox overloads cover two destination layouts:
 * packed 32-bit ARGB ints or 4-byte R, G, B, A runs. Each layout pairs with either a per-pixel
 * source array or one packed ARGB colour. CloseTemplate writes into 3-byte RGB pixels that are
 * taken as opaque. Every method runs the same three-case soft-light formula per channel, dividing
 * backdrop channels by backdrop alpha, then rounds to bytes and combines the alphas as sa + da -
 * sa·da/255.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Only overrides members of AssemblyToken and declares no fields, so each call depends only on
    /// its arguments and the buffers they point at.
    /// </summary>
    internal class DomainManager : AssemblyToken
    {

        public DomainManager()
        {
        }

        /// <summary>
        /// Packed ARGB int destination at firstFilter[activeUrl + i], with a parallel ARGB int
        /// source at valuesInitialized[propStoreList + i] and coverage at namesPosition[rootReason
        /// + i]. Exactly variableSet pixels are read from each of the three ranges, so each must
        /// hold that many entries past its offset; a count of zero leaves the buffer untouched.
        /// </summary>
        internal override void SplitToolbox(int[] firstFilter, int activeUrl, int variableSet, int[] valuesInitialized,
                                            int propStoreList, byte[] namesPosition, int rootReason)
        {
            for (int i = 0; i < variableSet; ++i)
            {
                // Zero coverage skips the pixel, so the destination keeps its old value.
                if (namesPosition[rootReason + i] != 0)
                {
                    // Unpacks bits 24-31 as alpha, 16-23 as red, 8-15 as green and 0-7 as blue.
                    byte cyanA = (byte)((valuesInitialized[propStoreList + i] >> 24) & 0xff);
                    byte cyanR = (byte)((valuesInitialized[propStoreList + i] >> 16) & 0xff);
                    byte cyanG = (byte)((valuesInitialized[propStoreList + i] >> 8) & 0xff);
                    byte cyanB = (byte)(valuesInitialized[propStoreList + i] & 0xff);

                    // Dividing by 65025 (255 × 255) normalises the channel and applies coverage in
                    // one step, giving a value in 0..1. For example, red 255 at coverage 128 gives
                    // 32640 / 65025 ≈ 0.502.
                    double r = cyanR * namesPosition[rootReason + i] / 65025d;
                    double g = cyanG * namesPosition[rootReason + i] / 65025d;
                    double b = cyanB * namesPosition[rootReason + i] / 65025d;

                    double alpha = (cyanA * namesPosition[rootReason + i] / 65025d);

                    // A source alpha of zero after scaling would change nothing, so such pixels
                    // are skipped as well.
                    if (alpha > 0)
                    {
                        // The backdrop..
                        byte backdropA = (byte)((firstFilter[activeUrl + i] >> 24) & 0xff);
                        byte backdropR = (byte)((firstFilter[activeUrl + i] >> 16) & 0xff);
                        byte backdropG = (byte)((firstFilter[activeUrl + i] >> 8) & 0xff);
                        byte backdropB = (byte)(firstFilter[activeUrl + i] & 0xff);

                        double Cb_r = backdropR / 255d;
                        double Cb_g = backdropG / 255d;
                        double Cb_b = backdropB / 255d;

                        // A zero backdrop alpha is replaced by 1.0 so that the Cb / backdropAlpha
                        // terms below never divide by zero. A backdrop alpha of 0x80 gives 128 /
                        // 255 ≈ 0.502.
                        double backdropAlpha = (backdropA == 0 ? 1 : backdropA) / 255d;

                        // Integer coverage-scaled alpha used only for the final alpha. Adding 0xff
                        // before the shift by 8 rounds up: alpha 255 at coverage 128 gives (32640
                        // + 255) >> 8 = 128. At full coverage the step is skipped and the alpha is
                        // kept as read.
                        if (namesPosition[rootReason + i] < 255)
                        {
                            cyanA = (byte)((cyanA * namesPosition[rootReason + i] + 0xff) >> 8);
                        }

                        // First case, when the source channel is below half the source alpha. Here
                        // (2r - alpha) is negative, so the (1 - Cb/backdropAlpha) term darkens the
                        // backdrop. The r(1 - backdropAlpha) and Cb(1 - alpha) terms add the parts
                        // where only one side is present.
                        if (2 * r < alpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else if (8 * Cb_r <= backdropAlpha)
                        {
                            // Second case: the source is at least half its alpha and the backdrop
                            // is at most one eighth of its alpha. The extra (3 -
                            // 8·Cb/backdropAlpha) factor strengthens the lightening of dark
                            // backdrops.
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha) * (3 - 8 * Cb_r / backdropAlpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else
                        {
                            // Third case uses the square root of the normalised backdrop. With Cb
                            // 0.25, backdropAlpha 1, r 1 and alpha 1, neither earlier test holds
                            // (2 ≥ 1 and 8 × 0.25 > 1), and the result is 0.25 + (0.5 - 0.25) × 1
                            // + 0 + 0 = 0.5.
                            Cb_r = Cb_r * alpha + (System.Math.Sqrt(Cb_r / backdropAlpha) * backdropAlpha - Cb_r) * (2 * r - alpha) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }

                        // Green runs through the same three cases, independently of red.
                        if (2 * g < alpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else if (8 * Cb_g <= backdropAlpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha) * (3 - 8 * Cb_g / backdropAlpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else
                        {
                            Cb_g = Cb_g * alpha + (System.Math.Sqrt(Cb_g / backdropAlpha) * backdropAlpha - Cb_g) * (2 * g - alpha) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }

                        // Blue likewise; each channel picks its case on its own values, so the
                        // three channels may take different branches.
                        if (2 * b < alpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else if (8 * Cb_b <= backdropAlpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha) * (3 - 8 * Cb_b / backdropAlpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else
                        {
                            Cb_b = Cb_b * alpha + (System.Math.Sqrt(Cb_b / backdropAlpha) * backdropAlpha - Cb_b) * (2 * b - alpha) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }

                        // Adding 0.5 before the byte cast rounds to nearest, so 0.5 × 255 + 0.5 =
                        // 128.
                        backdropR = (byte)(Cb_r * 255 + 0.5);
                        backdropG = (byte)(Cb_g * 255 + 0.5);
                        backdropB = (byte)(Cb_b * 255 + 0.5);

                        // Result alpha is the union sa + da - sa·da/255 with a rounded integer
                        // product. For 128 and 128 this is 256 - ((16384 + 255) >> 8) = 256 - 64 =
                        // 192.
                        backdropA = (byte)(cyanA + backdropA - ((cyanA * backdropA + 0xff) >> 8));

                        // Repacks in the same ARGB bit order the pixel was unpacked from.
                        firstFilter[activeUrl + i] = (backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB;
                    }
                }
            }
        }

        /// <summary>
        /// Packed ARGB int destination with a single ARGB colour in valuesInitialized applied to
        /// every pixel. Coverage for pixel i is propStoreList[namesPosition + i].
        /// </summary>
        internal override void SplitToolbox(int[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // The constant colour is unpacked once, before the loop, instead of for each pixel.
            byte cyanA = (byte)((valuesInitialized >> 24) & 0xff);
            byte cyanR = (byte)((valuesInitialized >> 16) & 0xff);
            byte cyanG = (byte)((valuesInitialized >> 8) & 0xff);
            byte cyanB = (byte)(valuesInitialized & 0xff);

            for (int i = 0; i < variableSet; ++i)
            {
                if (propStoreList[namesPosition + i] != 0)
                {
                    // Source channels vary between pixels only through coverage, since the colour
                    // itself is fixed.
                    double r = cyanR * propStoreList[namesPosition + i] / 65025d;
                    double g = cyanG * propStoreList[namesPosition + i] / 65025d;
                    double b = cyanB * propStoreList[namesPosition + i] / 65025d;

                    double alpha = (cyanA * propStoreList[namesPosition + i] / 65025d);

                    if (alpha > 0)
                    {
                        // The backdrop..
                        byte backdropA = (byte)((firstFilter[activeUrl + i] >> 24) & 0xff);
                        byte backdropR = (byte)((firstFilter[activeUrl + i] >> 16) & 0xff);
                        byte backdropG = (byte)((firstFilter[activeUrl + i] >> 8) & 0xff);
                        byte backdropB = (byte)(firstFilter[activeUrl + i] & 0xff);

                        double Cb_r = backdropR / 255d;
                        double Cb_g = backdropG / 255d;
                        double Cb_b = backdropB / 255d;

                        // Same zero-alpha guard as in the array-source overload.
                        double backdropAlpha = (backdropA == 0 ? 1 : backdropA) / 255d;

                        // Scales a per-pixel copy of the alpha. Scaling cyanA itself would
                        // compound across pixels: 255 at coverage 128 would become 128, then (128
                        // × 128 + 255) >> 8 = 64 on the next pixel.
                        byte sourceA = cyanA;
                        if (propStoreList[namesPosition + i] < 255)
                        {
                            sourceA = (byte)((sourceA * propStoreList[namesPosition + i] + 0xff) >> 8);
                        }

                        // The same three soft-light cases as the array-source overload, fed from
                        // the constant colour scaled by this pixel's coverage.
                        if (2 * r < alpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else if (8 * Cb_r <= backdropAlpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha) * (3 - 8 * Cb_r / backdropAlpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else
                        {
                            Cb_r = Cb_r * alpha + (System.Math.Sqrt(Cb_r / backdropAlpha) * backdropAlpha - Cb_r) * (2 * r - alpha) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }

                        if (2 * g < alpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else if (8 * Cb_g <= backdropAlpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha) * (3 - 8 * Cb_g / backdropAlpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else
                        {
                            Cb_g = Cb_g * alpha + (System.Math.Sqrt(Cb_g / backdropAlpha) * backdropAlpha - Cb_g) * (2 * g - alpha) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }

                        if (2 * b < alpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else if (8 * Cb_b <= backdropAlpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha) * (3 - 8 * Cb_b / backdropAlpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else
                        {
                            Cb_b = Cb_b * alpha + (System.Math.Sqrt(Cb_b / backdropAlpha) * backdropAlpha - Cb_b) * (2 * b - alpha) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }

                        backdropR = (byte)(Cb_r * 255 + 0.5);
                        backdropG = (byte)(Cb_g * 255 + 0.5);
                        backdropB = (byte)(Cb_b * 255 + 0.5);

                        // Uses sourceA rather than cyanA, so the unscaled colour alpha is kept for
                        // the next pixel.
                        backdropA = (byte)(sourceA + backdropA - ((sourceA * backdropA + 0xff) >> 8));

                        // Written back in ARGB bit order, matching the read above.
                        firstFilter[activeUrl + i] = (backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer overload where destination and source are both 4 bytes per pixel in R, G, B,
        /// A order. Pixel i therefore starts at activeUrl + 4i and propStoreList + 4i, while
        /// coverage stays one byte per pixel at rootReason + i.
        /// </summary>
        internal override void SplitToolbox(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList,
                                    byte[] namesPosition, int rootReason)
        {
            for (int i = 0; i < variableSet; ++i)
            {
                if (namesPosition[rootReason + i] != 0)
                {
                    // Channel order here is R, G, B, A by byte position, unlike the ARGB bit
                    // layout of the int overloads.
                    byte cyanR = valuesInitialized[propStoreList + (4 * i) + 0];
                    byte cyanG = valuesInitialized[propStoreList + (4 * i) + 1];
                    byte cyanB = valuesInitialized[propStoreList + (4 * i) + 2];
                    byte cyanA = valuesInitialized[propStoreList + (4 * i) + 3];

                    double r = cyanR * namesPosition[rootReason + i] / 65025d;
                    double g = cyanG * namesPosition[rootReason + i] / 65025d;
                    double b = cyanB * namesPosition[rootReason + i] / 65025d;

                    double alpha = (cyanA * namesPosition[rootReason + i] / 65025d);

                    if (alpha > 0)
                    {
                        // The backdrop..

                        byte backdropR = firstFilter[activeUrl + (4 * i) + 0];
                        byte backdropG = firstFilter[activeUrl + (4 * i) + 1];
                        byte backdropB = firstFilter[activeUrl + (4 * i) + 2];
                        byte backdropA = firstFilter[activeUrl + (4 * i) + 3];

                        double Cb_r = backdropR / 255d;
                        double Cb_g = backdropG / 255d;
                        double Cb_b = backdropB / 255d;

                        // Zero destination alpha is again treated as 1.0 to keep the divisions
                        // defined.
                        double backdropAlpha = (backdropA == 0 ? 1 : backdropA) / 255d;

                        if (namesPosition[rootReason + i] < 255)
                        {
                            // cyanA is declared inside the loop, so overwriting it here does not
                            // carry over to the next pixel.
                            cyanA = (byte)((cyanA * namesPosition[rootReason + i] + 0xff) >> 8);
                        }

                        // Identical three-case formula per channel, now on values read from bytes.
                        if (2 * r < alpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else if (8 * Cb_r <= backdropAlpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha) * (3 - 8 * Cb_r / backdropAlpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else
                        {
                            Cb_r = Cb_r * alpha + (System.Math.Sqrt(Cb_r / backdropAlpha) * backdropAlpha - Cb_r) * (2 * r - alpha) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }

                        if (2 * g < alpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else if (8 * Cb_g <= backdropAlpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha) * (3 - 8 * Cb_g / backdropAlpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else
                        {
                            Cb_g = Cb_g * alpha + (System.Math.Sqrt(Cb_g / backdropAlpha) * backdropAlpha - Cb_g) * (2 * g - alpha) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }

                        if (2 * b < alpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else if (8 * Cb_b <= backdropAlpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha) * (3 - 8 * Cb_b / backdropAlpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else
                        {
                            Cb_b = Cb_b * alpha + (System.Math.Sqrt(Cb_b / backdropAlpha) * backdropAlpha - Cb_b) * (2 * b - alpha) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }

                        backdropR = (byte)(Cb_r * 255 + 0.5);
                        backdropG = (byte)(Cb_g * 255 + 0.5);
                        backdropB = (byte)(Cb_b * 255 + 0.5);

                        // Union of scaled source alpha and destination alpha, rounded as in the
                        // int overloads.
                        backdropA = (byte)(cyanA + backdropA - ((cyanA * backdropA + 0xff) >> 8));

                        // Stores the four channels at the same byte positions they were read from.
                        firstFilter[activeUrl + (4 * i) + 0] = backdropR;
                        firstFilter[activeUrl + (4 * i) + 1] = backdropG;
                        firstFilter[activeUrl + (4 * i) + 2] = backdropB;
                        firstFilter[activeUrl + (4 * i) + 3] = backdropA;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte R, G, B, A destination with one packed ARGB colour. The colour is decoded by bit
        /// position, while the destination is addressed by byte position R, G, B, A.
        /// </summary>
        internal override void SplitToolbox(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            byte cyanA = (byte)((valuesInitialized >> 24) & 0xff);
            byte cyanR = (byte)((valuesInitialized >> 16) & 0xff);
            byte cyanG = (byte)((valuesInitialized >> 8) & 0xff);
            byte cyanB = (byte)(valuesInitialized & 0xff);

            for (int i = 0; i < variableSet; ++i)
            {
                // Coverage byte for pixel i; zero leaves all four destination bytes as they were.
                if (propStoreList[namesPosition + i] != 0)
                {
                    double r = cyanR * propStoreList[namesPosition + i] / 65025d;
                    double g = cyanG * propStoreList[namesPosition + i] / 65025d;
                    double b = cyanB * propStoreList[namesPosition + i] / 65025d;

                    double alpha = (cyanA * propStoreList[namesPosition + i] / 65025d);

                    if (alpha > 0)
                    {
                        // The backdrop..
                        byte backdropR = firstFilter[activeUrl + (4 * i) + 0];
                        byte backdropG = firstFilter[activeUrl + (4 * i) + 1];
                        byte backdropB = firstFilter[activeUrl + (4 * i) + 2];
                        byte backdropA = firstFilter[activeUrl + (4 * i) + 3];

                        double Cb_r = backdropR / 255d;
                        double Cb_g = backdropG / 255d;
                        double Cb_b = backdropB / 255d;

                        double backdropAlpha = (backdropA == 0 ? 1 : backdropA) / 255d;

                        // Per-pixel copy for the same reason as in the int overload: cyanA is
                        // shared by all iterations.
                        byte sourceA = cyanA;
                        if (propStoreList[namesPosition + i] < 255)
                        {
                            sourceA = (byte)((sourceA * propStoreList[namesPosition + i] + 0xff) >> 8);
                        }

                        // Same soft-light cases, with the backdrop taken from the byte buffer.
                        if (2 * r < alpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else if (8 * Cb_r <= backdropAlpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha) * (3 - 8 * Cb_r / backdropAlpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else
                        {
                            Cb_r = Cb_r * alpha + (System.Math.Sqrt(Cb_r / backdropAlpha) * backdropAlpha - Cb_r) * (2 * r - alpha) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }

                        if (2 * g < alpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else if (8 * Cb_g <= backdropAlpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha) * (3 - 8 * Cb_g / backdropAlpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else
                        {
                            Cb_g = Cb_g * alpha + (System.Math.Sqrt(Cb_g / backdropAlpha) * backdropAlpha - Cb_g) * (2 * g - alpha) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }

                        if (2 * b < alpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else if (8 * Cb_b <= backdropAlpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha) * (3 - 8 * Cb_b / backdropAlpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else
                        {
                            Cb_b = Cb_b * alpha + (System.Math.Sqrt(Cb_b / backdropAlpha) * backdropAlpha - Cb_b) * (2 * b - alpha) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }

                        backdropR = (byte)(Cb_r * 255 + 0.5);
                        backdropG = (byte)(Cb_g * 255 + 0.5);
                        backdropB = (byte)(Cb_b * 255 + 0.5);

                        // Alpha union built from sourceA, so the constant colour's alpha stays
                        // unscaled for later pixels.
                        backdropA = (byte)(sourceA + backdropA - ((sourceA * backdropA + 0xff) >> 8));

                        // Byte order of the write matches the reads, so other pixels and bytes are
                        // not disturbed.
                        firstFilter[activeUrl + (4 * i) + 0] = backdropR;
                        firstFilter[activeUrl + (4 * i) + 1] = backdropG;
                        firstFilter[activeUrl + (4 * i) + 2] = backdropB;
                        firstFilter[activeUrl + (4 * i) + 3] = backdropA;
                    }
                }
            }
        }

        /// <summary>
        /// The source is 4 bytes per pixel (R, G, B, A) and coverage is one byte per pixel. The
        /// destination, however, is 3 bytes per pixel (R, G, B) at activeUrl + 3i, with no alpha
        /// channel.
        /// </summary>
        internal override void CloseTemplate(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList,
                                             byte[] namesPosition, int rootReason)
        {
            for (int i = 0; i < variableSet; ++i)
            {
                if (namesPosition[rootReason + i] != 0)
                {
                    byte cyanR = valuesInitialized[propStoreList + (4 * i) + 0];
                    byte cyanG = valuesInitialized[propStoreList + (4 * i) + 1];
                    byte cyanB = valuesInitialized[propStoreList + (4 * i) + 2];
                    byte cyanA = valuesInitialized[propStoreList + (4 * i) + 3];

                    double r = cyanR * namesPosition[rootReason + i] / 65025d;
                    double g = cyanG * namesPosition[rootReason + i] / 65025d;
                    double b = cyanB * namesPosition[rootReason + i] / 65025d;

                    double alpha = (cyanA * namesPosition[rootReason + i] / 65025d);

                    if (alpha > 0)
                    {
                        // The backdrop..
                        byte backdropR = firstFilter[activeUrl + (3 * i) + 0];
                        byte backdropG = firstFilter[activeUrl + (3 * i) + 1];
                        byte backdropB = firstFilter[activeUrl + (3 * i) + 2];
                        // The destination has no alpha, so it is treated as fully opaque.
                        // backdropAlpha becomes 1.0, which makes the r(1 - backdropAlpha) terms
                        // zero and Cb/backdropAlpha equal to Cb.
                        const byte backdropA = 0xff;

                        double Cb_r = backdropR / 255d;
                        double Cb_g = backdropG / 255d;
                        double Cb_b = backdropB / 255d;

                        double backdropAlpha = (backdropA == 0 ? 1 : backdropA) / 255d;

                        if (namesPosition[rootReason + i] < 255)
                        {
                            cyanA = (byte)((cyanA * namesPosition[rootReason + i] + 0xff) >> 8);
                        }

                        // With backdropAlpha 1, each case depends only on Cb, r and alpha. For
                        // example, Cb 0.5, r 0.2 and alpha 1 take the first case (0.4 < 1) and
                        // give 0.5 × (1 + 0.5 × (0.4 - 1)) = 0.35.
                        if (2 * r < alpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else if (8 * Cb_r <= backdropAlpha)
                        {
                            Cb_r = Cb_r * (alpha + (1 - Cb_r / backdropAlpha) * (2 * r - alpha) * (3 - 8 * Cb_r / backdropAlpha)) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }
                        else
                        {
                            Cb_r = Cb_r * alpha + (System.Math.Sqrt(Cb_r / backdropAlpha) * backdropAlpha - Cb_r) * (2 * r - alpha) + r * (1 - backdropAlpha) + Cb_r * (1 - alpha);
                        }

                        // Green and blue follow the same reduced cases independently.
                        if (2 * g < alpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else if (8 * Cb_g <= backdropAlpha)
                        {
                            Cb_g = Cb_g * (alpha + (1 - Cb_g / backdropAlpha) * (2 * g - alpha) * (3 - 8 * Cb_g / backdropAlpha)) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }
                        else
                        {
                            Cb_g = Cb_g * alpha + (System.Math.Sqrt(Cb_g / backdropAlpha) * backdropAlpha - Cb_g) * (2 * g - alpha) + g * (1 - backdropAlpha) + Cb_g * (1 - alpha);
                        }

                        if (2 * b < alpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else if (8 * Cb_b <= backdropAlpha)
                        {
                            Cb_b = Cb_b * (alpha + (1 - Cb_b / backdropAlpha) * (2 * b - alpha) * (3 - 8 * Cb_b / backdropAlpha)) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }
                        else
                        {
                            Cb_b = Cb_b * alpha + (System.Math.Sqrt(Cb_b / backdropAlpha) * backdropAlpha - Cb_b) * (2 * b - alpha) + b * (1 - backdropAlpha) + Cb_b * (1 - alpha);
                        }

                        // Rounded to nearest as in the other overloads.
                        backdropR = (byte)(Cb_r * 255 + 0.5);
                        backdropG = (byte)(Cb_g * 255 + 0.5);
                        backdropB = (byte)(Cb_b * 255 + 0.5);

                        // Only R, G and B are stored, three bytes per pixel, because the buffer
                        // has no alpha byte.
                        firstFilter[activeUrl + (3 * i) + 0] = backdropR;
                        firstFilter[activeUrl + (3 * i) + 1] = backdropG;
                        firstFilter[activeUrl + (3 * i) + 2] = backdropB;
                    }
                }
            }
        }

    }
}
