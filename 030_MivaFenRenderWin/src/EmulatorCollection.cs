/*
 * Colour-space helpers for blending. The floating-point protected methods convert RGB in 0–1 to
 * HSL with a 0–1 hue and back. They also compute a 0.30/0.59/0.11 weighted luminance, pull
 * out-of-range channels back toward that luminance, and shift a colour to a target luminance.
 * `BatchBuildWindow` chains the HSL conversions to combine one colour's hue with another's
 * saturation and lightness. The static byte methods do luminance and saturation transfers in
 * integer 16.16 fixed point, with clipping back into 0–255.
 */
namespace MivaFen.Render.Win
{
    internal class EmulatorCollection : BitmapManager
    {
        public EmulatorCollection()
        {
        }

        /// <summary>
        /// Converts r, g, b in 0–1 to hue (0–1, as degrees/360), saturation and lightness. The
        /// results come back through the three `out` parameters in that order.
        /// </summary>
        protected void FormatReference(double previousMessage, double wrapperInitialized, double fontCollection, out double handlerDisposed, out double windowCollection, out double uriLength)
        {
            double minColor = System.Math.Min(previousMessage, System.Math.Min(wrapperInitialized, fontCollection));
            double maxColor = System.Math.Max(previousMessage, System.Math.Max(wrapperInitialized, fontCollection));

            handlerDisposed = 0d;
            // Lightness is computed as half the sum, and the saturation formula chosen below
            // depends on this value.
            uriLength = (maxColor + minColor) / 2d;

            // Equal channels mean a grey, which gets hue 0 and saturation 0. This also avoids
            // dividing by a zero delta below.
            if (maxColor == minColor)
            {
                handlerDisposed = 0d;
                windowCollection = 0d;
            }
            else
            {
                double delta = maxColor - minColor;
                // Saturation divides the range by the sum or by 2 minus the sum, depending on
                // lightness. For example, r = 1, g = 0.5, b = 0 gives lightness 0.5 and saturation
                // 1.
                if (uriLength <= 0.5d)
                    windowCollection = delta / (maxColor + minColor);
                else
                    windowCollection = delta / (2d - maxColor - minColor);

                // These tests are not exclusive. When two channels tie for the maximum, the later
                // assignment wins.
                if (maxColor == previousMessage)
                {
                    // C# `%` keeps the sign of the dividend. For example, r = 1, g = 0, b = 0.5
                    // gives −0.5 % 6 = −0.5, which is −30°, and the step below turns that into
                    // 330°.
                    handlerDisposed = 60d * ((wrapperInitialized - fontCollection) / delta % 6d);
                }

                if (maxColor == wrapperInitialized)
                    handlerDisposed = 60d * ((fontCollection - previousMessage) / delta + 2d);

                if (maxColor == fontCollection)
                    handlerDisposed = 60d * ((previousMessage - wrapperInitialized) / delta + 4d);

                if (handlerDisposed < 0d)
                    handlerDisposed = handlerDisposed + 360d;

                // The hue is scaled from degrees to 0–1, so 30° becomes about 0.083.
                handlerDisposed = handlerDisposed / 360.0;
            }
        }

        /// <summary>
        /// Converts hue (0–1), saturation and lightness to three bytes. Each byte is rounded by
        /// adding 0.5 before the cast.
        /// </summary>
        protected void UnregisterPartition(double previousMessage, double wrapperInitialized, double fontCollection, out byte handlerDisposed, out byte windowCollection, out byte uriLength)
        {
            // Zero saturation gives a grey in which every channel equals lightness · 255, rounded.
            if (wrapperInitialized == 0)
            {
                handlerDisposed = windowCollection = uriLength = (byte)(fontCollection * 255 + 0.5);
                return;
            }

            // `box` is the upper bound of the channel values and `p` is the lower bound. For
            // example, lightness 0.5 with saturation 1 gives box = 1 and p = 0.
            double box = fontCollection < 0.5 ? fontCollection * (1 + wrapperInitialized) : fontCollection + wrapperInitialized - fontCollection * wrapperInitialized;

            double p = 2 * fontCollection - box;

            // Each channel is given its own one-third hue offset, as in the usual formula.
            handlerDisposed = (byte)(RebuildXmlFile(p, box, previousMessage + 1.0 / 3.0) * 255 + 0.5);
            windowCollection = (byte)(RebuildXmlFile(p, box, previousMessage) * 255 + 0.5);
            uriLength = (byte)(RebuildXmlFile(p, box, previousMessage - 1.0 / 3.0) * 255 + 0.5);
        }

