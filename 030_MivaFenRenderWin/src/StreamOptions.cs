using System;
using System.Linq;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Provides HSL and luminosity helpers used when blending colors.
    /// </summary>
    internal class StreamOptions : ViewCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamOptions"/> class.
        /// </summary>
        public StreamOptions()
        {
        }

        /// <summary>
        /// Converts RGB color values to its HSL representation.
        /// </summary>
        /// <param name="reasonSet">Red color.</param>
        /// <param name="wrapperSet">Green color.</param>
        /// <param name="queryID">Blue color.</param>
        /// <param name="containerHeader">Output Hue value.</param>
        /// <param name="valuesSet">Output Saturation value.</param>
        /// <param name="dataPosition">Output Lightness.</param>
        protected void SearchQueue(double reasonSet, double wrapperSet, double queryID, out double containerHeader, out double valuesSet, out double dataPosition)
        {
            // Going by the code, maxColor receives the smallest channel and minColor the largest.
            // The formulas below use them in those roles.
            double maxColor = Math.Min(reasonSet, Math.Min(wrapperSet, queryID));
            double minColor = Math.Max(reasonSet, Math.Max(wrapperSet, queryID));

            containerHeader = 0;
            // Lightness is the mean of the largest and smallest channels. For example, channels
            // 0.2 and 0.8 give 0.5.
            dataPosition = (minColor + maxColor) / 2;

            // Gray input has no defined hue or saturation, so both are reported as 0.
            if (minColor == maxColor)
            {
                containerHeader = 0;
                valuesSet = 0;
            }
            else
            {
                // Holds the channel range, largest minus smallest, which is positive in this
                // branch.
                double difference = minColor - maxColor;

                if (dataPosition <= 0.5)
                    valuesSet = difference / (minColor + maxColor);
                else
                    valuesSet = difference / (2 - minColor - maxColor);

                // If two channels tie for largest, the later test overwrites the hue. The order
                // red, green, blue therefore decides ties.
                if (minColor == reasonSet)
                    containerHeader = 60 * (((wrapperSet - queryID) / difference) % 6);

                if (minColor == wrapperSet)
                    containerHeader = 60 * (((queryID - reasonSet) / difference) + 2);

                if (minColor == queryID)
                    containerHeader = 60 * (((reasonSet - wrapperSet) / difference) + 4);

                // Wraps a negative hue from the red branch into 0..360. For example, -30 becomes
                // 330.
                if (containerHeader < 0.0)
                    containerHeader = containerHeader + 360;

                // The hue is returned as a fraction of a turn in 0..1, not in degrees. The inverse
                // conversion expects the same form.
                containerHeader /= 360;
            }
        }

        /// <summary>
        /// Converts HSL color values to its RGB representation.
        /// </summary>
        /// <param name="reasonSet">Hue value.</param>
        /// <param name="wrapperSet">Saturation value.</param>
        /// <param name="queryID">Lightness value</param>
        /// <param name="containerHeader">Ouput Red color.</param>
        /// <param name="valuesSet">Output Green color.</param>
        /// <param name="dataPosition">Output Blue color.</param>
        protected void InsertOutline(double reasonSet, double wrapperSet, double queryID, out byte containerHeader, out byte valuesSet, out byte dataPosition)
        {
            if (wrapperSet == 0)
            {
                // Zero saturation gives gray. The +0.5 makes the byte cast round to nearest, so
                // 0.5 maps to 128.
                containerHeader = valuesSet = dataPosition = (byte)(queryID * 255d + 0.5);
            }
            else
            {
                // The upper intermediate value for lightness above or below one half. For example,
                // L=0.25 and S=1 give 0.5.
                double minColor = (queryID < 0.5) ? (queryID * (1.0 + wrapperSet)) : (queryID + wrapperSet - queryID * wrapperSet);
                {
                    double maxColor = 2.0 * queryID - minColor;

                    // Red, green and blue take the hue shifted by +1/3, 0 and -1/3 of a turn,
                    // which is 120 degrees each way.
                    containerHeader = (byte)(IncreaseStream(maxColor, minColor, reasonSet + 1.0 / 3.0) * 255d + 0.5);
                    valuesSet = (byte)(IncreaseStream(maxColor, minColor, reasonSet) * 255d + 0.5);
                    dataPosition = (byte)(IncreaseStream(maxColor, minColor, reasonSet - 1.0 / 3.0) * 255d + 0.5);
                }
            }
        }

        /// <summary>
        /// Computes one RGB component from the intermediate HSL values.
        /// </summary>
        /// <param name="reasonSet">Lower intermediate value.</param>
        /// <param name="wrapperSet">Upper intermediate value.</param>
        /// <param name="queryID">Hue value.</param>
        /// <returns>The color component value.</returns>
        private double IncreaseStream(double reasonSet, double wrapperSet, double queryID)
        {
            // Only one wrap is applied, so the hue must stay within -1..2 for the result to land
            // in 0..1.
            if (queryID < 0.0)
                queryID += 1.0d;

            if (queryID > 1.0)
                queryID -= 1.0d;

            // This is a piecewise ramp. It rises over the first sixth, holds the upper value to
            // one half, falls until two thirds, and then holds the lower value.
            if (queryID < 1.0 / 6.0)
                return reasonSet + ((wrapperSet - reasonSet) * 6.0 * queryID);
            else if (queryID < 0.5)
                return wrapperSet;
            else if (queryID < 2.0 / 3.0)
                return (reasonSet + (wrapperSet - reasonSet) * ((2.0 / 3.0) - queryID) * 6.0);
            else
                return reasonSet;
        }

        /// <summary>
        /// Calculates the Photoshop luminosity value of a color made up of red, green & blue components.
        /// </summary>
        /// <param name="reasonSet">Red value.</param>
        /// <param name="wrapperSet">Green value.</param>
        /// <param name="queryID">Blue value.</param>
        /// <returns>The calculated Photoshop luminosity value.</returns>
        protected double ProcessResource(double reasonSet, double wrapperSet, double queryID)
        {
            // The weights 0.3, 0.59 and 0.11 sum to 1, so gray r=g=b keeps its own value as
            // luminosity.
            return 0.3 * reasonSet + 0.59 * wrapperSet + 0.11 * queryID;
        }

        /// <summary>
        /// Scales a color represented by red, green & blue values back to legal RGB space, such that the
        /// resulting color has the same luminosity value but hue & saturation values are maintained to the
        /// greatest degree possible.
        /// </summary>
        /// <param name="reasonSet">Red color.</param>
        /// <param name="wrapperSet">Green color.</param>
        /// <param name="queryID">Blue color.</param>
        /// <param name="containerHeader">Output red color.</param>
        /// <param name="valuesSet">Output Green color.</param>
        /// <param name="dataPosition">Output Blue color.</param>
        protected void DetachPane(double reasonSet, double wrapperSet, double queryID, out double containerHeader, out double valuesSet, out double dataPosition)
        {
            // The luminosity is kept fixed while the channels are pulled toward it.
            double lum = ProcessResource(reasonSet, wrapperSet, queryID);

            double minColor = Math.Min(reasonSet, Math.Min(wrapperSet, queryID));
            double maxColor = Math.Max(reasonSet, Math.Max(wrapperSet, queryID));

            containerHeader = reasonSet;
            valuesSet = wrapperSet;
            dataPosition = queryID;

            // Only one side is corrected. When a channel is negative, the channels are scaled
            // toward the luminosity so the smallest becomes 0.
            if (minColor < 0)
            {
                containerHeader = lum + (((reasonSet - lum) * lum) / (lum - minColor));
                valuesSet = lum + (((wrapperSet - lum) * lum) / (lum - minColor));
                dataPosition = lum + (((queryID - lum) * lum) / (lum - minColor));
            }
            else if (maxColor > 1)
            {
                // Scales the channels so the largest becomes exactly 1. For example, lum 0.8 and
                // max 1.2 shrink each offset from lum by 0.5.
                containerHeader = lum + (((reasonSet - lum) * (1 - lum)) / (maxColor - lum));
                valuesSet = lum + (((wrapperSet - lum) * (1 - lum)) / (maxColor - lum));
                dataPosition = lum + (((queryID - lum) * (1 - lum)) / (maxColor - lum));
            }
        }

        /// <summary>
        /// Scales a color represented by red, green & blue values back to legal RGB space such that the
        /// resulting color has a specified luminosity value, while hue & saturation values are maintained to the
        /// greatest degree possible.
        /// </summary>
        /// <param name="reasonSet">Red color.</param>
        /// <param name="wrapperSet">Green color.</param>
        /// <param name="queryID">Blue color.</param>
        /// <param name="containerHeader">Luminosity value to which to adjust.</param>
        /// <param name="valuesSet">Output red color.</param>
        /// <param name="dataPosition">Output green color.</param>
        /// <param name="messageMap">Output blue color.</param>
        protected void ReplaceEmulator(double reasonSet, double wrapperSet, double queryID, double containerHeader, out double valuesSet, out double dataPosition, out double messageMap)
        {
            // A uniform shift of all channels changes luminosity by the same amount, because the
            // weights sum to 1. The result is then clipped back into range.
            double tmp = containerHeader - ProcessResource(reasonSet, wrapperSet, queryID);

            reasonSet += tmp;
            wrapperSet += tmp;
            queryID += tmp;

            DetachPane(reasonSet, wrapperSet, queryID, out valuesSet, out dataPosition, out messageMap);
        }

        /// <summary>
        /// Computes the range (amount between lowest & highest color component values) of a red, green & blue color.
        /// </summary>
        /// <param name="reasonSet">Red value.</param>
        /// <param name="wrapperSet">Green value.</param>
        /// <param name="queryID">Blue value.</param>
        /// <returns>The color range value.</returns>
        protected double ReplaceMenuItem(double reasonSet, double wrapperSet, double queryID)
        {
            double minColor = Math.Min(reasonSet, Math.Min(wrapperSet, queryID));
            double maxColor = Math.Max(reasonSet, Math.Max(wrapperSet, queryID));

            return maxColor - minColor;
        }

        /// <summary>
        /// Combines the hue of the target color with the saturation and lightness of the base color.
        /// </summary>
        /// <param name="reasonSet">Red color of the base color.</param>
        /// <param name="wrapperSet">Green color of the base color.</param>
        /// <param name="queryID">Blue color of the base color.</param>
        /// <param name="containerHeader">Target Red color.</param>
        /// <param name="valuesSet">Target Green color.</param>
        /// <param name="dataPosition">Target Blue color.</param>
        /// <param name="messageMap">Output Red value.</param>
        /// <param name="colorToken">Output Green value.</param>
        /// <param name="nodeSet">Output Blue value.</param>
        protected void SaveTreeNode(byte reasonSet, byte wrapperSet, byte queryID, byte containerHeader, byte valuesSet, byte dataPosition, out byte messageMap, out byte colorToken, out byte nodeSet)
        {
            double hue;
            double sat;
            double lig;
            
            // The first colour provides the saturation and lightness. The second colour provides
            // only the hue.
            SearchQueue(reasonSet / 255.0d, wrapperSet / 255.0d, queryID / 255.0d, out hue, out sat, out lig);

            double tmp;
            double tmp2;
            double tmp3;

            SearchQueue(containerHeader / 255.0d, valuesSet / 255.0d, dataPosition / 255.0d, out tmp, out tmp2, out tmp3);
            InsertOutline(tmp, sat, lig, out messageMap, out colorToken, out nodeSet);
        }

        /// <summary>
        /// Gives the second color the luminosity of the first color, keeping its hue and saturation.
        /// </summary>
        internal static void ShowStore(byte reasonSet, byte wrapperSet, byte queryID, byte containerHeader, byte valuesSet, byte dataPosition, out byte messageMap, out byte colorToken, out byte nodeSet)
        {
            // The arguments are swapped, so the first colour supplies the luminosity and the
            // second keeps its hue and saturation.
            DisconnectView(containerHeader, valuesSet, dataPosition, reasonSet, wrapperSet, queryID, out messageMap, out colorToken, out nodeSet);
        }

        /// <summary>
        /// Gives a color in RGB form the luminosity of a second color, keeping its hue and saturation.
        /// </summary>
        /// <param name="reasonSet">Red color</param>
        /// <param name="wrapperSet">Green color.</param>
        /// <param name="queryID">Blue color.</param>
        /// <param name="containerHeader">Red color of the luminosity source.</param>
        /// <param name="valuesSet">Green color of the luminosity source.</param>
        /// <param name="dataPosition">Blue color of the luminosity source.</param>
        /// <param name="messageMap">Output Red color.</param>
        /// <param name="colorToken">Output Green color.</param>
        /// <param name="nodeSet">Output Blue color.</param>
        internal static void DisconnectView(byte reasonSet, byte wrapperSet, byte queryID, byte containerHeader, byte valuesSet, byte dataPosition, out byte messageMap, out byte colorToken, out byte nodeSet)
        {
            // The integer weights 77, 151 and 28 sum to 256 and approximate 0.3, 0.59 and 0.11 in
            // /256 fixed point. The +128 rounds the shift. The result is the luminosity difference
            // added to each channel.
            int factor = ((containerHeader - reasonSet) * 77 + (valuesSet - wrapperSet) * 151 + (dataPosition - queryID) * 28 + 128) >> 8;

            int srcR = reasonSet + factor;
            int srcG = wrapperSet + factor;
            int srcB = queryID + factor;

            int scale;

            // For values between -256 and 511, bit 8 is set exactly when a channel is above 255 or
            // below 0. This detects overflow either way with one test.
            if (((srcR | srcG | srcB) & 0x100) != 0)
            {
                int lum = (containerHeader * 77 + valuesSet * 151 + dataPosition * 28 + 128) >> 8;

                if (factor > 0)
                {
                    int max = Math.Max(srcR, Math.Max(srcG, srcB));
                    // The scale is 16.16 fixed point. For example, lum 200 and max 300 give
                    // (55<<16)/100 ≈ 0.55, so the largest channel lands on 255.
                    scale = ((255 - lum) << 16) / (max - lum);
                }
                else
                {
                    int min = Math.Min(srcR, Math.Min(srcG, srcB));
                    scale = (lum << 16) / (lum - min);
                }

                // +0x8000 rounds the 16.16 product to the nearest integer before the shift.
                srcR = lum + (((srcR - lum) * scale + 0x8000)>>16);
                srcG = lum + (((srcG - lum) * scale + 0x8000)>>16);
                srcB = lum + (((srcB - lum) * scale + 0x8000)>>16);
            }

            // Rounding can leave a channel one step above 255, so the upper bound is clamped
            // before the byte cast.
            if (srcR > 0xff)
                srcR = 0xff;
            messageMap = (byte)srcR;

            if (srcG > 0xff)
                srcG = 0xff;
            colorToken = (byte)srcG;

            if (srcB > 0xff)
                srcB = 0xff;
            nodeSet = (byte)srcB;
        }

        /// <summary>
        /// Gives a color in RGB form the saturation of a second color, keeping its hue and luminosity.
        /// </summary>
        /// <param name="reasonSet">Red color.</param>
        /// <param name="wrapperSet">Green color.</param>
        /// <param name="queryID">Blue color.</param>
        /// <param name="containerHeader">Target red color.</param>
        /// <param name="valuesSet">Target green color.</param>
        /// <param name="dataPosition">Target blue color.</param>
        /// <param name="messageMap">Output red color.</param>
        /// <param name="colorToken">Output green color.</param>
        /// <param name="nodeSet">Output blue color.</param>
        internal static void DisconnectClient(byte reasonSet, byte wrapperSet, byte queryID, byte containerHeader, byte valuesSet, byte dataPosition, out byte messageMap, out byte colorToken, out byte nodeSet)
        {
            int min = Math.Min(reasonSet, Math.Min(wrapperSet, queryID));
            int max = Math.Max(reasonSet, Math.Max(wrapperSet, queryID));

            // A gray input has no hue to carry, so a gray result is returned.
            if (min == max)
            {
                messageMap = wrapperSet;
                colorToken = wrapperSet;
                nodeSet = wrapperSet;
            }
            else
            {

                int minCol = Math.Min(containerHeader, Math.Min(valuesSet, dataPosition));
                int maxCol = Math.Max(containerHeader, Math.Max(valuesSet, dataPosition));

                // The ratio of the target colour's range to this colour's range, in 16.16. For
                // example, ranges 100 and 200 give 32768, which is 0.5.
                int scale = ((maxCol - minCol) << 16) / (max - min);

                // The same fixed-point luminosity as above. The offsets from it are scaled so
                // luminosity is preserved.
                int lum = (reasonSet * 77 + wrapperSet * 151 + queryID * 28 + 128) >> 8;

                int srcR = lum + (((reasonSet - lum) * scale + 0x8000) >> 16);
                int srcG = lum + (((wrapperSet - lum) * scale + 0x8000) >> 16);
                int srcB = lum + (((queryID - lum) * scale + 0x8000) >> 16);

                // The same bit-8 test for a channel outside 0..255 after scaling.
                if (((srcR | srcG | srcB) & 0x100) != 0)
                {
                    int scale1;
                    int scale2;
                    int minRGB = Math.Min(srcR, Math.Min(srcG, srcB));
                    int maxRGB = Math.Max(srcR, Math.Max(srcG, srcB));
                    if (minRGB < 0)
                    {
                        scale1 = (lum << 16) / (lum - minRGB);
                    }
                    else
                        scale1 = 65536;
                    if (maxRGB > 255)
                    {
                        scale2 = ((255 - lum) << 16) / (maxRGB - lum);
                    }
                    else
                        scale2 = 65536;

                    // The smaller of the two scales is taken, so both ends fit inside 0..255 at
                    // once.
                    scale = Math.Min(scale1, scale2);
                    srcR = lum + (((srcR - lum) * scale + 0x8000) >> 16);
                    srcG = lum + (((srcG - lum) * scale + 0x8000) >> 16);
                    srcB = lum + (((srcB - lum) * scale + 0x8000) >> 16);
                }

                if (srcR > 255)
                    srcR = 255;
                messageMap = (byte)srcR;

                if (srcG > 255)
                    srcG = 255;
                colorToken = (byte)srcG;

                if (srcB > 255)
                    srcB = 255;
                nodeSet = (byte)srcB;

            }
        }
    }
}
