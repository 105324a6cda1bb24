/*
 * Integer arithmetic on 0..255 colour channels. It covers scaled mixes of single values and of
 * packed 32-bit colours, interpolation, per-channel blend formulas (multiply, screen, a hard-light
 * style split, dodge, burn and a soft-light style curve), and whole-colour moves to another
 * colour's luminosity or saturation. Channel products go through AddConnection, which divides by
 * 255 with rounding, and screen, hard light and soft light build on it. Luminosity uses the
 * weights 77, 151 and 28, which sum to 256, so >> 8 yields the weighted average. All members are
 * static and share no state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    class DockingPaneEditor
    {
        /// <summary>
        /// Maps a 0..255 value onto a 0..256 factor so a later &gt;&gt; 8 keeps full scale: 255
        /// gives 256, 128 gives 129, 127 stays 127.
        /// </summary>
        internal static int ResolveVector(int value)
        {
            return value + (value >> 7);
        }
        internal static int ShowVector(int value, int factor)
        {
            return (value * factor) >> 8;
        }
        /// <summary>
        /// Each product is shifted on its own, so the sum can fall one below shifting the total:
        /// 1*128 twice gives 0 + 0, not 1.
        /// </summary>
        internal static int AttachNode(int value1, int factor1, int value2, int factor2)
        {
            return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
        }
        /// <summary>
        /// Mixes two packed colours byte by byte. The &amp; 0xFF drops the sign bits that the
        /// arithmetic shift copies in when the top byte is 128 or more. The byte cast keeps the low
        /// eight bits of each sum, which stays in range when factor1 + factor2 is at most 256.
        /// </summary>
        internal static int ProcessAction(int color1, int factor1, int color2, int factor2)
        {
            byte highByte, secondByte, thirdByte, lowByte;

            highByte = (byte)((((color1 >> 24) & 0xFF) * factor1 >> 8) + (((color2 >> 24) & 0xFF) * factor2 >> 8));
            secondByte = (byte)((((color1 >> 16) & 0xFF) * factor1 >> 8) + (((color2 >> 16) & 0xFF) * factor2 >> 8));
            thirdByte = (byte)((((color1 >> 8) & 0xFF) * factor1 >> 8) + (((color2 >> 8) & 0xFF) * factor2 >> 8));
            lowByte = (byte)(((color1 & 0xFF) * factor1 >> 8) + ((color2 & 0xFF) * factor2 >> 8));

            return (highByte << 24) + (secondByte << 16) + (thirdByte << 8) + lowByte;
        }
        internal static int SearchClient(int color1, int factor1, int color2, int factor2)
        {
            byte highByte, secondByte, thirdByte, lowByte;

            highByte = (byte)((((color1 >> 24) & 0xFF) * factor1 >> 8) + (((color2 >> 24) & 0xFF) * factor2 >> 8));
            secondByte = (byte)((((color1 >> 16) & 0xFF) * factor1 >> 8) + (((color2 >> 16) & 0xFF) * factor2 >> 8));
            thirdByte = (byte)((((color1 >> 8) & 0xFF) * factor1 >> 8) + (((color2 >> 8) & 0xFF) * factor2 >> 8));
            lowByte = (byte)(((color1 & 0xFF) * factor1 >> 8) + ((color2 & 0xFF) * factor2 >> 8));

            return (highByte << 24) + (secondByte << 16) + (thirdByte << 8) + lowByte;
        }
        /// <summary>
        /// Interpolates as backdrop + (source - backdrop) * alpha / 256; source 200, backdrop 100
        /// and alpha 128 give (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int SortQueue(int source, int backdrop, int alpha)
        {
            return (((source - backdrop) * alpha) + (backdrop << 8)) >> 8;
        }
        /// <summary>
        /// Computes a*b/255 rounded: adding 128 and then tmp &gt;&gt; 8 before the last shift
        /// approximates division by 255. 255*255 gives 65153, then (65153 + 254) &gt;&gt; 8 = 255;
        /// 128*128 gives 64.
        /// </summary>
        internal static int AddConnection(int first, int second)
        {
            int tmp = first * second + 128;
            return ((tmp + (tmp >> 8)) >> 8);
        }
        /// <summary>
        /// Screen is a + b - a*b/255, so 200 and 100 give 300 - 78 = 222.
        /// </summary>
        internal static int PrintCondition(int first, int second)
        {
            return first + second - AddConnection(first, second);
        }
        /// <summary>
        /// Hard-light style split. A source of 127 or less multiplies by 2*source. Above 127 it
        /// screens with 2*source - 255, for example 200 becomes 145, which PrintCondition consumes.
        /// </summary>
        internal static int FindView(int backdrop, int source)
        {
            int value = source << 1;

            if (source <= 127)
                return AddConnection(backdrop, value);
            else
                return PrintCondition(backdrop, value - 255);
        }
        /// <summary>
        /// Dodge returns about backdrop*255/(255 - source), rounded and capped at 255. backdrop 50
        /// with source 155 gives (25500 + 100) / 200 = 128. An inverted source of 0 is caught by
        /// backdrop &gt;= source, so the division never sees zero.
        /// </summary>
        internal static int UncheckPlugin(int backdrop, int source)
        {
            source = 255 - source;

            if (backdrop == 0)
                return 0;
            else if (backdrop >= source)
                return 255;
            else
                return (510 * backdrop + source) / (source << 1);
        }
        /// <summary>
        /// Burn mirrors UncheckPlugin on the inverted backdrop: backdrop 205 with source 100 gives
        /// 255 - (25500 + 100) / 200 = 127. A source of 0 always exits before the division.
        /// </summary>
        internal static int AddDatabase(int backdrop, int source)
        {
            backdrop = 255 - backdrop;

            if (backdrop == 0)
                return 255;
            else if (backdrop >= source)
                return 0;
            else
                return 255 - (510 * backdrop + source) / (source << 1);
        }
        /// <summary>
        /// For a source below 128 the backdrop darkens by (255 - 2*source)*b*(255 - b)/255^2;
        /// source 0 with backdrop 128 gives 128 - 64 = 64.
        /// </summary>
        internal static int EditMethod(int backdrop, int source)
        {
            if (source < 128)
                return backdrop - AddConnection(AddConnection((255 - (source << 1)), backdrop), (255 - backdrop));

            int value;

            // From 128 up the backdrop moves toward a target. Below 64 that target is a cubic in
            // backdrop built from nested AddConnection calls; otherwise it is sqrt(255*backdrop),
            // so 64 gives 127. Source 255 then gives 64 + 63 = 127.
            if (backdrop < 64)
                value = AddConnection(AddConnection((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            else
                value = (int)Math.Sqrt((double)(255 * backdrop));

            return backdrop + AddConnection((source << 1) - 255, (value - backdrop));
        }
        /// <summary>
        /// Keeps the source's hue and saturation and takes the backdrop's luminosity, by passing
        /// the source as the colour and the backdrop as CleanQueue's luminosity reference.
        /// </summary>
        internal static void SaveAspect(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
        {
            CleanQueue(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
        }
        /// <summary>
        /// Hue: moves the source to the backdrop luminosity first, then applies the backdrop
        /// saturation.
        /// </summary>
        internal static void AddMethod(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
        {
            int redTemp, greenTemp, blueTemp;

            CleanQueue(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out redTemp, out greenTemp, out blueTemp);
            // RebuildSymbol scales around the luminosity of its first three inputs, so the
            // luminosity set by CleanQueue survives this step.
            RebuildSymbol(redTemp, greenTemp, blueTemp, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
        }
        /// <summary>
        /// Shifts all channels by one amount so their weighted luminosity matches that of
        /// lumRed/lumGreen/lumBlue, then pulls stray channels back toward it.
        /// </summary>
        internal static void CleanQueue(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int drdg, cmpD, gainFactor;

            drdg = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;

            resultRed = red + drdg;
            resultGreen = green + drdg;
            resultBlue = blue + drdg;

            // With results in -255..510, bit 8 is set exactly when a channel is negative or above
            // 255, so one test covers all three channels.
            if (((resultRed | resultGreen | resultBlue) & 0x100) != 0)
            {
                cmpD = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;

                // A positive shift can only overflow above 255 and a negative one only below 0, so
                // the gain maps max to 255 or min to 0. Both divisors are non-zero. (200,0,0)
                // toward grey 128 gives drdg 68, channels (268,68,68), gain 59450 and the result
                // (255,74,74).
                if (drdg > 0)
                {
                    int max = Math.Max(resultRed, Math.Max(resultGreen, resultBlue));
                    gainFactor = ((255 - cmpD) << 16) / (max - cmpD);
                }
                else
                {
                    int min = Math.Min(resultRed, Math.Min(resultGreen, resultBlue));
                    gainFactor = (cmpD << 16) / (cmpD - min);
                }

                resultRed = cmpD + (((resultRed - cmpD) * gainFactor + 0x8000) >> 16);
                resultGreen = cmpD + (((resultGreen - cmpD) * gainFactor + 0x8000) >> 16);
                resultBlue = cmpD + (((resultBlue - cmpD) * gainFactor + 0x8000) >> 16);
            }
        }

        internal static void RebuildSymbol(int red, int green,  int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min = Math.Min(red, Math.Min(green, blue));
            int max = Math.Max(red, Math.Max(green, blue));

            // A grey input has no spread to scale, so every channel takes its value and the
            // division by max - min is avoided.
            if (min == max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
            }
            else
            {
                int minOut = Math.Min(satRed, Math.Min(satGreen, satBlue));
                int maxOut = Math.Max(satRed, Math.Max(satGreen, satBlue));
                // The gain is the ratio of output spread to input spread in 16.16 fixed point.
                // (100,50,50) with sat (200,0,0) gives 4.0 and cmpD 65, and the result is
                // (205,5,5).
                int gainFactor = ((maxOut - minOut) << 16) / (max - min);
                int cmpD, redTemp, greenTemp, blueTemp, tempMin, tempMax, outMin, outMax, outGain;

                cmpD = (red * 77 + green * 151 + blue * 28 + 128) >> 8;
                redTemp = cmpD + (((red - cmpD) * gainFactor + 0x8000) >> 16);
                greenTemp = cmpD + (((green - cmpD) * gainFactor + 0x8000) >> 16);
                blueTemp = cmpD + (((blue - cmpD) * gainFactor + 0x8000) >> 16);

                // Here both ends can overflow at once, so each side gets its own gain (65536
                // meaning 1.0 for an in-range side). The smaller gain is used so that both ends
                // fit.
                if (((redTemp | greenTemp | blueTemp) & 0x100) != 0)
                {
                    tempMin = Math.Min(redTemp, Math.Min(greenTemp, blueTemp));
                    tempMax = Math.Max(redTemp, Math.Max(greenTemp, blueTemp));

                    if (tempMin < 0)
                    {
                        outMin = (cmpD << 16) / (cmpD - tempMin);
                    }
                    else
                    {
                        outMin = 65536;
                    }

                    if (tempMax > 255)
                    {
                        outMax = ((255 - cmpD) << 16) / (tempMax - cmpD);
                    }
                    else
                    {
                        outMax = 65536;
                    }

                    outGain = Math.Min(outMin, outMax);
                    
                    redTemp = cmpD + (((redTemp - cmpD) * outGain + 0x8000) >> 16);
                    greenTemp = cmpD + (((greenTemp - cmpD) * outGain + 0x8000) >> 16);
                    blueTemp = cmpD + (((blueTemp - cmpD) * outGain + 0x8000) >> 16);
                }

                resultRed = redTemp;
                resultGreen = greenTemp;
                resultBlue = blueTemp;
            }
        }
    }
}