        /// <summary>
        /// After wrapping, the range tests select the segment of the hue curve for the channel.
        /// </summary>
        private double RebuildXmlFile(double previousMessage, double wrapperInitialized, double fontCollection)
        {
            // As the value is wrapped around the first or the last hue, we must wrap it back
            if (fontCollection < 0.0)
                fontCollection += 1.0;
            if (fontCollection > 1.0)
                fontCollection -= 1.0;

            // The four ranges give a rising ramp, a plateau at the upper bound, a falling ramp,
            // and the lower bound. Only a single wrap is applied, which covers the ±1/3 offsets
            // added to a hue in 0–1.
            if (fontCollection < 1.0 / 6.0)
            {
                return previousMessage + (wrapperInitialized - previousMessage) * 6 * fontCollection;
            }
            if (fontCollection < 0.5)
            {
                return wrapperInitialized;
            }
            if (fontCollection < 2.0 / 3.0)
            {
                return previousMessage + (wrapperInitialized - previousMessage) * (2.0 / 3.0 - fontCollection) * 6;
            }
            return previousMessage;
        }

        /// <summary>
        /// Weighted luminance. The weights sum to 1, so a grey keeps its own value.
        /// </summary>
        protected double RemoveContext(double previousMessage, double wrapperInitialized, double fontCollection)
        {
            return 0.30 * previousMessage + 0.59 * wrapperInitialized + 0.11 * fontCollection;
        }

        /// <summary>
        /// Pulls r, g, b toward their luminance so that a channel below 0 or above 1 lands on that
        /// bound, while the luminance stays unchanged. Channels already inside 0–1 pass through
        /// unchanged.
        /// </summary>
        protected void BuildSelection(double previousMessage, double wrapperInitialized, double fontCollection, out double handlerDisposed, out double windowCollection, out double uriLength)
        {
            double lumosity = RemoveContext(previousMessage, wrapperInitialized, fontCollection);
            double minColor = System.Math.Min(previousMessage, System.Math.Min(wrapperInitialized, fontCollection));
            double maxColor = System.Math.Max(previousMessage, System.Math.Max(wrapperInitialized, fontCollection));

            handlerDisposed = previousMessage;
            windowCollection = wrapperInitialized;
            uriLength = fontCollection;

            // For example, (−0.2, 0.5, 0.5) has luminance 0.29. Scaling by 0.29/0.49 moves red to
            // 0 and green and blue to about 0.41.
            if (minColor < 0)
            {
                handlerDisposed = lumosity + (previousMessage - lumosity) * lumosity / (lumosity - minColor);
                windowCollection = lumosity + (wrapperInitialized - lumosity) * lumosity / (lumosity - minColor);
                uriLength = lumosity + (fontCollection - lumosity) * lumosity / (lumosity - minColor);
                return;
            }

            // This is reached only when no channel is negative, because the branch above returns
            // early.
            if (maxColor > 1)
            {
                handlerDisposed = lumosity + (previousMessage - lumosity) * (1 - lumosity) / (maxColor - lumosity);
                windowCollection = lumosity + (wrapperInitialized - lumosity) * (1 - lumosity) / (maxColor - lumosity);
                uriLength = lumosity + (fontCollection - lumosity) * (1 - lumosity) / (maxColor - lumosity);
            }

        }

        /// <summary>
        /// Sets a colour's luminance by adding the same difference to every channel. It then clips
        /// through `BuildSelection`, and the results come back in its `out` parameters.
        /// </summary>
        protected void QuoteRegistry(double previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, out double windowCollection, out double uriLength, out double captionEnabled)
        {
            double lumosity = handlerDisposed - RemoveContext(previousMessage, wrapperInitialized, fontCollection);
            previousMessage += lumosity;
            wrapperInitialized += lumosity;
            fontCollection += lumosity;

            BuildSelection(previousMessage, wrapperInitialized, fontCollection, out windowCollection, out uriLength, out captionEnabled);
        }

