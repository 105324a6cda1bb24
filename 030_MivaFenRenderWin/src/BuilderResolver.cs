/*
 * Blends source pixels into a destination buffer in place with an overlay rule, and a coverage
 * byte weights each pixel. UncheckActivator handles packed ARGB ints or 4-byte R,G,B,A runs,
 * FindDomain handles 3-byte RGB with no alpha, and ConnectConfig handles one byte per pixel. Each
 * of them takes either a per-pixel source array or one constant colour. Every method walks
 * propStoreID pixels from its offsets and skips pixels whose coverage or source alpha is zero. Its
 * premultiply, coverage and alpha steps approximate x*y/255 with (x*y + 255) >> 8, which is exact
 * at x = 0 and x = 255. Nothing is kept between calls.
 */
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields. Every override works only on the arrays and offsets passed in and writes
    /// its results back into userDataCount.
    /// </summary>
    internal class BuilderResolver : DriveCollection
    {
        public BuilderResolver()
        {
        }

        /// <summary>
        /// Blends the int array optionsPosition, starting at firstHandler, onto userDataCount,
        /// starting at previousUserData, for propStoreID pixels. Both are packed as ARGB, with
        /// alpha in bits 24–31 and blue in bits 0–7. activeColor[userDataInitialized + i] is pixel
        /// i's coverage: 0 leaves the destination untouched, 255 keeps the source alpha, and values
        /// in between scale only that alpha, never the source colour. Each array must hold
        /// propStoreID entries past its offset. Otherwise indexing throws IndexOutOfRangeException
        /// partway through, after earlier pixels have already been written.
        /// </summary>
        internal override void UncheckActivator(int[] userDataCount, int previousUserData, int propStoreID, int[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;
            byte temp, temp1, temp2;
            byte red2, green2, blue2;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] != 0)
                {
                    alpha1 = (byte)((optionsPosition[firstHandler + i] >> 24) & 0xff);
                    red1 = (byte)((optionsPosition[firstHandler + i] >> 16) & 0xff);
                    green1 = (byte)((optionsPosition[firstHandler + i] >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition[firstHandler + i]) & 0xff);

                    if (activeColor[userDataInitialized + i] < 255)
                    {
                        // For alpha1 = 200 and coverage 128 this gives (25600 + 255) >> 8 = 100.
                        // At coverage 255 the multiply is skipped, though it would return alpha1
                        // unchanged, since (a*255 + 255) >> 8 equals a for every byte a.
                        alpha1 = (byte)((alpha1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                    }

                    // alpha1 is zero here only when the source alpha itself was zero. With both
                    // factors at least 1, a*c + 255 is at least 256, so the coverage multiply
                    // never rounds a visible alpha down to nothing.
                    if (alpha1 != 0)
                    {
                        // Premultiplies the source colour by the coverage-scaled alpha. For
                        // example, red1 = 200 at alpha1 = 128 gives (25600 + 255) >> 8 = 100.
                        red2 = (byte)((red1 * alpha1 + 0xff) >> 8);
                        green2 = (byte)((green1 * alpha1 + 0xff) >> 8);
                        blue2 = (byte)((blue1 * alpha1 + 0xff) >> 8);

                        alpha0 = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        red0 = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        green0 = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        blue0 = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        // temp, temp1 and temp2 are the premultiplied destination channels. They
                        // feed both the overlay products and the 2*d < Da test that picks each
                        // channel's branch, so the channels of one pixel can take different
                        // branches.
                        temp = (byte)((red0 * alpha0 + 0xff) >> 8);
                        temp1 = (byte)((green0 * alpha0 + 0xff) >> 8);
                        temp2 = (byte)((blue0 * alpha0 + 0xff) >> 8);

                        // na0 and na1 are 255 − Da and 255 − Sa, the weights for the part each
                        // layer leaves uncovered. Over an opaque destination na0 is 0, and the
                        // source-only term drops out.
                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        // The branch is chosen on the premultiplied destination against its
                        // alpha (2*d < Da), which is the overlay condition. The low side
                        // multiplies (2*s*d plus the uncovered terms); the high side screens. The
                        // result is written back premultiplied, while the inputs were read as
                        // straight colour.
                        red0 = (byte)(((2 * temp < alpha0 ? 2 * red2 * temp + red2 * na0 + temp * na1 : red2 * (0xff + alpha0) + temp * (0xff + alpha1) - 2 * temp * red2 - alpha0 * alpha1 + 255)) >> 8);
                        // Worked for an opaque pair, where Da = Sa = 255 and both na terms are 0.
                        // With d = 50 and s = 200 the low side is taken because 100 < 255, giving
                        // 2*200*50 = 20000 >> 8 = 78. With d = 200 and s = 100 the high side is
                        // taken, giving 100*510 + 200*510 − 40000 − 65025 + 255 = 48230 >> 8 =
                        // 188.
                        green0 = (byte)(((2 * temp1 < alpha0 ? 2 * green2 * temp1 + green2 * na0 + temp1 * na1 : green2 * (0xff + alpha0) + temp1 * (0xff + alpha1) - 2 * temp1 * green2 - alpha0 * alpha1 + 255)) >> 8);
                        blue0 = (byte)(((2 * temp2 < alpha0 ? 2 * blue2 * temp2 + blue2 * na0 + temp2 * na1 : blue2 * (0xff + alpha0) + temp2 * (0xff + alpha1) - 2 * temp2 * blue2 - alpha0 * alpha1 + 255)) >> 8);

                        // Source-over alpha, Sa + Da − Sa*Da/255. For Sa = 128 over Da = 200 it
                        // gives 128 + (200 − 100) = 228. The rounded product never exceeds either
                        // input, so the result is never below either alpha. It also never exceeds
                        // 255, so the byte cast does not wrap.
                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        // Alpha shifts into the int's sign bit, so a pixel with alpha 128 or more
                        // is stored as a negative int. The unpack masks with & 0xff after the
                        // arithmetic shift, so the value reads back the same.
                        userDataCount[previousUserData + i] = (alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form: optionsPosition is one packed ARGB colour laid over propStoreID
        /// destination ints, and firstHandler[activeColor + i] is pixel i's coverage. The
        /// arithmetic follows the array form step for step, so the result equals that of an array
        /// filled with this colour.
        /// </summary>
        internal override void UncheckActivator(int[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;
            byte temp, temp1, temp2;
            byte red2, green2, blue2;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] != 0)
                {
                    // The colour is unpacked afresh for each pixel because the coverage multiply
                    // below overwrites alpha1. Carrying the previous pixel's value forward would
                    // compound the coverages of earlier pixels.
                    alpha1 = (byte)((optionsPosition >> 24) & 0xff);
                    red1 = (byte)((optionsPosition >> 16) & 0xff);
                    green1 = (byte)((optionsPosition >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {
                        alpha1 = (byte)((alpha1 * firstHandler[activeColor + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red2 = (byte)((red1 * alpha1 + 0xff) >> 8);
                        green2 = (byte)((green1 * alpha1 + 0xff) >> 8);
                        blue2 = (byte)((blue1 * alpha1 + 0xff) >> 8);

                        alpha0 = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        red0 = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        green0 = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        blue0 = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        temp = (byte)((red0 * alpha0 + 0xff) >> 8);
                        temp1 = (byte)((green0 * alpha0 + 0xff) >> 8);
                        temp2 = (byte)((blue0 * alpha0 + 0xff) >> 8);

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        red0 = (byte)(((2 * temp < alpha0 ? 2 * red2 * temp + red2 * na0 + temp * na1 : red2 * (0xff + alpha0) + temp * (0xff + alpha1) - 2 * temp * red2 - alpha0 * alpha1 + 255)) >> 8);
                        green0 = (byte)(((2 * temp1 < alpha0 ? 2 * green2 * temp1 + green2 * na0 + temp1 * na1 : green2 * (0xff + alpha0) + temp1 * (0xff + alpha1) - 2 * temp1 * green2 - alpha0 * alpha1 + 255)) >> 8);
                        blue0 = (byte)(((2 * temp2 < alpha0 ? 2 * blue2 * temp2 + blue2 * na0 + temp2 * na1 : blue2 * (0xff + alpha0) + temp2 * (0xff + alpha1) - 2 * temp2 * blue2 - alpha0 * alpha1 + 255)) >> 8);

                        // Merged alpha as in the array form. With a constant colour of alpha 255
                        // and full coverage, every touched pixel ends fully opaque.
                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        userDataCount[previousUserData + i] = (alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: userDataCount and optionsPosition hold four bytes per pixel in R, G,
        /// B, A order, so pixel i sits at offset + 4*i. activeColor still advances one byte per
        /// pixel from userDataInitialized. previousUserData and firstHandler are byte offsets, so
        /// each buffer needs 4*propStoreID bytes past its offset.
        /// </summary>
        internal override void UncheckActivator(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;
            byte temp, temp1, temp2;
            byte red2, green2, blue2;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] != 0)
                {
                    // The byte order here is R, G, B, A, unlike the int forms, where alpha is the
                    // top byte and blue the lowest.
                    red1 = (byte)optionsPosition[firstHandler + 4 * i];
                    green1 = (byte)optionsPosition[firstHandler + 4 * i + 1];
                    blue1 = (byte)optionsPosition[firstHandler + 4 * i + 2];
                    alpha1 = (byte)optionsPosition[firstHandler + 4 * i + 3];

                    if (activeColor[userDataInitialized + i] < 255)
                    {
                        alpha1 = (byte)((alpha1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red2 = (byte)((red1 * alpha1 + 0xff) >> 8);
                        green2 = (byte)((green1 * alpha1 + 0xff) >> 8);
                        blue2 = (byte)((blue1 * alpha1 + 0xff) >> 8);

                        red0 = userDataCount[previousUserData + 4 * i];
                        green0 = userDataCount[previousUserData + 4 * i + 1];
                        blue0 = userDataCount[previousUserData + 4 * i + 2];
                        alpha0 = userDataCount[previousUserData + 4 * i + 3];

                        temp = (byte)((red0 * alpha0 + 0xff) >> 8);
                        temp1 = (byte)((green0 * alpha0 + 0xff) >> 8);
                        temp2 = (byte)((blue0 * alpha0 + 0xff) >> 8);

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        red0 = (byte)(((2 * temp < alpha0 ? 2 * red2 * temp + red2 * na0 + temp * na1 : red2 * (0xff + alpha0) + temp * (0xff + alpha1) - 2 * temp * red2 - alpha0 * alpha1 + 255)) >> 8);
                        green0 = (byte)(((2 * temp1 < alpha0 ? 2 * green2 * temp1 + green2 * na0 + temp1 * na1 : green2 * (0xff + alpha0) + temp1 * (0xff + alpha1) - 2 * temp1 * green2 - alpha0 * alpha1 + 255)) >> 8);
                        blue0 = (byte)(((2 * temp2 < alpha0 ? 2 * blue2 * temp2 + blue2 * na0 + temp2 * na1 : blue2 * (0xff + alpha0) + temp2 * (0xff + alpha1) - 2 * temp2 * blue2 - alpha0 * alpha1 + 255)) >> 8);

                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        // All four bytes go back, alpha last, so a later call over the same pixel
                        // sees the merged alpha as its Da.
                        userDataCount[previousUserData + 4 * i] = red0;
                        userDataCount[previousUserData + 4 * i + 1] = green0;
                        userDataCount[previousUserData + 4 * i + 2] = blue0;
                        userDataCount[previousUserData + 4 * i + 3] = alpha0;
                    }
                }
            }
        }

        /// <summary>
        /// Constant colour onto an R, G, B, A byte buffer. The colour still arrives packed as ARGB
        /// in an int, so it is unpacked by shifts while the destination is addressed by byte
        /// offsets of 4*i.
        /// </summary>
        internal override void UncheckActivator(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;
            byte temp, temp1, temp2;
            byte red2, green2, blue2;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] != 0)
                {
                    // Unpacked for each pixel so that alpha1 starts from the colour's own alpha
                    // before this pixel's coverage is applied.
                    alpha1 = (byte)((optionsPosition >> 24) & 0xff);
                    red1 = (byte)((optionsPosition >> 16) & 0xff);
                    green1 = (byte)((optionsPosition >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {
                        alpha1 = (byte)((alpha1 * firstHandler[activeColor + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red2 = (byte)((red1 * alpha1 + 0xff) >> 8);
                        green2 = (byte)((green1 * alpha1 + 0xff) >> 8);
                        blue2 = (byte)((blue1 * alpha1 + 0xff) >> 8);

                        red0 = userDataCount[previousUserData + 4 * i];
                        green0 = userDataCount[previousUserData + 4 * i + 1];
                        blue0 = userDataCount[previousUserData + 4 * i + 2];
                        alpha0 = userDataCount[previousUserData + 4 * i + 3];

                        temp = (byte)((red0 * alpha0 + 0xff) >> 8);
                        temp1 = (byte)((green0 * alpha0 + 0xff) >> 8);
                        temp2 = (byte)((blue0 * alpha0 + 0xff) >> 8);

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        red0 = (byte)(((2 * temp < alpha0 ? 2 * red2 * temp + red2 * na0 + temp * na1 : red2 * (0xff + alpha0) + temp * (0xff + alpha1) - 2 * temp * red2 - alpha0 * alpha1 + 255)) >> 8);
                        green0 = (byte)(((2 * temp1 < alpha0 ? 2 * green2 * temp1 + green2 * na0 + temp1 * na1 : green2 * (0xff + alpha0) + temp1 * (0xff + alpha1) - 2 * temp1 * green2 - alpha0 * alpha1 + 255)) >> 8);
                        blue0 = (byte)(((2 * temp2 < alpha0 ? 2 * blue2 * temp2 + blue2 * na0 + temp2 * na1 : blue2 * (0xff + alpha0) + temp2 * (0xff + alpha1) - 2 * temp2 * blue2 - alpha0 * alpha1 + 255)) >> 8);

                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        userDataCount[previousUserData + 4 * i] = red0;
                        userDataCount[previousUserData + 4 * i + 1] = green0;
                        userDataCount[previousUserData + 4 * i + 2] = blue0;
                        userDataCount[previousUserData + 4 * i + 3] = alpha0;
                    }
                }
            }
        }

        /// <summary>
        /// Destination has three bytes per pixel and no alpha channel, so it is treated as fully
        /// opaque through alpha0 = 255. The source is RGBA at a stride of 4; its colour is
        /// premultiplied by its alpha and all its channels are scaled by coverage.
        /// </summary>
        internal override void FindDomain(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            // Fixing alpha0 at 255 makes the destination premultiply an identity, since (d*255 +
            // 255) >> 8 equals d for every byte d, so the stored channels serve directly as d. It
            // also sets na0 to 0, which removes the s*(255 − Da) terms below.
            byte alpha0 = 255;

            byte red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] != 0)
                {
                    red1 = optionsPosition[firstHandler + 4 * i];
                    green1 = optionsPosition[firstHandler + 4 * i + 1];
                    blue1 = optionsPosition[firstHandler + 4 * i + 2];
                    alpha1 = optionsPosition[firstHandler + 4 * i + 3];
                    red1 = (byte)((red1 * alpha1 + 0xff) >> 8);
                    green1 = (byte)((green1 * alpha1 + 0xff) >> 8);
                    blue1 = (byte)((blue1 * alpha1 + 0xff) >> 8);

                    // Coverage scales colour as well as alpha here because the colour is already
                    // premultiplied. Scaling alpha alone would leave the colour too strong for its
                    // new alpha.
                    if (activeColor[userDataInitialized + i] < 255)
                    {
                        red1 = (byte)((red1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        green1 = (byte)((green1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        blue1 = (byte)((blue1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red0 = userDataCount[previousUserData + 3 * i];
                        green0 = userDataCount[previousUserData + 3 * i + 1];
                        blue0 = userDataCount[previousUserData + 3 * i + 2];

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        // temp is Sa*Da for the high branch. With alpha0 at 255 it equals
                        // alpha1*255.
                        int temp = (alpha1 * alpha0);

                        // The high side is written as Sa*Da − 2(Da − d)(Sa − s) + s*na0 + d*na1,
                        // which expands to the same sum UncheckActivator uses. The split is at 2*d
                        // < 255, so d up to 127 multiplies and d from 128 upward screens. Example
                        // at Sa = 255: d = 128 and s = 64 give 65025 − 2*127*191 + 255 = 16766 >>
                        // 8 = 65.
                        red0 = (byte)(((2 * red0 < alpha0 ? 2 * red1 * red0 + red1 * na0 + red0 * na1 : temp - 2 * (alpha0 - red0) * (alpha1 - red1) + red1 * na0 + red0 * na1 + 255)) >> 8);
                        green0 = (byte)(((2 * green0 < alpha0 ? 2 * green1 * green0 + green1 * na0 + green0 * na1 : temp - 2 * (alpha0 - green0) * (alpha1 - green1) + green1 * na0 + green0 * na1 + 255)) >> 8);
                        blue0 = (byte)(((2 * blue0 < alpha0 ? 2 * blue1 * blue0 + blue1 * na0 + blue0 * na1 : temp - 2 * (alpha0 - blue0) * (alpha1 - blue1) + blue1 * na0 + blue0 * na1 + 255)) >> 8);

                        // Only three bytes are written per pixel. The destination has no alpha, so
                        // the source alpha affects colour only, and the next call again treats
                        // every pixel as opaque.
                        userDataCount[previousUserData + 3 * i] = red0;
                        userDataCount[previousUserData + 3 * i + 1] = green0;
                        userDataCount[previousUserData + 3 * i + 2] = blue0;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the 3-byte blend: optionsPosition is one packed ARGB colour, and
        /// firstHandler[activeColor + i] is pixel i's coverage. The destination is still treated as
        /// opaque at stride 3.
        /// </summary>
        internal override void FindDomain(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte alpha0 = 255;

            byte red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] != 0)
                {
                    // Unpacked and premultiplied again for each pixel because the premultiply and
                    // coverage steps overwrite all four source locals in place. Carrying them over
                    // would apply coverage more than once.
                    alpha1 = (byte)((optionsPosition >> 24) & 0xff);
                    red1 = (byte)((optionsPosition >> 16) & 0xff);
                    green1 = (byte)((optionsPosition >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition) & 0xff);
                    red1 = (byte)((red1 * alpha1 + 0xff) >> 8);
                    green1 = (byte)((green1 * alpha1 + 0xff) >> 8);
                    blue1 = (byte)((blue1 * alpha1 + 0xff) >> 8);

                    if (firstHandler[activeColor + i] < 255)
                    {
                        red1 = (byte)((red1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        green1 = (byte)((green1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        blue1 = (byte)((blue1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * firstHandler[activeColor + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red0 = userDataCount[previousUserData + 3 * i];
                        green0 = userDataCount[previousUserData + 3 * i + 1];
                        blue0 = userDataCount[previousUserData + 3 * i + 2];

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        int temp = (alpha1 * alpha0);

                        // Same overlay as the array form. With alpha1 at 255 (so na1 = 0 and temp
                        // = 65025), d = 100 and s = 255 take the low side and give 2*255*100 =
                        // 51000 >> 8 = 199.
                        red0 = (byte)(((2 * red0 < alpha0 ? 2 * red1 * red0 + red1 * na0 + red0 * na1 : temp - 2 * (alpha0 - red0) * (alpha1 - red1) + red1 * na0 + red0 * na1 + 255)) >> 8);
                        green0 = (byte)(((2 * green0 < alpha0 ? 2 * green1 * green0 + green1 * na0 + green0 * na1 : temp - 2 * (alpha0 - green0) * (alpha1 - green1) + green1 * na0 + green0 * na1 + 255)) >> 8);
                        blue0 = (byte)(((2 * blue0 < alpha0 ? 2 * blue1 * blue0 + blue1 * na0 + blue0 * na1 : temp - 2 * (alpha0 - blue0) * (alpha1 - blue1) + blue1 * na0 + blue0 * na1 + 255)) >> 8);

                        userDataCount[previousUserData + 3 * i] = red0;
                        userDataCount[previousUserData + 3 * i + 1] = green0;
                        userDataCount[previousUserData + 3 * i + 2] = blue0;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel overlay: userDataCount holds one byte per pixel and is treated as opaque,
        /// as in FindDomain. optionsPosition holds two bytes per pixel, value then alpha, at
        /// firstHandler + 2*i, and activeColor[userDataInitialized + i] is the coverage.
        /// </summary>
        internal override void ConnectConfig(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            byte alpha0 = 255;

            byte red0;
            byte alpha1, red1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] != 0)
                {
                    red1 = optionsPosition[firstHandler + 2 * i];
                    alpha1 = optionsPosition[firstHandler + 2 * i + 1];
                    red1 = (byte)((red1 * alpha1 + 0xff) >> 8);

                    if (activeColor[userDataInitialized + i] < 255)
                    {
                        red1 = (byte)((red1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red0 = userDataCount[previousUserData + i];

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        int temp = (alpha1 * alpha0);

                        // The split is at red0 ≤ 127. Worked at full source alpha with s = 0: d =
                        // 200 takes the high side, 65025 − 2*55*255 + 255 = 37230 >> 8 = 145, so a
                        // black source darkens a light channel. Any d of 127 or below goes to 0.
                        red0 = (byte)(((2 * red0 < alpha0 ? 2 * red1 * red0 + red1 * na0 + red0 * na1 : temp - 2 * (alpha0 - red0) * (alpha1 - red1) + red1 * na0 + red0 * na1 + 255)) >> 8);

                        userDataCount[previousUserData + i] = red0;
                    }
                }
            }
        }

        /// <summary>
        /// optionsPosition packs the value in bits 0–7 and its alpha in bits 8–15, and higher bits
        /// are ignored. Both are unpacked per pixel because the premultiply and coverage steps
        /// overwrite red1 and alpha1 in place.
        /// </summary>
        internal override void ConnectConfig(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte alpha0 = 255;

            byte red0;
            byte alpha1, red1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] != 0)
                {
                    alpha1 = (byte)((optionsPosition >> 8) & 0xff);
                    red1 = (byte)((optionsPosition) & 0xff);
                    red1 = (byte)((red1 * alpha1 + 0xff) >> 8);

                    if (firstHandler[activeColor + i] < 255)
                    {
                        red1 = (byte)((red1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * firstHandler[activeColor + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red0 = userDataCount[previousUserData + i];

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        int temp = (alpha1 * alpha0);

                        red0 = (byte)(((2 * red0 < alpha0 ? 2 * red1 * red0 + red1 * na0 + red0 * na1 : temp - 2 * (alpha0 - red0) * (alpha1 - red1) + red1 * na0 + red0 * na1 + 255)) >> 8);

                        userDataCount[previousUserData + i] = red0;
                    }
                }
            }
        }
    }
}
