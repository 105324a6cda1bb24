/*
 * Blends a top layer into a bottom pixel buffer in place, one pixel at a time, with a three-case
 * per-channel formula worked out in doubles between 0 and 1. DatabaseScope overrides four
 * ViewAddin overloads of RegistrySerializer: packed int destinations or four-byte RGBA
 * destinations, each taking either a per-pixel source array or one constant colour. Every pixel is
 * gated by its own mask byte, which scales the top colour and alpha, and pixels whose mask or
 * scaled top alpha is 0 are left as they are. Blended channels are clamped, rounded back to bytes,
 * and written with the fixed-point union of top and bottom alpha.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Each overload chooses one of three formulas per channel by testing the top channel against
    /// half the top alpha and the bottom channel against an eighth of the bottom alpha. The same
    /// tests and formulas are written out for red, green and blue in all four overloads, twelve
    /// copies in all, so a change to one must be carried to every copy.
    /// </summary>
    class DatabaseScope : RegistrySerializer
    {
        /// <summary>
        /// Packed int destination and packed int source: lockList[generatorPosition + i] is the top
        /// pixel for dataDisposed[generatorToken + i], and childValues[childName + i] is its mask.
        /// Both arrays hold alpha in bits 24 to 31, then red, green and blue in the lower bytes.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                // The bottom channel variables are reused later to hold the blended bytes just
                // before they are packed back.
                int byte_red, byte_green, byte_blue, byte_alpha;
                int byte_red_topPixel, byte_green_topPixel, byte_blue_topPixel, byte_alpha_topPixel;
                // These hold the blended channels as doubles before clamping; each branch below
                // assigns them for every pixel that gets past the skips.
                double red = 0, green = 0, blue = 0;


                // messageEnabled is the pixel count; zero or a negative count runs no iterations
                // and leaves the destination untouched.
                for (int i = 0; i < messageEnabled; i++)
                {
                    // A mask of 0 hides the top pixel entirely, so the destination pixel is
                    // skipped before anything is unpacked.
                    if (childValues[childName + i] == 0)
                        continue;

                    // Shifting and then masking with 0xff keeps each channel in 0 to 255 even when
                    // an alpha above 127 makes the packed int negative.
                    byte_alpha_topPixel = (lockList[generatorPosition+i] >> 24) & 0xff;
                    byte_red_topPixel = (lockList[generatorPosition+i] >> 16) & 0xff;
                    byte_green_topPixel = (lockList[generatorPosition+i] >> 8) & 0xff;
                    byte_blue_topPixel = lockList[generatorPosition+i] & 0xff;

                    // Dividing by 65025, which is 255 × 255, scales channel and mask together into
                    // 0 to 1; red 255 with mask 128 gives 32640 / 65025, about 0.502. The top
                    // colour is scaled by the mask here, not by its own alpha.
                    double red_t = (byte_red_topPixel * childValues[childName + i]) / 65025.0;
                    double green_t = (byte_green_topPixel * childValues[childName + i]) / 65025.0;
                    double blue_t = (byte_blue_topPixel * childValues[childName + i]) / 65025.0;
                    // alpha_t is the top alpha already reduced by the mask, and it is the value
                    // every branch test below compares against.
                    double alpha_t = (byte_alpha_topPixel * childValues[childName + i]) / 65025.0;

                    if (alpha_t <= 0d)// don't touch if top layer is invisible
                        continue;

                    // The bottom pixel is the destination element that this iteration overwrites
                    // at the end.
                    byte_alpha = (dataDisposed[generatorToken+i] >> 24) & 0xff;
                    byte_red = (dataDisposed[generatorToken+i] >> 16) & 0xff;
                    byte_green = (dataDisposed[generatorToken+i] >> 8) & 0xff;
                    byte_blue = dataDisposed[generatorToken+i] & 0xff;

                    // Bottom channels are plain byte / 255 and are not multiplied by the bottom
                    // alpha.
                    double red_b = byte_red / 255.0;
                    double green_b = byte_green / 255.0;
                    double blue_b = byte_blue / 255.0;

                    int byte_alpha_notZero;

                    // A bottom alpha of 0 is treated as 1 so that alpha_b becomes 1/255 instead of
                    // 0 and the divisions by alpha_b below stay finite; the real alpha, still 0,
                    // is what the output alpha uses.
                    if (byte_alpha == 0)
                        byte_alpha_notZero = 1;
                    else
                        byte_alpha_notZero = byte_alpha;

                    double alpha_b = byte_alpha_notZero / 255.0;

                    // This byte form of the masked top alpha only feeds the output alpha. With
                    // mask 255, (a × 255 + 255) >> 8 returns a unchanged, so the step is skipped;
                    // alpha 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                    if (childValues[childName + i] < 255)
                    {
                        // Addition binds tighter than the shift, so this is (alpha × mask + 255)
                        // >> 8 as in the other overloads. Overwriting the top alpha is harmless
                        // here because it is read again from lockList for the next pixel.
                        byte_alpha_topPixel = (byte)(byte_alpha_topPixel * childValues[childName + i] + 255 >> 8);
                    }

                    #region red
                    // First branch, taken when the top channel is under half the top alpha; red_t
                    // 0.2 with alpha_t 1.0 takes it because 0.4 < 1.0, and then (2 × red_t −
                    // alpha_t) is negative.
                    if ((2.0d * red_t) < alpha_t)
                    {
                        // The last two terms, top channel times bottom transparency and bottom
                        // channel times top transparency, close all three branches alike.
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t)) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * red_b) <= alpha_b)
                    {
                        // Second branch, for a dark bottom channel whose value is at most an
                        // eighth of alpha_b, such as red_b 0.1 with alpha_b 1.0; the extra factor
                        // (3 − 8 × red_b / alpha_b) then lies between 2 and 3.
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t) * (3d - (8.0d * red_b / alpha_b))) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        // Third branch, for a bright top over a brighter bottom; red_b / alpha_b
                        // is never negative, so Sqrt always gets a valid input. With red_b 0.25
                        // and alpha_b 1.0, Sqrt gives 0.5 and the middle factor is 0.5 − 0.25 =
                        // 0.25.
                        red = red_b * alpha_t + ((System.Math.Sqrt(red_b / alpha_b) * alpha_b) - red_b) * ((2.0d * red_t) - alpha_t) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    #endregion red

                    #region green
                    // Green uses exactly the tests and formulas used for red, with green values in
                    // place of red ones.
                    if ((2.0d * green_t) < alpha_t)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t)) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * green_b) <= alpha_b)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t) * (3d - (8.0d * green_b / alpha_b))) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        green = green_b * alpha_t + ((System.Math.Sqrt(green_b / alpha_b) * alpha_b) - green_b) * ((2.0d * green_t) - alpha_t) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    #endregion green

                    #region blue
                    // Blue follows the same pattern again.
                    if ((2.0d * blue_t) < alpha_t)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t)) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * blue_b) <= alpha_b)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t) * (3d - (8.0d * blue_b / alpha_b))) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        blue = blue_b * alpha_t + ((System.Math.Sqrt(blue_b / alpha_b) * alpha_b) - blue_b) * ((2.0d * blue_t) - alpha_t) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    #endregion blue

                    // Round to nearest by adding 0.5 before the truncating cast. Results are
                    // clamped to 0 to 1 before the cast.
                    byte_red = (byte)(Math.Min(1.0d, Math.Max(0.0d, red)) * 255 + 0.5);
                    // Green and blue are rounded and clamped as red is; a result of 0.5 becomes
                    // (byte)(127.5 + 0.5) = 128.
                    byte_green = (byte)(Math.Min(1.0d, Math.Max(0.0d, green)) * 255 + 0.5);
                    byte_blue = (byte)(Math.Min(1.0d, Math.Max(0.0d, blue)) * 255 + 0.5);
                    // New alpha is a + b − ab / 255 in fixed point; top 128 over bottom 255 gives
                    // 128 + 255 − ((32640 + 255) >> 8) = 383 − 128 = 255, and top 128 over bottom
                    // 0 gives 128.
                    byte_alpha = (byte)(byte_alpha_topPixel + byte_alpha - ((byte_alpha_topPixel * byte_alpha + 255) >> 8));

                    // Packing with + gives the same bits as a bitwise or because the shifted
                    // fields never overlap.
                    dataDisposed[generatorToken+i] = (byte_alpha << 24) + (byte_red << 16) + (byte_green << 8) + byte_blue;
                }
            }
        }

        /// <summary>
        /// Packed int destination with one constant top colour in lockList. Here generatorPosition
        /// is the mask array and childValues its start offset, so the parameter names sit in
        /// different roles than in the first overload.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {

            {
                // As in the first overload, the bottom channel variables are reused for the
                // blended bytes.
                int byte_red, byte_green, byte_blue, byte_alpha;
                int byte_red_topPixel, byte_green_topPixel, byte_blue_topPixel, byte_alpha_topPixel;

                double red, green, blue;
                //constant top layer
                byte_alpha_topPixel = (lockList >> 24) & 0xff;
                // The constant colour is unpacked once, before the loop, and every pixel reuses
                // the same values.
                byte_red_topPixel = (lockList >> 16) & 0xff;
                byte_green_topPixel = (lockList >> 8) & 0xff;
                byte_blue_topPixel = lockList & 0xff;

                // One iteration per destination pixel, with mask byte
                // generatorPosition[childValues + i] for pixel i.
                for (int i = 0; i < messageEnabled; i++)
                {
                    // A mask of 0 skips the pixel before any maths is done.
                    if (generatorPosition[childValues + i] == 0)
                        continue;

                    // Same scaling as the first overload, with the mask now read from
                    // generatorPosition; the constant top channel times mask is divided by 65025.
                    double red_t = (byte_red_topPixel * generatorPosition[childValues + i]) / 65025.0;
                    double green_t = (byte_green_topPixel * generatorPosition[childValues + i]) / 65025.0;
                    double blue_t = (byte_blue_topPixel * generatorPosition[childValues + i]) / 65025.0;
                    double alpha_t = (byte_alpha_topPixel * generatorPosition[childValues + i]) / 65025.0;

                    if (alpha_t <= 0d)// don't touch if top layer is invisible
                        continue;

                    // The bottom pixel is the packed int this iteration rewrites.
                    byte_alpha = (dataDisposed[generatorToken + i] >> 24) & 0xff;
                    byte_red = (dataDisposed[generatorToken + i] >> 16) & 0xff;
                    byte_green = (dataDisposed[generatorToken + i] >> 8) & 0xff;
                    byte_blue = dataDisposed[generatorToken + i] & 0xff;

                    double red_b = byte_red / 255.0;
                    double green_b = byte_green / 255.0;
                    double blue_b = byte_blue / 255.0;

                    int byte_alpha_notZero;

                    // Zero bottom alpha is replaced by 1 only for the divisor, as in the first
                    // overload.
                    if (byte_alpha == 0)
                        byte_alpha_notZero = 1;
                    else
                        byte_alpha_notZero = byte_alpha;

                    double alpha_b = byte_alpha_notZero / 255.0;

                    // A separate masked copy is needed: overwriting byte_alpha_topPixel as the
                    // first overload does would carry one pixel's mask into all later pixels,
                    // since the constant is not unpacked again.
                    int byte_alpha_maskedTopPixel = byte_alpha_topPixel;
                    if (generatorPosition[childValues + i] < 255)
                    {
                        // Alpha 255 with mask 64 gives (16320 + 255) >> 8 = 64.
                        byte_alpha_maskedTopPixel = (byte)((byte_alpha_maskedTopPixel * generatorPosition[childValues + i] + 255) >> 8);
                    }

                    #region red
                    // The three-branch per-channel blend repeats the first overload unchanged.
                    if ((2.0d * red_t) < alpha_t)
                    {
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t)) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * red_b) <= alpha_b)
                    {
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t) * (3d - (8.0d * red_b / alpha_b))) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        // The Sqrt branch needs no guard against a negative input, because red_b
                        // and alpha_b are never negative.
                        red = red_b * alpha_t + ((System.Math.Sqrt(red_b / alpha_b) * alpha_b) - red_b) * ((2.0d * red_t) - alpha_t) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    #endregion red

                    #region green
                    if ((2.0d * green_t) < alpha_t)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t)) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * green_b) <= alpha_b)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t) * (3d - (8.0d * green_b / alpha_b))) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        green = green_b * alpha_t + ((System.Math.Sqrt(green_b / alpha_b) * alpha_b) - green_b) * ((2.0d * green_t) - alpha_t) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    #endregion green

                    #region blue
                    if ((2.0d * blue_t) < alpha_t)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t)) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * blue_b) <= alpha_b)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t) * (3d - (8.0d * blue_b / alpha_b))) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        blue = blue_b * alpha_t + ((System.Math.Sqrt(blue_b / alpha_b) * alpha_b) - blue_b) * ((2.0d * blue_t) - alpha_t) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    #endregion blue

                    // Clamping to 0 to 1 before scaling keeps the byte cast in range; negative
                    // results become 0 and results above 1 become 255.
                    byte_red = (byte)(Math.Min(1.0d, Math.Max(0.0d, red)) * 255 + 0.5);
                    byte_green = (byte)(Math.Min(1.0d, Math.Max(0.0d, green)) * 255 + 0.5);
                    byte_blue = (byte)(Math.Min(1.0d, Math.Max(0.0d, blue)) * 255 + 0.5);
                    // Uses the masked copy, so the constant alpha stays intact for the next pixel.
                    byte_alpha = (byte)(byte_alpha_maskedTopPixel + byte_alpha - ((byte_alpha_maskedTopPixel * byte_alpha + 255) >> 8));

                    // Written back in the same alpha-highest layout it was read in.
                    dataDisposed[generatorToken + i] = (byte_alpha << 24) + (byte_red << 16) + (byte_green << 8) + byte_blue;
                }
            }
        }

        /// <summary>
        /// Byte RGBA destination and source, four bytes per pixel in the order red, green, blue,
        /// alpha, so pixel i starts at offset + (i &lt;&lt; 2), that is 4 × i. The mask is still
        /// one byte per pixel at childName + i.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                int byte_red, byte_green, byte_blue, byte_alpha;
                int byte_red_topPixel, byte_green_topPixel, byte_blue_topPixel, byte_alpha_topPixel;
                double red = 0, green = 0, blue = 0;


                for (int i = 0; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] == 0)
                        continue;

                    // The order here is red first and alpha last, unlike the int overloads, where
                    // alpha is the highest byte.
                    byte_red_topPixel = lockList[generatorPosition+(i<<2)];
                    byte_green_topPixel = lockList[generatorPosition+(i<<2)+1];
                    byte_blue_topPixel = lockList[generatorPosition+(i<<2)+2];
                    byte_alpha_topPixel = lockList[generatorPosition+(i<<2)+3];

                    // Top channels are scaled by the mask into 0 to 1 exactly as in the int
                    // overloads.
                    double red_t = (byte_red_topPixel * childValues[childName + i]) / 65025.0;
                    double green_t = (byte_green_topPixel * childValues[childName + i]) / 65025.0;
                    double blue_t = (byte_blue_topPixel * childValues[childName + i]) / 65025.0;
                    double alpha_t = (byte_alpha_topPixel * childValues[childName + i]) / 65025.0;

                    if (alpha_t <= 0d)// don't touch if top layer is invisible
                        continue;

                    // The bottom pixel is read from the same four-byte slot that the results are
                    // written back to.
                    byte_red = dataDisposed[generatorToken + (i<<2)];
                    byte_green = dataDisposed[generatorToken + (i<<2)+1];
                    byte_blue = dataDisposed[generatorToken + (i<<2)+2];
                    byte_alpha = dataDisposed[generatorToken + (i<<2)+3];

                    double red_b = byte_red / 255.0;
                    double green_b = byte_green / 255.0;
                    double blue_b = byte_blue / 255.0;

                    int byte_alpha_notZero;

                    // The divisor guard for a zero bottom alpha is the same as in the int
                    // overloads.
                    if (byte_alpha == 0)
                        byte_alpha_notZero = 1;
                    else
                        byte_alpha_notZero = byte_alpha;

                    double alpha_b = byte_alpha_notZero / 255.0;

                    if (childValues[childName + i] < 255)
                    {
                        // Overwriting is harmless here because the top alpha is read again from
                        // lockList for each pixel.
                        byte_alpha_topPixel = (byte)((byte_alpha_topPixel * childValues[childName + i] + 255) >> 8);
                    }

                    #region red
                    // Branch tests and formulas match the int overloads; only the way pixels are
                    // read and written differs.
                    if ((2.0d * red_t) < alpha_t)
                    {
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t)) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * red_b) <= alpha_b)
                    {
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t) * (3d - (8.0d * red_b / alpha_b))) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        red = red_b * alpha_t + ((System.Math.Sqrt(red_b / alpha_b) * alpha_b) - red_b) * ((2.0d * red_t) - alpha_t) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    #endregion red

                    #region green
                    if ((2.0d * green_t) < alpha_t)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t)) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * green_b) <= alpha_b)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t) * (3d - (8.0d * green_b / alpha_b))) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        green = green_b * alpha_t + ((System.Math.Sqrt(green_b / alpha_b) * alpha_b) - green_b) * ((2.0d * green_t) - alpha_t) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    #endregion green

                    #region blue
                    if ((2.0d * blue_t) < alpha_t)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t)) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * blue_b) <= alpha_b)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t) * (3d - (8.0d * blue_b / alpha_b))) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        blue = blue_b * alpha_t + ((System.Math.Sqrt(blue_b / alpha_b) * alpha_b) - blue_b) * ((2.0d * blue_t) - alpha_t) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    #endregion blue

                    // Each channel is clamped and rounded to the nearest byte, as in the int
                    // overloads.
                    byte_red = (byte)(Math.Min(1.0d, Math.Max(0.0d, red)) * 255 + 0.5);
                    byte_green = (byte)(Math.Min(1.0d, Math.Max(0.0d, green)) * 255 + 0.5);
                    byte_blue = (byte)(Math.Min(1.0d, Math.Max(0.0d, blue)) * 255 + 0.5);
                    // Union alpha, computed with the masked top alpha.
                    byte_alpha = (byte)(byte_alpha_topPixel + byte_alpha - ((byte_alpha_topPixel * byte_alpha + 255) >> 8));

                    // Each channel goes back to its own byte; the casts lose nothing because each
                    // value was already reduced to 0 to 255.
                    dataDisposed[generatorToken + (i<<2)] = (byte)byte_red;
                    dataDisposed[generatorToken + (i<<2)+1] = (byte)byte_green;
                    dataDisposed[generatorToken + (i<<2)+2] = (byte)byte_blue;
                    dataDisposed[generatorToken + (i<<2)+3] = (byte)byte_alpha;
                }
            }
        }


        /// <summary>
        /// Byte RGBA destination with a constant top colour; the constant is still packed as an int
        /// with alpha highest, even though the destination stores alpha last.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, byte[] generatorPosition, int childValues)
        {
            {
                int byte_red, byte_green, byte_blue, byte_alpha;
                int byte_red_topPixel, byte_green_topPixel, byte_blue_topPixel, byte_alpha_topPixel;
                double red = 0, green = 0, blue = 0;

                //constant top layer
                byte_alpha_topPixel = (lockList >> 24) & 0xff;
                // Unpacked once before the loop and only read inside it.
                byte_red_topPixel = (lockList >> 16) & 0xff;
                byte_green_topPixel = (lockList >> 8) & 0xff;
                byte_blue_topPixel = lockList & 0xff;


                for (int i = 0; i < messageEnabled; i++)
                {
                    // Mask array is generatorPosition, starting at childValues, as in the int
                    // constant overload.
                    if (generatorPosition[childValues + i] == 0)
                        continue;

                    // The constant channels are scaled by each pixel's mask into 0 to 1.
                    double red_t = (byte_red_topPixel * generatorPosition[childValues + i]) / 65025.0;
                    double green_t = (byte_green_topPixel * generatorPosition[childValues + i]) / 65025.0;
                    double blue_t = (byte_blue_topPixel * generatorPosition[childValues + i]) / 65025.0;
                    double alpha_t = (byte_alpha_topPixel * generatorPosition[childValues + i]) / 65025.0;

                    if (alpha_t <= 0d) // don't touch if top layer is invisible
                        continue;

                    // The destination pixel occupies bytes 4i to 4i + 3 from generatorToken.
                    byte_red = dataDisposed[generatorToken + (i<<2)];
                    byte_green = dataDisposed[generatorToken + (i<<2)+1];
                    byte_blue = dataDisposed[generatorToken + (i<<2)+2];
                    byte_alpha = dataDisposed[generatorToken + (i<<2)+3];

                    double red_b = byte_red / 255.0;
                    double green_b = byte_green / 255.0;
                    double blue_b = byte_blue / 255.0;

                    int byte_alpha_notZero;

                    // Zero bottom alpha becomes 1 only for the divisor.
                    if (byte_alpha == 0)
                        byte_alpha_notZero = 1;
                    else
                        byte_alpha_notZero = byte_alpha;

                    double alpha_b = byte_alpha_notZero / 255.0;

                    // A per-pixel masked copy keeps the constant alpha unchanged across
                    // iterations, as in the int constant overload.
                    int byte_alpha_maskedTopPixel = byte_alpha_topPixel;
                    if (generatorPosition[childValues + i] < 255)
                    {
                        byte_alpha_maskedTopPixel = (byte)((byte_alpha_maskedTopPixel * generatorPosition[childValues + i] + 255) >> 8);
                    }

                    #region red
                    // Same three-branch blend as the other overloads.
                    if ((2.0d * red_t) < alpha_t)
                    {
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t)) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * red_b) <= alpha_b)
                    {
                        red = red_b * (alpha_t + (1d - (red_b / alpha_b)) * ((2.0d * red_t) - alpha_t) * (3d - (8.0d * red_b / alpha_b))) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        red = red_b * alpha_t + ((System.Math.Sqrt(red_b / alpha_b) * alpha_b) - red_b) * ((2.0d * red_t) - alpha_t) + (red_t * (1.0d - alpha_b)) + red_b * (1.0d - alpha_t);
                    }
                    #endregion red

                    #region green
                    if ((2.0d * green_t) < alpha_t)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t)) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * green_b) <= alpha_b)
                    {
                        green = green_b * (alpha_t + (1d - (green_b / alpha_b)) * ((2.0d * green_t) - alpha_t) * (3d - (8.0d * green_b / alpha_b))) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        green = green_b * alpha_t + ((System.Math.Sqrt(green_b / alpha_b) * alpha_b) - green_b) * ((2.0d * green_t) - alpha_t) + (green_t * (1.0d - alpha_b)) + green_b * (1.0d - alpha_t);
                    }
                    #endregion green

                    #region blue
                    if ((2.0d * blue_t) < alpha_t)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t)) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else if ((8.0d * blue_b) <= alpha_b)
                    {
                        blue = blue_b * (alpha_t + (1d - (blue_b / alpha_b)) * ((2.0d * blue_t) - alpha_t) * (3d - (8.0d * blue_b / alpha_b))) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    else
                    {
                        blue = blue_b * alpha_t + ((System.Math.Sqrt(blue_b / alpha_b) * alpha_b) - blue_b) * ((2.0d * blue_t) - alpha_t) + (blue_t * (1.0d - alpha_b)) + blue_b * (1.0d - alpha_t);
                    }
                    #endregion blue

                    // Clamp to 0 to 1, scale to 255 and round half up.
                    byte_red = (byte)(Math.Min(1.0d, Math.Max(0.0d, red)) * 255 + 0.5);
                    byte_green = (byte)(Math.Min(1.0d, Math.Max(0.0d, green)) * 255 + 0.5);
                    byte_blue = (byte)(Math.Min(1.0d, Math.Max(0.0d, blue)) * 255 + 0.5);
                    // Union alpha from the masked copy.
                    byte_alpha = (byte)(byte_alpha_maskedTopPixel + byte_alpha - ((byte_alpha_maskedTopPixel * byte_alpha + 255) >> 8));

                    // Written back red, green, blue, alpha, the same order they were read.
                    dataDisposed[generatorToken + (i<<2)] = (byte)byte_red;
                    dataDisposed[generatorToken + (i<<2)+1] = (byte)byte_green;
                    dataDisposed[generatorToken + (i<<2)+2] = (byte)byte_blue;
                    dataDisposed[generatorToken + (i<<2)+3] = (byte)byte_alpha;
                }
            }
        }
    }

    /// <summary>
    /// Holds red, green, blue and alpha as doubles, plus alpha_notZero, the same set of values the
    /// ViewAddin overloads keep in locals.
    /// </summary>
    class DiskSerializer
    {
        internal double red;
        internal double green;
        internal double blue;
        internal double alpha;
        internal double alpha_notZero;
    }
}
