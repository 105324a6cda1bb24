/*
 * Integer math for blending 8-bit color channels and packed 32-bit ARGB pixels, plus a set of
 * shared numeric constants. WindowDesigner's helpers are static and keep no state. Most
 * per-channel modes (screen, overlay, dodge, burn, soft light) build on SelectProcess, its rounded
 * product divided by 255. The triple-based methods take red, green and blue as separate ints, and
 * CheckServer chains UpdateEditor into UncheckAddin. Luminance uses the weights 77, 151 and 28,
 * which sum to 256, so a final >>8 gives a 0..255 value.
 */
namespace MivaFen.Render.Xamarin.Mac {
    using System;

    internal class WindowDesigner {
        public WindowDesigner() {
        }

        /// <summary>
        /// Maps 0..255 onto 0..256: 127 stays 127, 128 becomes 129 and 255 becomes 256, so a weight
        /// of 255 used with &gt;&gt;8 keeps a value whole.
        /// </summary>
        internal static int SearchFunction(int optionsDisposed) {
            return optionsDisposed + (optionsDisposed >> 7);
        }

        internal static int InsertToolbox(int optionsDisposed, int nextOptions) {
            return optionsDisposed * nextOptions >> 8;
        }

        internal static int BatchBuildSelection(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection) {
            var singleAlpha = optionsDisposed * nextOptions >> 8;
            var singleColor = pathMap * sessionCollection >> 8;
            return singleAlpha + singleColor;
        }