        /// <summary>
        /// Returns the spread between the largest and smallest channel.
        /// </summary>
        protected double UncheckConfig(double previousMessage, double wrapperInitialized, double fontCollection)
        {
            double minColor = System.Math.Min(previousMessage, System.Math.Min(wrapperInitialized, fontCollection));
            double maxColor = System.Math.Max(previousMessage, System.Math.Max(wrapperInitialized, fontCollection));

            return maxColor - minColor;
        }

        /// <summary>
        /// Converts both byte colours to HSL, then rebuilds a colour from the second colour's hue
        /// with the first colour's saturation and lightness.
        /// </summary>
        protected void BatchBuildWindow(byte previousMessage, byte wrapperInitialized, byte fontCollection, byte handlerDisposed, byte windowCollection, byte uriLength, out byte captionEnabled, out byte dataInitialized, out byte namesMap)
        {
            double hue, saturation, luminosity;

            FormatReference((double)previousMessage / 255, (double)wrapperInitialized / 255, (double)fontCollection / 255, out hue, out saturation, out luminosity);

            double suppHue, suppSaturation, suppLuminosity;

            FormatReference((double)handlerDisposed / 255, (double)windowCollection / 255, (double)uriLength / 255, out suppHue, out suppSaturation,
                            out suppLuminosity);

            UnregisterPartition(suppHue, saturation, luminosity, out captionEnabled, out dataInitialized, out namesMap);
        }

        /// <summary>
        /// Same operation as `InsertDisk`, with the two colours swapped: the second triple becomes
        /// the base and the first triple supplies the luminance.
        /// </summary>
        internal static void ClearStub(byte previousMessage, byte wrapperInitialized, byte fontCollection, byte handlerDisposed, byte windowCollection, byte uriLength, out byte captionEnabled, out byte dataInitialized, out byte namesMap)
        {
            InsertDisk(handlerDisposed, windowCollection, uriLength, previousMessage, wrapperInitialized, fontCollection, out captionEnabled, out dataInitialized, out namesMap);
        }

        /// <summary>
        /// Gives the first colour the luminance of the second in integer maths. The weights 77, 151
        /// and 28 sum to 256, and adding 128 rounds before the shift.
        /// </summary>
        internal static void InsertDisk(byte previousMessage, byte wrapperInitialized, byte fontCollection, byte handlerDisposed, byte windowCollection, byte uriLength, out byte captionEnabled, out byte dataInitialized, out byte namesMap)
        {
            int lumA = ((handlerDisposed - previousMessage) * 77 + (windowCollection - wrapperInitialized) * 151 + (uriLength - fontCollection) * 28 + 128) >> 8;

            // Check overflow and clipping
            int newR = previousMessage + lumA;
            int newG = wrapperInitialized + lumA;
            int newB = fontCollection + lumA;

            int k;
            // The sums fall between −255 and 510, and in that range bit 0x100 is set exactly when
            // a value is below 0 or above 255.
            if (((newR | newG | newB) & 0x100) != 0)
            {
                int lumB = (handlerDisposed * 77 + windowCollection * 151 + uriLength * 28 + 128) >> 8;
                if (lumA > 0)
                {
                    int maximum = System.Math.Max(newR, System.Math.Max(newG, newB));
                    // `k` is a 16.16 factor that pulls the channels toward `lumB` until the
                    // largest one reaches 255. Colour (250, 100, 100) given the luminance of (200,
                    // 200, 200) first becomes (305, 155, 155). With k = 34328 it ends as (255,
                    // 176, 176).
                    k = ((255 - lumB) << 16) / (maximum - lumB);
                }
                else
                {
                    int minimum = System.Math.Min(newR, System.Math.Min(newG, newB));
                    // When the luminance is falling, the factor is chosen so that the smallest
                    // channel lands on 0 instead.
                    k = (lumB << 16) / (lumB - minimum);
                }
                // Adding 0x8000 rounds the 16.16 product before the arithmetic shift. Negative
                // products round toward negative infinity.
                newR = lumB + ((newR - lumB) * k + 0x8000 >> 16);
                newG = lumB + ((newG - lumB) * k + 0x8000 >> 16);
                newB = lumB + ((newB - lumB) * k + 0x8000 >> 16);
            }

            // This final clamp catches rounding that leaves a channel at 256.
            if (newR > 255)
                newR = 255;
            captionEnabled = (byte)newR;
            if (newG > 255)
                newG = 255;
            dataInitialized = (byte)newG;
            if (newB > 255)
                newB = 255;
            namesMap = (byte)newB;
        }

