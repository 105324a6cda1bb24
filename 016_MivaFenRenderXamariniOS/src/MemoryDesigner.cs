/*
 * Static fixed-point helpers for 8-bit colour channels, where a product is divided by 256 with a
 * shift or by 255 with rounding in CheckQueue. InsertProject, DeploySymbol and FindPath build
 * their blend formulas on CheckQueue. The three-colour methods take separate R, G, B integers as
 * two triples. BatchBuildCondition moves one triple to the luminance of the other, and RemoveStub
 * gives one triple the channel spread of another. RegisterDatabase and ExitFunction chain these
 * with the triples swapped.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    ///     A collection of 32bit pixel format operations.
    /// </summary>
    internal class MemoryDesigner
    {
        public MemoryDesigner()
        {
        }

        /// <summary>
        /// Stretches a 0 to 255 value to 0 to 256 so a later shift by 8 keeps full strength: 255
        /// gives 256, 127 stays 127 and 128 gives 129.
        /// </summary>
        internal static int QuoteCommand(int uriCount)
        {
            return uriCount + (uriCount >> 7);
        }

        /// <summary>
        /// Scales by a weight out of 256; a weight of 256 returns the value unchanged.
        /// </summary>
        internal static int GeneratePackage(int uriCount, int pathToken)
        {
            return (uriCount*pathToken) >> 8;
        }

        /// <summary>
        /// Sum of two values, each scaled by its own weight out of 256.
        /// </summary>
        internal static int ResolveClient(int uriCount, int pathToken, int filterLength, int variableToken)
        {
            return ((uriCount*pathToken) >> 8) + ((filterLength*variableToken) >> 8);
        }

        /// <summary>
        /// Takes two packed 32-bit colours and a weight for each; each byte channel is weighted and
        /// summed on its own, and the byte cast keeps only the low 8 bits when a sum passes 255.
        /// </summary>
        internal static int UpdateWindow(int uriCount, int pathToken, int filterLength, int variableToken)
        {
            // Sums the color components separately
            byte i1 = (byte) (((((uriCount >> 24) & 0xFF)*pathToken) >> 8) +
                      ((((filterLength >> 24) & 0xFF)*variableToken) >> 8));

            byte i2 = (byte) (((((uriCount >> 16) & 0xFF)*pathToken) >> 8) +
                      ((((filterLength >> 16) & 0xFF)*variableToken) >> 8));

            byte i3 = (byte) (((((uriCount >> 8) & 0xFF)*pathToken) >> 8) +
                      ((((filterLength >> 8) & 0xFF)*variableToken) >> 8));

            byte i4 = (byte) ((((uriCount & 0xFF)*pathToken) >> 8) + (((filterLength & 0xFF)*variableToken) >> 8));

            return (i1 << 24) + (i2 << 16) + (i3 << 8) + i4;
        }

        /// <summary>
        /// Same arithmetic as UpdateWindow, channel for channel.
        /// </summary>
        internal static int RebuildBitmap(int uriCount, int pathToken, int filterLength, int variableToken)
        {
            // Sums the color components separately
            byte i1 = (byte) (((((uriCount >> 24) & 0xFF)*pathToken) >> 8) +
                      ((((filterLength >> 24) & 0xFF)*variableToken) >> 8));

            byte i2 = (byte) (((((uriCount >> 16) & 0xFF)*pathToken) >> 8) +
                      ((((filterLength >> 16) & 0xFF)*variableToken) >> 8));

            byte i3 = (byte) (((((uriCount >> 8) & 0xFF)*pathToken) >> 8) +
                      ((((filterLength >> 8) & 0xFF)*variableToken) >> 8));

            byte i4 = (byte) ((((uriCount & 0xFF)*pathToken) >> 8) + (((filterLength & 0xFF)*variableToken) >> 8));

            return (i1 << 24) + (i2 << 16) + (i3 << 8) + i4;
        }

        internal static int SplitServer(int uriCount, int pathToken, int filterLength)
        {
            // Linear interpolation from pathToken toward uriCount with weight filterLength out of
            // 256: weight 0 gives pathToken, 256 gives uriCount and 128 the midpoint.
            return ((uriCount - pathToken)*filterLength + (pathToken << 8)) >> 8;
        }

        internal static int CheckQueue(int uriCount, int pathToken)
        {
            // Rounded product divided by 255 without a division: 255 * 255 gives t = 65153, then
            // (65153 + 254) >> 8 = 255, and 128 * 255 gives 128.
            int t = uriCount*pathToken + 128;
            return ((t + (t >> 8)) >> 8);
        }

        internal static int InsertProject(int uriCount, int pathToken)
        {
            // Computes a + b - a*b/255, which stays within 255 for inputs in 0 to 255 and returns
            // 255 when either input is 255.
            return uriCount + pathToken - CheckQueue(uriCount, pathToken);
        }

        internal static int DeploySymbol(int uriCount, int pathToken)
        {
            // Doubles pathToken; at 127 or less it multiplies uriCount by 2 * pathToken / 255, and
            // above that it applies InsertProject with 2 * pathToken - 255, so both halves give
            // about uriCount near 128.
            int backgroundOpacity2 = pathToken << 1;

            if (pathToken <= 127)
                return CheckQueue(uriCount, backgroundOpacity2);
            return InsertProject(uriCount, backgroundOpacity2 - 255);
        }

        internal static int FindToolbox(int uriCount, int pathToken)
        {
            // With pathToken inverted, the result is uriCount * 255 / (255 - pathToken), rounded;
            // uriCount = 50 and pathToken = 155 give (25500 + 100) / 200 = 128.
            pathToken = 0xFF - pathToken;

            if (uriCount == 0)
                return 0;

            // Clamps to 255 once the quotient would reach 255, which also covers pathToken = 255,
            // where the divisor would be zero.
            if (uriCount >= pathToken)
                return 0xFF;

            return (510*uriCount + pathToken)/(pathToken << 1);
        }

        internal static int SplitDatabase(int uriCount, int pathToken)
        {
            uriCount = 0xFF - uriCount;

            if (uriCount == 0)
                return 0xFF;

            // Returns 0 when the inverted uriCount is at least pathToken, which includes pathToken
            // = 0 and so keeps the division below from dividing by zero; otherwise the result is
            // 255 minus the rounded (255 - uriCount) * 255 / pathToken.
            if (uriCount >= pathToken)
                return 0;


            return 0xFF - (510*uriCount + pathToken)/(pathToken << 1);
        }

        internal static int FindPath(int uriCount, int pathToken)
        {
            // Below 128, pathToken darkens: uriCount is reduced by a product that grows as
            // pathToken falls toward 0; at 128 and above it moves uriCount toward g.
            if (pathToken < 128)
            {
                return uriCount - CheckQueue(CheckQueue(0xFF - (pathToken << 1), uriCount), 0xFF - uriCount);
            }
            else
            {
                int g;

                // For small values g is the cubic ((16x - 12)x + 4)x with x = uriCount / 255,
                // built from CheckQueue steps where 3060 and 1020 are 12 and 4 times 255;
                // otherwise g is the square root of 255 * uriCount.
                if (uriCount < 64)
                {
                    g = CheckQueue(CheckQueue((uriCount << 4) - 3060, uriCount) + 1020, uriCount);
                }
                else
                {
                    g = (int) Math.Sqrt(0xFF*uriCount);
                }

                return uriCount + CheckQueue((pathToken << 1) - 255, g - uriCount);
            }
        }

        internal static void RegisterDatabase(int uriCount, int pathToken, int filterLength, int variableToken,
            int lastWrapper,
            int captionCollection, out int outputHeader, out int messageMap, out int parentLog)
        {
            // Passes the second triple first, so the result is variableToken, lastWrapper,
            // captionCollection moved to the luminance of uriCount, pathToken, filterLength.
            BatchBuildCondition(variableToken, lastWrapper, captionCollection, uriCount, pathToken, filterLength,
                out outputHeader, out messageMap,
                out parentLog);
        }

        internal static void ExitFunction(int uriCount, int pathToken, int filterLength, int variableToken,
            int lastWrapper,
            int captionCollection, out int outputHeader, out int messageMap, out int parentLog)
        {
            int y1, y2, y3;
            // First puts the second triple at the luminance of the first, then gives that result
            // to RemoveStub with the first triple, so its spread between largest and smallest
            // channel is taken from uriCount, pathToken, filterLength.
            BatchBuildCondition(variableToken, lastWrapper, captionCollection, uriCount, pathToken, filterLength,
                out y1, out y2, out y3);
            RemoveStub(y1, y2, y3, uriCount, pathToken, filterLength, out outputHeader, out messageMap, out parentLog);
        }

        internal static void BatchBuildCondition(int uriCount, int pathToken, int filterLength, int variableToken,
            int lastWrapper,
            int captionCollection, out int outputHeader, out int messageMap, out int parentLog)
        {
            // http://en.wikipedia.org/wiki/YUV
            //   Y = 0.299 * r + 0.587 * g + 0.114 * b

            // 77/256 = 0.299
            // 151/256 = 0.587
            // 28/256 = 0.114


            int yIntensity = ((variableToken - uriCount)*77 + (lastWrapper - pathToken)*151 + (captionCollection - filterLength)*28 + 128) >> 8;

            int y1 = uriCount + yIntensity;
            int y2 = pathToken + yIntensity;
            int y3 = filterLength + yIntensity;

            // With inputs in 0 to 255 the shifted channels fall in -255 to 510, and every value in
            // that range outside 0 to 255 has bit 8 set, so one test catches both overflow and
            // underflow.
            if (((y1 | y2 | y3) & 256) != 0)
            {
                int y = (variableToken*77 + lastWrapper*151 + captionCollection*28 + 128) >> 8;

                int intensityFactor;

                if (yIntensity > 0)
                {
                    // Brighten
                    int zEdge = Math.Max(y1, Math.Max(y2, y3));

                    // Scales the spread around the target luminance y so the largest channel lands
                    // on 255; zEdge is above 255 here, so the divisor is positive.
                    intensityFactor = ((0xFF - y) << 16)/(zEdge - y);
                }
                else
                {
                    // Darken
                    int zEdge = Math.Min(y1, Math.Min(y2, y3));

                    // Scales so the smallest channel lands on 0; zEdge is below 0 here.
                    intensityFactor = (y << 16)/(y - zEdge);
                }


                // Applies the 16.16 factor, rounded by adding 32768 before the shift.
                y1 = (y + (((y1 - y)*intensityFactor + 32768) >> 16));
                y2 = (y + (((y2 - y)*intensityFactor + 32768) >> 16));
                y3 = (y + (((y3 - y)*intensityFactor + 32768) >> 16));
            }

            outputHeader = y1;
            messageMap = y2;
            parentLog = y3;
        }

        internal static void RemoveStub(int uriCount, int pathToken, int filterLength, int variableToken, int lastWrapper,
            int captionCollection, out int outputHeader,
            out int messageMap, out int parentLog)
        {
            // 1. Calculate old intensity.
            int minAmplitude = Math.Min(uriCount, Math.Min(pathToken, filterLength));
            int maxAmplitude = Math.Max(uriCount, Math.Max(pathToken, filterLength));

            // A grey first triple has no spread to scale, and this early return also keeps the
            // division below from dividing by zero.
            if (minAmplitude == maxAmplitude)
            {
                outputHeader = pathToken;
                messageMap = pathToken;
                parentLog = pathToken;
                return;
            }

            // 2. Calculate new intensity.
            int minIntensity = Math.Min(variableToken, Math.Min(lastWrapper, captionCollection));
            int oldIntensity;
            // Ratio of the second triple's spread to the first's in 16.16 fixed point; with first
            // (100, 150, 200) and second (0, 0, 50) it is 50/100, so 32768.
            int intensityFactor = (Math.Max(variableToken, Math.Max(lastWrapper, captionCollection)) - minIntensity << 16)/(maxAmplitude - minAmplitude);

            // 3. Calculate new color values.
            oldIntensity = uriCount*77 + pathToken*151 + filterLength*28 + 128 >> 8;

            // Each channel keeps its offset from the first triple's luminance, scaled by the
            // factor: continuing the example, luminance 140 gives 120, 145 and 170, a spread of
            // 50.
            int z1 = (oldIntensity + (((uriCount - oldIntensity)*intensityFactor + 32768) >> 16));
            int z2 = (oldIntensity + (((pathToken - oldIntensity)*intensityFactor + 32768) >> 16));
            int z3 = (oldIntensity + (((filterLength - oldIntensity)*intensityFactor + 32768) >> 16));

            // The same bit-8 test as in BatchBuildCondition, for any channel outside 0 to 255.
            if (((z1 | z2 | z3) & 256) != 0)
            {
                // 4.1 Calculate min and max amplitude overshoot
                int minAmplitudeOvershoot = Math.Min(z1, Math.Min(z2, z3));
                int maxAmplitudeOvershoot = Math.Max(z1, Math.Max(z2, z3));

                int minOvershootIntensityFactor;
                int maxOvershootIntensityFactor;

                if (minAmplitudeOvershoot < 0)
                {
                    minOvershootIntensityFactor = (oldIntensity << 16)/
                                                  (oldIntensity - minAmplitudeOvershoot);
                }
                else
                {
                    minOvershootIntensityFactor = 0x00010000;
                }

                if (maxAmplitudeOvershoot > 255)
                {
                    maxOvershootIntensityFactor = ((0xFF - oldIntensity) << 16)/
                                                  (maxAmplitudeOvershoot - oldIntensity);
                }
                else
                {
                    maxOvershootIntensityFactor = 0x00010000;
                }

                // Taking the smaller factor pulls both ends inside 0 to 255 while the luminance
                // stays fixed.
                intensityFactor = Math.Min(minOvershootIntensityFactor, maxOvershootIntensityFactor);

                //  4.2 Calculate new color values.

                z1 = (oldIntensity + (((z1 - oldIntensity)*intensityFactor + 32768) >> 16));
                z2 = (oldIntensity + (((z2 - oldIntensity)*intensityFactor + 32768) >> 16));
                z3 = (oldIntensity + (((z3 - oldIntensity)*intensityFactor + 32768) >> 16));
            }

            outputHeader = z1;
            messageMap = z2;
            parentLog = z3;
        }
    }
}
