/*
 * Composites source pixels onto a destination buffer under a coverage mask with integer arithmetic
 * and the lighten blend: each channel keeps the larger of source times destination alpha and
 * destination times source alpha, plus the share each layer shows where the other is transparent.
 * It overrides the same ten DriveResolver entry points as ConditionSettings over the same layouts,
 * in array-source and single-color forms, but does not halve the source alpha. Every product of
 * two bytes is scaled back to 0..255 with (x*y+0xFF)>>8, colors are premultiplied by their alpha
 * before the lighten step, and where the destination stores alpha the result is the union Sa + Da
 * - Sa*Da.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields, so a call works only on its arguments.
    /// </summary>
    internal class SymbolSettings : DriveResolver
    {
        public SymbolSettings()
        {
        }
        /// <summary>
        /// Lightens packed ARGB source ints from cancelID at versionPosition onto ARGB ints in
        /// activeOptions at parentFilter, with pathSet at namesInstance as the mask. Worked case,
        /// source red 200 alpha 128 with mask 255 over destination red 50 alpha 255: premultiplied
        /// source red is (25600+255)&gt;&gt;8 = 100, destination red (12750+255)&gt;&gt;8 = 50, the
        /// sum Max(25500, 6400) + 100*0 + 50*127 + 255 = 32105 shifts to 125, and alpha becomes 128
        /// + 255 - 128 = 255.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {

            byte alpha, green, blue;
            byte overflowAlpha, overflowRed, overflowGreen, overflowBlue;
            byte alphaAlpha, alphaRed, alphaGreen, alphaBlue;

            byte alphaInv;
            for (int j = 0; j < messageCount; j++)
            { 
                if (pathSet[namesInstance + j] != 0)
                {
                    overflowAlpha = (byte)((cancelID[versionPosition + j] >> 24) & 0xFF);
                    overflowRed = (byte)((cancelID[versionPosition + j] >> 16) & 0xFF);
                    overflowGreen = (byte)((cancelID[versionPosition + j] >> 8) & 0xFF);
                    overflowBlue = (byte)((cancelID[versionPosition + j]) & 0xFF);

                    // Mask 0xFF skips the scaling because (a*255+0xFF)>>8 equals a for every byte
                    // a, so the result would be the same.
                    if (pathSet[namesInstance + j] < 0xFF)
                    {
                        overflowAlpha = (byte)((overflowAlpha * pathSet[namesInstance + j] + 0xFF) >> 8);
                    }

                    // Only a source alpha of 0 fails this test: any nonzero alpha times a nonzero
                    // mask plus 0xFF reaches 256.
                    if (overflowAlpha != 0)
                    {

                        // Source channels are premultiplied by the masked alpha, overwriting the
                        // unpacked values, which are re-read for the next pixel.
                        overflowRed = (byte)((overflowRed * overflowAlpha + 0xFF) >> 8);
                        overflowGreen = (byte)((overflowGreen * overflowAlpha + 0xFF) >> 8);
                        overflowBlue = (byte)((overflowBlue * overflowAlpha + 0xFF) >> 8);
                        // The destination int is unpacked with its alpha in alphaAlpha, while the
                        // variable named alpha holds bits 16 to 23, the red byte.
                        alphaAlpha = (byte)((activeOptions[(parentFilter + j)] >> 24) & 0xFF);
                        alpha = (byte)((activeOptions[(parentFilter + j)] >> 16) & 0xFF);
                        green = (byte)((activeOptions[(parentFilter + j)] >> 8) & 0xFF);
                        blue = (byte)((activeOptions[(parentFilter + j)]) & 0xFF);


                        // Destination channels premultiplied by the destination alpha.
                        alphaRed = (byte)((alpha * alphaAlpha + 0xFF) >> 8);
                        alphaGreen = (byte)((green * alphaAlpha + 0xFF) >> 8);
                        alphaBlue = (byte)((blue * alphaAlpha + 0xFF) >> 8);
                        // The complements of both alphas weight the part of each layer the other
                        // leaves uncovered; an opaque destination makes alphaInv 0.
                        alphaInv = (byte)(0xFF - alphaAlpha);
                        byte overflowAlphaInv = (byte)(0xFF - overflowAlpha);

                        // Addition binds tighter than >>, so the whole sum including the 0xFF
                        // rounding term is shifted, dividing by 256.
                        alpha = (byte)(Math.Max(overflowRed * alphaAlpha, alphaRed * overflowAlpha) + overflowRed * alphaInv + alphaRed * overflowAlphaInv + 0xFF >> 8);
                        green = (byte)(Math.Max(overflowGreen * alphaAlpha, alphaGreen * overflowAlpha) + overflowGreen * alphaInv + alphaGreen * overflowAlphaInv + 0xFF >> 8);
                        blue = (byte)(Math.Max(overflowBlue * alphaAlpha, alphaBlue * overflowAlpha) + overflowBlue * alphaInv + alphaBlue * overflowAlphaInv + 0xFF >> 8);
                        // Union of the two alphas with the product rounded the same way; 128 over
                        // 0 gives 128 + 0 - ((0+255)>>8) = 128.
                        alphaAlpha = (byte)(overflowAlpha + alphaAlpha - ((overflowAlpha * alphaAlpha + 0xFF) >> 8));
                        // Repacked as ARGB into the slot it was read from.
                        activeOptions[(parentFilter + j)] = (alphaAlpha << 24) + (alpha << 16) + (green << 8) + blue;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the ARGB lighten: cancelID is one packed ARGB color with its red,
        /// green and blue split once before the loop, and versionPosition at pathSet is the mask.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha, green, blue;
            byte overflowAlpha;
            byte overflowRed = (byte)((cancelID >> 16) & 0xFF), overflowGreen = (byte)((cancelID >> 8) & 0xFF), overflowBlue = (byte)((cancelID) & 0xFF);
            byte premultipliedRed, premultipliedGreen, premultipliedBlue;
            byte alphaAlpha, alphaRed, alphaGreen, alphaBlue;
            byte alphaInv;
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    // Alpha is re-read from cancelID for each pixel because the mask step below
                    // overwrites overflowAlpha.
                    overflowAlpha = (byte)((cancelID >> 24) & 0xFF);
                    if (versionPosition[pathSet + j] < 0xFF)
                    {
                        overflowAlpha = (byte)((overflowAlpha * versionPosition[pathSet + j] + 0xFF) >> 8);
                    }

                    if (overflowAlpha != 0)
                    {

                        // Premultiplied values go into separate variables so the unscaled color
                        // bytes stay ready for the next pixel.
                        premultipliedRed = (byte)((overflowRed * overflowAlpha + 0xFF) >> 8);
                        premultipliedGreen = (byte)((overflowGreen * overflowAlpha + 0xFF) >> 8);
                        premultipliedBlue = (byte)((overflowBlue * overflowAlpha + 0xFF) >> 8);
                        alphaAlpha = (byte)((activeOptions[(parentFilter + j)] >> 24) & 0xFF);
                        alpha = (byte)((activeOptions[(parentFilter + j)] >> 16) & 0xFF);
                        green = (byte)((activeOptions[(parentFilter + j)] >> 8) & 0xFF);
                        blue = (byte)((activeOptions[(parentFilter + j)]) & 0xFF);


                        alphaRed = (byte)((alpha * alphaAlpha + 0xFF) >> 8);
                        alphaGreen = (byte)((green * alphaAlpha + 0xFF) >> 8);
                        alphaBlue = (byte)((blue * alphaAlpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alphaAlpha);
                        byte overflowAlphaInv = (byte)(0xFF - overflowAlpha); 

                        // Same lighten sum as the array overload, shifted as a whole by 8.
                        alpha = (byte)(Math.Max(premultipliedRed * alphaAlpha, alphaRed * overflowAlpha) + premultipliedRed * alphaInv + alphaRed * overflowAlphaInv + 0xFF >> 8);
                        green = (byte)(Math.Max(premultipliedGreen * alphaAlpha, alphaGreen * overflowAlpha) + premultipliedGreen * alphaInv + alphaGreen * overflowAlphaInv + 0xFF >> 8);
                        blue = (byte)(Math.Max(premultipliedBlue * alphaAlpha, alphaBlue * overflowAlpha) + premultipliedBlue * alphaInv + alphaBlue * overflowAlphaInv + 0xFF >> 8);
                        alphaAlpha = (byte)(overflowAlpha + alphaAlpha - ((overflowAlpha * alphaAlpha + 0xFF) >> 8));
                        activeOptions[(parentFilter + j)] = (alphaAlpha << 24) + (alpha << 16) + (green << 8) + blue;
                    }
                }
            }
        }
        /// <summary>
        /// Lightens four-byte groups ordered red, green, blue, alpha: source group j at
        /// versionPosition + 4*j, destination group j at parentFilter + 4*j, mask byte j at
        /// namesInstance + j. The destination alpha is read from byte 3 and updated by union, like
        /// the ARGB form.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha, red, green, blue;
            byte overflowAlpha, overflowRed, overflowGreen, overflowBlue;
            byte alphaRed, alphaGreen, alphaBlue;
            byte alphaInv;
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    overflowRed = cancelID[versionPosition + 0 + 4 * j + 0];
                    overflowGreen = cancelID[versionPosition + 0 + 4 * j + 1];
                    overflowBlue = cancelID[versionPosition + 0 + 4 * j + 2];
                    overflowAlpha = cancelID[versionPosition + 0 + 4 * j + 3];

                    // Mask scaling is skipped at 0xFF because it would return the alpha unchanged.
                    if (pathSet[namesInstance + j] < 0xFF)
                    {
                        overflowAlpha = (byte)((overflowAlpha * pathSet[namesInstance + j] + 0xFF) >> 8);
                    }

                    if (overflowAlpha != 0)
                    {

                        // The source bytes are overwritten with their premultiplied values; they
                        // are read again from cancelID for the next pixel.
                        overflowRed = (byte)((overflowRed * overflowAlpha + 0xFF) >> 8);
                        overflowGreen = (byte)((overflowGreen * overflowAlpha + 0xFF) >> 8);
                        overflowBlue = (byte)((overflowBlue * overflowAlpha + 0xFF) >> 8);
                        red = (activeOptions[((parentFilter)+0 + 4 * j + 0)]);
                        green = (activeOptions[((parentFilter)+0 + 4 * j + 1)]);
                        blue = (activeOptions[((parentFilter)+0 + 4 * j + 2)]); ;
                        alpha = (activeOptions[((parentFilter)+0 + 4 * j + 3)]);


                        // Destination channels premultiplied by the destination alpha byte.
                        alphaRed = (byte)((red * alpha + 0xFF) >> 8);
                        alphaGreen = (byte)((green * alpha + 0xFF) >> 8);
                        alphaBlue = (byte)((blue * alpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alpha);
                        byte overflowAlphaInv = (byte)(0xFF - overflowAlpha);

                        // With a fully transparent destination, alpha and alphaRed are 0, so red
                        // reduces to (overflowRed*255 + 0xFF)>>8, the premultiplied source red
                        // itself.
                        red = (byte)(Math.Max(overflowRed * alpha, alphaRed * overflowAlpha) + overflowRed * alphaInv + alphaRed * overflowAlphaInv + 0xFF >> 8);
                        green = (byte)(Math.Max(overflowGreen * alpha, alphaGreen * overflowAlpha) + overflowGreen * alphaInv + alphaGreen * overflowAlphaInv + 0xFF >> 8);
                        blue = (byte)(Math.Max(overflowBlue * alpha, alphaBlue * overflowAlpha) + overflowBlue * alphaInv + alphaBlue * overflowAlphaInv + 0xFF >> 8);
                        // Union of alphas; 128 over 128 gives 256 - ((16384+255)>>8) = 256 - 64 =
                        // 192.
                        alpha = (byte)(overflowAlpha + alpha - ((overflowAlpha * alpha + 0xFF) >> 8)); 
                        activeOptions[((parentFilter) + 0 + 4 * j + 0)] = red;
                        activeOptions[((parentFilter) + 0 + 4 * j + 1)] = green;
                        activeOptions[((parentFilter) + 0 + 4 * j + 2)] = blue;
                        activeOptions[((parentFilter) + 0 + 4 * j + 3)] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the four-byte lighten: the three color bytes of cancelID are split
        /// once, its alpha is re-read for each pixel, and versionPosition at pathSet is the mask.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha;
            byte overflowAlpha;
            byte alphaGreen, alphaBlue;
            byte alphaInv;
            byte overflowBlue = (byte)((cancelID) & 0xFF);
            byte alphaRed;
            byte overflowRed = (byte)((cancelID >> 16) & 0xFF), overflowGreen = (byte)((cancelID >> 8) & 0xFF);
            byte premultipliedRed, premultipliedGreen, premultipliedBlue;
            byte red;
            byte blue;
            byte green;

            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    // Reset each pixel because the mask scaling overwrites overflowAlpha.
                    overflowAlpha = (byte)((cancelID >> 24) & 0xFF);
                    if (versionPosition[pathSet + j] < 0xFF)
                    {
                        overflowAlpha = (byte)((overflowAlpha * versionPosition[pathSet + j] + 0xFF) >> 8);
                    }

                    if (overflowAlpha != 0)
                    {
                        // Separate premultiplied variables keep the split color bytes intact
                        // across pixels.
                        premultipliedRed = (byte)((overflowRed * overflowAlpha + 0xFF) >> 8);
                        premultipliedGreen = (byte)((overflowGreen * overflowAlpha + 0xFF) >> 8);
                        premultipliedBlue = (byte)((overflowBlue * overflowAlpha + 0xFF) >> 8);

                        red = (activeOptions[((parentFilter)+0 + 4 * j + 0)]);
                        green = (activeOptions[((parentFilter)+0 + 4 * j + 1)]);
                        blue = (activeOptions[((parentFilter)+0 + 4 * j + 2)]); ;
                        alpha = (activeOptions[((parentFilter)+0 + 4 * j + 3)]);


                        alphaRed = (byte)((red * alpha + 0xFF) >> 8);
                        alphaGreen = (byte)((green * alpha + 0xFF) >> 8);
                        alphaBlue = (byte)((blue * alpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alpha);
                        byte overflowAlphaInv = (byte)(0xFF - overflowAlpha);

                        red = (byte)(Math.Max(premultipliedRed * alpha, alphaRed * overflowAlpha) + premultipliedRed * alphaInv + alphaRed * overflowAlphaInv + 0xFF >> 8);
                        green = (byte)(Math.Max(premultipliedGreen * alpha, alphaGreen * overflowAlpha) + premultipliedGreen * alphaInv + alphaGreen * overflowAlphaInv + 0xFF >> 8);
                        blue = (byte)(Math.Max(premultipliedBlue * alpha, alphaBlue * overflowAlpha) + premultipliedBlue * alphaInv + alphaBlue * overflowAlphaInv + 0xFF >> 8);
                        // Union of source and destination alpha, written to byte 3 with the
                        // channels.
                        alpha = (byte)(overflowAlpha + alpha - ((overflowAlpha * alpha + 0xFF) >> 8)); 
                        activeOptions[((parentFilter) + 0 + 4 * j + 0)] = red;
                        activeOptions[((parentFilter) + 0 + 4 * j + 1)] = green;
                        activeOptions[((parentFilter) + 0 + 4 * j + 2)] = blue;
                        activeOptions[((parentFilter) + 0 + 4 * j + 3)] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Lightens four-byte R,G,B,A source groups onto three-byte R,G,B destination groups,
        /// source pixel j at 4*j and destination pixel j at 3*j. The destination is treated as
        /// opaque by fixing alpha at 255, and no alpha is written back.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha = 255;
            byte overflowAlpha, overflowRed, overflowGreen, overflowBlue;
            byte alphaRed, alphaGreen, alphaBlue;
            byte alphaInv;
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    overflowRed = cancelID[versionPosition + 0 + 4 * j + 0];
                    overflowGreen = cancelID[versionPosition + 0 + 4 * j + 1];
                    overflowBlue = cancelID[versionPosition + 0 + 4 * j + 2];
                    overflowAlpha = cancelID[versionPosition + 0 + 4 * j + 3];

                    if (pathSet[namesInstance + j] < 0xFF)
                    {
                        overflowAlpha = (byte)((overflowAlpha * pathSet[namesInstance + j] + 0xFF) >> 8);
                    }

                    if (overflowAlpha != 0)
                    {
                        overflowRed = (byte)((overflowRed * overflowAlpha + 0xFF) >> 8);
                        overflowGreen = (byte)((overflowGreen * overflowAlpha + 0xFF) >> 8);
                        overflowBlue = (byte)((overflowBlue * overflowAlpha + 0xFF) >> 8);
                        var red = (activeOptions[(parentFilter + 3 * j + 0)]);
                        var green = (activeOptions[(parentFilter + 3 * j + 1)]);
                        var blue = (activeOptions[(parentFilter + 3 * j + 2)]);


                        // With alpha 255, (c*255+0xFF)>>8 returns c, so the destination channels
                        // pass through unchanged, and alphaInv is 0, dropping the source-only
                        // term.
                        alphaRed = (byte)((red * alpha + 0xFF) >> 8);
                        alphaGreen = (byte)((green * alpha + 0xFF) >> 8);
                        alphaBlue = (byte)((blue * alpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alpha);
                        byte overflowAlphaInv = (byte)(0xFF - overflowAlpha); 

                        // Premultiplied source 100 with alpha 128 over destination 200: Max(25500,
                        // 25600) + 0 + 200*127 + 255 = 51255, shifted to 200, so a brighter
                        // destination channel survives.
                        red = (byte)(Math.Max(overflowRed * alpha, alphaRed * overflowAlpha) + overflowRed * alphaInv + alphaRed * overflowAlphaInv + 0xFF >> 8);
                        green = (byte)(Math.Max(overflowGreen * alpha, alphaGreen * overflowAlpha) + overflowGreen * alphaInv + alphaGreen * overflowAlphaInv + 0xFF >> 8);
                        blue = (byte)(Math.Max(overflowBlue * alpha, alphaBlue * overflowAlpha) + overflowBlue * alphaInv + alphaBlue * overflowAlphaInv + 0xFF >> 8);
                        // Only three bytes are written per pixel, matching the three-byte stride.
                        activeOptions[(parentFilter + 3 * j + 0)] = red;
                        activeOptions[(parentFilter + 3 * j + 1)] = green;
                        activeOptions[(parentFilter + 3 * j + 2)] = blue;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the three-byte lighten: cancelID's color bytes are split once, its
        /// alpha is re-read each pixel because the mask step overwrites it, and versionPosition at
        /// pathSet is the mask.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha = 255;
            byte overflowAlpha, overflowRed, overflowGreen, overflowBlue;
            byte premultipliedRed, premultipliedGreen, premultipliedBlue;
            byte alphaRed, alphaGreen, alphaBlue;
            byte alphaInv;
            overflowRed = (byte)((cancelID >> 16) & 0xFF);
            overflowGreen = (byte)((cancelID >> 8) & 0xFF);
            overflowBlue = (byte)((cancelID) & 0xFF);
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    overflowAlpha = (byte)((cancelID >> 24) & 0xFF);
                    if (versionPosition[pathSet + j] < 0xFF)
                    {
                        overflowAlpha = (byte)((overflowAlpha * versionPosition[pathSet + j] + 0xFF) >> 8);
                    }

                    if (overflowAlpha != 0)
                    {
                        // Kept apart from the split color bytes so those stay unscaled for later
                        // pixels.
                        premultipliedRed = (byte)((overflowRed * overflowAlpha + 0xFF) >> 8);
                        premultipliedGreen = (byte)((overflowGreen * overflowAlpha + 0xFF) >> 8);
                        premultipliedBlue = (byte)((overflowBlue * overflowAlpha + 0xFF) >> 8);

                        var red = (activeOptions[(parentFilter + 3 * j + 0)]);
                        var green = (activeOptions[(parentFilter + 3 * j + 1)]);
                        var blue = (activeOptions[(parentFilter + 3 * j + 2)]);

                        alphaRed = (byte)((red * alpha + 0xFF) >> 8);
                        alphaGreen = (byte)((green * alpha + 0xFF) >> 8);
                        alphaBlue = (byte)((blue * alpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alpha);
                        byte overflowAlphaInv = (byte)(0xFF - overflowAlpha); 
                        red = (byte)(Math.Max(premultipliedRed * alpha, alphaRed * overflowAlpha) + premultipliedRed * alphaInv + alphaRed * overflowAlphaInv + 0xFF >> 8);
                        green = (byte)(Math.Max(premultipliedGreen * alpha, alphaGreen * overflowAlpha) + premultipliedGreen * alphaInv + alphaGreen * overflowAlphaInv + 0xFF >> 8);
                        blue = (byte)(Math.Max(premultipliedBlue * alpha, alphaBlue * overflowAlpha) + premultipliedBlue * alphaInv + alphaBlue * overflowAlphaInv + 0xFF >> 8);
                        activeOptions[(parentFilter + 3 * j + 0)] = red;
                        activeOptions[(parentFilter + 3 * j + 1)] = green;
                        activeOptions[(parentFilter + 3 * j + 2)] = blue;
                    }
                }
            }
        }
        /// <summary>
        /// Lightens two-byte source pairs onto one byte per destination pixel; alphaAlphaOverflow
        /// is fixed at 255 so the destination byte is treated as an opaque value. In this method
        /// alphaAlpha holds the source value from byte 0 and alphaRed the source alpha from byte 1.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte alphaAlpha, alphaRed, alphaInv;
            var alphaAlphaOverflow = 255;
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    alphaAlpha = cancelID[versionPosition + 2 * j + 0];
                    alphaRed = cancelID[versionPosition + 2 * j + 1];

                    // Mask scaling of the source alpha, skipped at 0xFF where it would change
                    // nothing.
                    if (pathSet[namesInstance + j] < 0xFF)
                    {
                        alphaRed = (byte)((alphaRed * pathSet[namesInstance + j] + 0xFF) >> 8);
                    }

                    if (alphaRed != 0 /* 100% transparent coverage */)
                    {
                        // Source value premultiplied by the masked source alpha.
                        alphaAlpha = (byte)((alphaAlpha * alphaRed + 0xFF) >> 8);

                        alpha = (activeOptions[parentFilter + j]);
                        // Multiplying by 255 this way returns the input, so a2 equals the
                        // destination byte.
                        var a2 = ((alpha * alphaAlphaOverflow + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alphaRed);
                        // Always 0 because alphaAlphaOverflow is never changed, so the
                        // alphaAlpha*alphaInvAlpha term adds nothing.
                        byte alphaInvAlpha = (byte)(0xFF - alphaAlphaOverflow);
                        // The whole sum is shifted; value 200 with alpha 255 and mask 255 over 50
                        // gives Max(51000, 12750) + (0 + 0 + 255) = 51255, shifted to 200.
                        alpha = (byte)(Math.Max(alphaAlpha * alphaAlphaOverflow,  a2 * alphaRed) + (alphaAlpha * alphaInvAlpha + (a2 * alphaInv) + 0xFF) >> 8);

                        activeOptions[(parentFilter + j)] = alpha;
                    }

                }
            }
        }
        /// <summary>
        /// Single-color form: the low byte of cancelID is the value and bits 8 to 15 the alpha;
        /// versionPosition at pathSet is the mask and the destination is one byte per pixel,
        /// treated as opaque.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha;
            byte alphaAlpha, alphaRed = (byte)((cancelID >> 8) & 0xFF), alphaInv;
            byte alphaAlphaAlpha = (byte)((cancelID) & 0xFF);
            var alphaAlphaOverflow = 255;
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    // Reset for each pixel because the mask scaling below overwrites alphaRed.
                    alphaRed = (byte)((cancelID >> 8) & 0xFF);

                    if (versionPosition[pathSet + j] < 0xFF)
                    {
                        alphaRed = (byte)((alphaRed * versionPosition[pathSet + j] + 0xFF) >> 8);
                    }

                    if (alphaRed != 0 /* 100% transparent coverage */)
                    {
                        // Value premultiplied by the masked alpha.
                        alphaAlpha = (byte)((alphaAlphaAlpha * alphaRed + 0xFF) >> 8);

                        alpha = (activeOptions[parentFilter + j]);
                        var a2 = ((alpha * alphaAlphaOverflow + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alphaRed);
                        byte alphaInvAlpha = (byte)(0xFF - alphaAlphaOverflow);
                        // Same lighten sum as the array overload; with alphaInvAlpha 0 only the
                        // Max and destination-only terms remain.
                        alpha = (byte)(Math.Max(alphaAlpha * alphaAlphaOverflow, a2 * alphaRed) + (alphaAlpha * alphaInvAlpha + a2 * alphaInv + 0xFF) >> 8);

                        activeOptions[parentFilter + j] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Lightens two-byte source pairs onto two-byte destination pairs, byte 0 a value and byte
        /// 1 its alpha in both, with the destination alpha updated by union. Here alphaAlpha is the
        /// source value and alphaRed the masked source alpha.
        /// </summary>
        internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte alphaAlpha, alphaRed, alphaInv;
             
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {

                    alphaAlpha = cancelID[versionPosition + 2 * j + 0];
                    alphaRed = cancelID[versionPosition + 2 * j + 1];

                    if (pathSet[namesInstance + j] < 0xFF)
                    {
                        alphaRed = (byte)((alphaRed * pathSet[namesInstance + j] + 0xFF) >> 8);
                    }

                    if (alphaRed != 0)
                    {

                        // Source value premultiplied by the masked source alpha.
                        alphaAlpha = (byte)((alphaAlpha * alphaRed + 0xFF) >> 8);

                        var alphaAlphaAlpha = (byte)((activeOptions[((parentFilter)+2 * j + 0)]));
                        alpha = (byte)((activeOptions[((parentFilter) + 2 * j + 1)])); 
                        // Destination value premultiplied by its own alpha.
                        var a2 = (byte)((alphaAlphaAlpha * alpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alphaRed);
                        // Complements weight the part of each layer the other leaves uncovered.
                        byte alphaInvAlpha = (byte)(0xFF - alpha);
                        // Lightens the values; the whole sum including 0xFF is shifted by 8.
                        alphaAlphaAlpha = (byte)(Math.Max(alphaAlpha * alpha, a2 * alphaRed) + (alphaAlpha * alphaInvAlpha + a2 * alphaInv + 0xFF) >> 8);
                        // Alpha union; 128 over 128 gives 256 - 64 = 192.
                        alpha = (byte)(alphaRed + alpha - ((alphaRed * alpha + 0xFF) >> 8));
                        activeOptions[((parentFilter)+2 * j + 0)] = alphaAlphaAlpha;
                        activeOptions[((parentFilter)+2 * j + 1)] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the value/alpha lighten: value in the low byte of cancelID, alpha
        /// in bits 8 to 15, mask in versionPosition at pathSet.
        /// </summary>
        internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            byte alpha;
            byte alphaAlpha, alphaRed = (byte)((cancelID >> 8) & 0xFF), alphaInv;
            byte alphaAlphaAlpha = (byte)((cancelID) & 0xFF);
             
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    // Reset each pixel because the mask scaling overwrites alphaRed.
                    alphaRed = (byte)((cancelID >> 8) & 0xFF);
                    if (versionPosition[pathSet + j] < 0xFF)
                    {
                        alphaRed = (byte)((alphaRed * versionPosition[pathSet + j] + 0xFF) >> 8);
                    }

                    if (alphaRed != 0)
                    {
                        // Color value premultiplied by the masked alpha.
                        alphaAlpha = (byte)((alphaAlphaAlpha * alphaRed + 0xFF) >> 8);
                        var alphaAlphaAlphaAlpha = (byte)((activeOptions[(parentFilter + 2 * j + 0)]));
                        alpha = (byte)((activeOptions[(parentFilter + 2 * j + 1)])); 
                        var a2 = (byte)((alphaAlphaAlphaAlpha * alpha + 0xFF) >> 8);
                        alphaInv = (byte)(0xFF - alphaRed);
                        byte alphaInvAlpha = (byte)(0xFF - alpha);
                        // Same lighten sum as the array overload, shifted as a whole.
                        alphaAlphaAlphaAlpha = (byte)(Math.Max(alphaAlpha * alpha, a2 * alphaRed) + (alphaAlpha * alphaInvAlpha + a2 * alphaInv + 0xFF) >> 8);
                        // Union of masked source alpha and destination alpha, rounded the same
                        // way.
                        alpha = (byte)(alphaRed + alpha - ((alphaRed * alpha + 0xFF) >> 8)); 
                        activeOptions[(parentFilter + 2 * j + 0)] = alphaAlphaAlphaAlpha;
                        activeOptions[(parentFilter + 2 * j + 1)] = alpha;
                    }
                }
            }
        }
    }
}