        /// <summary>
        /// Gives the first colour the channel spread of the second colour while keeping the first
        /// colour's luminance. The work is done in 16.16 fixed point.
        /// </summary>
        internal static void ListMethod(byte previousMessage, byte wrapperInitialized, byte fontCollection, byte handlerDisposed, byte windowCollection, byte uriLength, out byte captionEnabled, out byte dataInitialized, out byte namesMap)
        {
            int srcMin = System.Math.Min(previousMessage, System.Math.Min(wrapperInitialized, fontCollection));
            int srcMax = System.Math.Max(previousMessage, System.Math.Max(wrapperInitialized, fontCollection));
            // A grey first colour has no spread to scale, so all three outputs take its green
            // byte.
            if (srcMin == srcMax)
            {
                captionEnabled = wrapperInitialized;
                dataInitialized = wrapperInitialized;
                namesMap = wrapperInitialized;
                return;
            }

            int hue;
            int dstMin = System.Math.Min(handlerDisposed, System.Math.Min(windowCollection, uriLength));
            // `q` is the ratio of the second colour's spread to the first's, in 16.16. For
            // example, (200, 100, 100) with (0, 0, 255) gives (255 << 16) / 100 = 167116.
            int q = ((System.Math.Max(handlerDisposed, System.Math.Max(windowCollection, uriLength)) - dstMin) << 16) / (srcMax - srcMin);

            // `hue` actually holds the first colour's luminance (130 in the example), and the
            // channels are scaled around it. The example first gives (308, 54, 54).
            hue = previousMessage * 77 + wrapperInitialized * 151 + fontCollection * 28 + 128 >> 8;
            int newR = hue + ((previousMessage - hue) * q + 0x8000 >> 16);
            int newG = hue + ((wrapperInitialized - hue) * q + 0x8000 >> 16);
            int newB = hue + ((fontCollection - hue) * q + 0x8000 >> 16);

            // On overflow, k1 is the factor that would bring the minimum to 0 and k2 the one that
            // would bring the maximum to 255. The smaller factor satisfies both bounds. In the
            // example k2 = 46022, which gives (255, 77, 77).
            if (((newR | newG | newB) & 0x100) != 0)
            {
                // Clipping and overflow detection
                int newMinimum = System.Math.Min(newR, System.Math.Min(newG, newB));
                int newMaximum = System.Math.Max(newR, System.Math.Max(newG, newB));

                int k1, k2;
                if (newMinimum < 0)
                {
                    k1 = (hue << 16) / (hue - newMinimum);
                }
                else
                    k1 = 65536;

                if (newMaximum > 255)
                {
                    k2 = ((255 - hue) << 16) / (newMaximum - hue);
                }
                else
                    k2 = 65536;

                q = System.Math.Min(k1, k2);

                newR = hue + ((newR - hue) * q + 0x8000 >> 16);
                newG = hue + ((newG - hue) * q + 0x8000 >> 16);
                newB = hue + ((newB - hue) * q + 0x8000 >> 16);
            }

            // The clamp after the rescale only trims rounding that overshoots 255.
            if (newR > 255)
                newR = 255;
            captionEnabled = (byte)newR;
            if (newG > 255)
                newG = 255;
            dataInitialized = (byte)newG;
            if (newB > 255)
                newB = 255;
            namesMap = (byte)newB;
        }
    }
}