        /// <summary>
        /// Splits both packed colors into their four 8-bit channels, weights the first by
        /// nextOptions/256 and the second by sessionCollection/256, and adds them. The byte cast
        /// keeps only the low 8 bits of each sum, so a sum of 256 or more wraps instead of
        /// saturating. Shifted channels occupy separate bytes, so adding them packs the pixel, and
        /// an alpha of 128 or more makes the result negative.
        /// </summary>
        internal static int PrintStore(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection) {
            byte alpha = (byte)(((optionsDisposed >> 24 & 255) * nextOptions >> 8) + ((pathMap >> 24 & 255) * sessionCollection >> 8));
            byte red = (byte)(((optionsDisposed >> 16 & 255) * nextOptions >> 8) + ((pathMap >> 16 & 255) * sessionCollection >> 8));
            byte green = (byte)(((optionsDisposed >> 8 & 255) * nextOptions >> 8) + ((pathMap >> 8 & 255) * sessionCollection >> 8));
            byte blue = (byte)(((optionsDisposed & 255) * nextOptions >> 8) + ((pathMap & 255) * sessionCollection >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Same per-channel arithmetic as PrintStore, so it gives the same result for the same
        /// arguments.
        /// </summary>
        internal static int Attach(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection) {
            byte alpha = (byte)(((optionsDisposed >> 24 & 255) * nextOptions >> 8) + ((pathMap >> 24 & 255) * sessionCollection >> 8));
            byte red = (byte)((((optionsDisposed >> 16) & 255) * nextOptions >> 8) + (((pathMap >> 16) & 255) * sessionCollection >> 8));
            byte green = (byte)(((optionsDisposed >> 8 & 255) * nextOptions >> 8) + ((pathMap >> 8 & 255) * sessionCollection >> 8));
            byte blue = (byte)(((optionsDisposed & 255) * nextOptions >> 8) + ((pathMap & 255) * sessionCollection >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Interpolates from nextOptions toward optionsDisposed by pathMap/256. Because + binds
        /// tighter than &gt;&gt;, the whole sum is shifted: for 200, 100 and 128, (100*128 + 25600)
        /// &gt;&gt; 8 = 150.
        /// </summary>
        internal static int UpdateOptions(int optionsDisposed, int nextOptions, int pathMap) {
            var singleCapacity = ((optionsDisposed - nextOptions) * pathMap);
            return singleCapacity + (nextOptions << 8) >> 8;
        }

        /// <summary>
        /// Rounded a*b/255 without a division: adding 128, then t&gt;&gt;8, before the last shift
        /// corrects the /256. For 255*255, t is 65153, and 65153 + 254 = 65407, which &gt;&gt;8
        /// gives 255; 128*128 gives 64.
        /// </summary>
        internal static int SelectProcess(int optionsDisposed, int nextOptions) {
            int tempValue = optionsDisposed * nextOptions + 128;
            return (tempValue + (tempValue >> 8)) >> 8;
        }

        internal static int SplitAspect(int optionsDisposed, int nextOptions) {
            // Screen: a + b - a*b/255, which is 255 when either input is 255 and a when b is 0.
            return optionsDisposed + nextOptions - SelectProcess(optionsDisposed, nextOptions);
        }

        internal static int ExtractStore(int optionsDisposed, int nextOptions) {
            // Below 128 the doubled value multiplies; from 128 up the doubled value less 255
            // screens, so both stay within 0..255.
            int doubleValue = nextOptions << 1;
            if(nextOptions <= 127) {
                return WindowDesigner.SelectProcess(optionsDisposed, doubleValue);
            }
            else {
                return WindowDesigner.SplitAspect(optionsDisposed, doubleValue - 255);
            }
        }

        /// <summary>
        /// Dodge: about a*255/(255-b), rounded. The zero test comes first, so a zero base stays 0
        /// even when b is 255. Any positive base with an inverted value of 0 takes the 255 branch,
        /// so the division never sees zero. Example: 50 and 155 give (25500+100)/200 = 128.
        /// </summary>
        internal static int InsertPlugin(int optionsDisposed, int nextOptions) {
            nextOptions = 255 - nextOptions;
            if(optionsDisposed == 0) {
                return 0;
            }
            else if(optionsDisposed >= nextOptions) {
                return 255;
            }
            else {
                return ((optionsDisposed * 510) + nextOptions) / (nextOptions << 1);
            }
        }

        /// <summary>
        /// Burn, mirroring InsertPlugin on the inverted base. A base of 255 returns 255. If the
        /// inverted base is at least the blend value, including a blend of 0, the result is 0, so
        /// the divisor is positive when reached.
        /// </summary>
        internal static int ProcessPackage(int optionsDisposed, int nextOptions) {
            optionsDisposed = 255 - optionsDisposed;
            if(optionsDisposed == 0) {
                return 255;
            }
            else if(optionsDisposed >= nextOptions) {
                return 0;
            }
            else {
                return 255 - (((optionsDisposed * 510) + nextOptions) / (nextOptions << 1));
            }
        }

        /// <summary>
        /// A blend below 128 darkens the base by a*(255-2b)*(255-a), each product divided by 255.
        /// From 128 up, the base moves toward a curve value by (2b-255)/255. The curve is the
        /// truncated sqrt(255*a) for bases from 64 (64 gives 127) and nested SelectProcess products
        /// below that.
        /// </summary>
        internal static int DetachContext(int optionsDisposed, int nextOptions) {
            if(nextOptions < 128) {
                return optionsDisposed - WindowDesigner.SelectProcess(WindowDesigner.SelectProcess((255 - (nextOptions << 1)), optionsDisposed), (255 - optionsDisposed));
            }
            else {
                int resultValue;
                if(optionsDisposed < 64) {
                    resultValue = WindowDesigner.SelectProcess(WindowDesigner.SelectProcess((optionsDisposed << 4) - 12, optionsDisposed) + 4, optionsDisposed);
                }
                else {
                    resultValue = (int)Math.Sqrt(255d * optionsDisposed);
                }

                return optionsDisposed + WindowDesigner.SelectProcess((nextOptions << 1) - 255, (resultValue - optionsDisposed));
            }
        }

        /// <summary>
        /// Passes the triples swapped into UpdateEditor, so the result is the second triple shifted
        /// to the luminance of the first.
        /// </summary>
        internal static void RebuildDirectory(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection, int captionList, int currentUrl, out int currentCaption, out int firstTimer, out int containerLength) {
            UpdateEditor(sessionCollection, captionList, currentUrl, optionsDisposed, nextOptions, pathMap, out currentCaption, out firstTimer, out containerLength);
        }

        /// <summary>
        /// First the second triple is moved to the first triple's luminance. Then UncheckAddin
        /// rescales that result so its max-minus-min spread matches the first triple's.
        /// </summary>
        internal static void CheckServer(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection, int captionList, int currentUrl, out int currentCaption, out int firstTimer, out int containerLength) {
            int resultRed;
            int resultGreen;
            int resultBlue;
            WindowDesigner.UpdateEditor(sessionCollection, captionList, currentUrl, optionsDisposed, nextOptions, pathMap, out resultRed, out resultGreen, out resultBlue);
            WindowDesigner.UncheckAddin(resultRed, resultGreen, resultBlue, optionsDisposed, nextOptions, pathMap, out currentCaption, out firstTimer, out containerLength);
        }

        internal static void UpdateEditor(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection, int captionList, int currentUrl, out int currentCaption, out int firstTimer, out int containerLength) {
            // offset is the rounded luminance of the second triple minus that of the first, so
            // adding it to each channel moves the first triple to the target luminance. Example:
            // (200,100,50) toward gray 150 gives offset 25 and (225,125,75).
            int offset = ((sessionCollection - optionsDisposed) * 77) + ((captionList - nextOptions) * 151) + ((currentUrl - pathMap) * 28) + 128 >> 8;
            int scale;
            int red = optionsDisposed + offset;
            int green = nextOptions + offset;
            int blue = pathMap + offset;
            // Bit 8 is set for 256..511 and for -256..-1, the range reachable here, so this flags
            // any channel that left 0..255.
            if(((red | green | blue) & 256) != 0) {
                int l = ((sessionCollection * 77) + (captionList * 151) + (currentUrl * 28) + 128) >> 8;
                // Channels are pulled toward l in 16.16 fixed point. With a positive offset the
                // largest channel maps to 255, otherwise the smallest maps to 0, keeping each
                // channel's distance from l in proportion. Adding 32768 rounds the >>16.
                if(offset > 0) {
                    int max = Math.Max(red, Math.Max(green, blue));
                    scale = ((255 - l) << 16) / (max - l);
                }
                else {
                    int min = Math.Min(red, Math.Min(green, blue));
                    scale = (l << 16) / (l - min);
                }

                red = l + ((((red - l) * scale) + 32768) >> 16);
                green = l + ((((green - l) * scale) + 32768) >> 16);
                blue = l + ((((blue - l) * scale) + 32768) >> 16);
            }

            currentCaption = red;
            firstTimer = green;
            containerLength = blue;
        }

        internal static void UncheckAddin(int optionsDisposed, int nextOptions, int pathMap, int sessionCollection, int captionList, int currentUrl, out int currentCaption, out int firstTimer, out int containerLength) {
            int minRGB = Math.Min(optionsDisposed, Math.Min(nextOptions, pathMap));
            int maxRGB = Math.Max(optionsDisposed, Math.Max(nextOptions, pathMap));
            // A gray first triple has no spread to scale, and returning early also avoids dividing
            // by zero below.
            if(minRGB == maxRGB) {
                currentCaption = firstTimer = containerLength = nextOptions;
                return;
            }

            int l;
            int minL = Math.Min(sessionCollection, Math.Min(captionList, currentUrl));
            int maxL = Math.Max(sessionCollection, Math.Max(captionList, currentUrl));
            // s is the target spread over the current spread in 16.16 fixed point, applied around
            // the first triple's own luminance l.
            int s = ((maxL - minL) << 16) / (maxRGB - minRGB);

            l = (((optionsDisposed * 77) + (nextOptions * 151) + (pathMap * 28) + 128) >> 8);
            int resultRed = l + ((((optionsDisposed - l) * s) + 32768) >> 16);
            int resultGreen = l + ((((nextOptions - l) * s) + 32768) >> 16);
            int resultBlue = l + ((((pathMap - l) * s) + 32768) >> 16);

            // If scaling pushed a channel out of 0..255, the smaller of the two factors is
            // applied: one brings the minimum to 0, the other brings the maximum to 255. That way
            // both ends fit at once, and 1<<16 means that side needs no change.
            if(((resultRed | resultGreen | resultBlue) & 256) != 0) {
                int minRes = Math.Min(resultRed, Math.Min(resultGreen, resultBlue));
                int maxRes = Math.Max(resultRed, Math.Max(resultGreen, resultBlue));

                int scale1;
                if(minRes < 0) {
                    scale1 = (l << 16) / (l - minRes);
                }
                else {
                    scale1 = (1 << 16);
                }

                int scale2;
                if(maxRes > 255) {
                    scale2 = ((255 - l) << 16) / (maxRes - l);
                }
                else {
                    scale2 = (1 << 16);
                }

                s = Math.Min(scale1, scale2);

                resultRed = l + ((((resultRed - l) * s) + 32768) >> 16);
                resultGreen = l + ((((resultGreen - l) * s) + 32768) >> 16);
                resultBlue = l + ((((resultBlue - l) * s) + 32768) >> 16);
            }

            currentCaption = resultRed;
            firstTimer = resultGreen;
            containerLength = resultBlue;
        }
    }

    internal class AssemblyCollection {
        /// <summary>
        /// All bits from 20 up are set, so ANDing with it rounds a non-negative value down to a
        /// multiple of nextOptions (1&lt;&lt;20); as an int it is -1048576.
        /// </summary>
        internal const int optionsDisposed = ((~((1 << 20) - 1)));
        internal const int nextOptions = ((1 << 20));
        internal const double pathMap = 2.220446049250313E-16;
        internal const double sessionCollection = 1.4142135623730951;
        internal const int captionList = 32;
        internal const float currentUrl = 3.1415927f;
        internal const int currentCaption = 17;
        internal const int firstTimer = 15;
        internal const int containerLength = 1 << 8;
        internal const int propStoreLength = 8;
        internal const int lineAvailable = 1 << 8;
        /// <summary>
        /// 255 is the largest 8-bit channel value; lineAvailable and containerLength are both 256.
        /// </summary>
        internal const int windowCollection = (1 << 8) - 1;
        internal const int messageDisposed = 12;
        /// <summary>
        /// versionCache (4096) and uriList (4095, a mask for the low 12 bits) both derive from
        /// messageDisposed, so changing it changes both.
        /// </summary>
        internal const int versionCache = 1 << messageDisposed;
        internal const int uriList = (1 << messageDisposed) - 1;

        public AssemblyCollection() {
        }
    }
}
