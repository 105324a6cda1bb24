/*
 * Stateless integer colour arithmetic on 0..255 channels and packed 32-bit colours, where
 * fractions are fixed point, either over 256 via >> 8 or over 255 via ViewImage. ViewImage is
 * reused by the screen, hard-light and soft-light style blends. The RGB methods weight channels
 * 77, 151 and 28, which sum to 256. PrintClient moves one colour onto another's luma,
 * RebuildDeployment rescales a colour's spread, and the two BatchBuild methods chain them.
 */
namespace MivaFen.Render.Mono
{
    internal class NetworkManager
    {
        // Methods
        public NetworkManager()
        {
        }

        /// <summary>
        /// Stretches 0..255 to 0..256 so a later &gt;&gt; 8 applies a full weight: 255 gives 256,
        /// 128 gives 129, 127 stays 127.
        /// </summary>
        internal static int PublishDisk(int parentUserData)
        {
            return (parentUserData + (parentUserData >> 7));
        }

        /// <summary>
        /// Scales by a 0..256 weight with truncation: 200 and 128 give 100.
        /// </summary>
        internal static int PrintGroup(int parentUserData, int urlEnabled)
        {
            return ((parentUserData * urlEnabled) >> 8);
        }

        /// <summary>
        /// Each product is shifted on its own, so the sum can be one lower than shifting the summed
        /// products.
        /// </summary>
        internal static int SplitEmulator(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader)
        {
            return (((parentUserData * urlEnabled) >> 8) + ((categoryHeader * propStoreHeader) >> 8));
        }

        /// <summary>
        /// Mixes two packed colours byte by byte, each byte being a*w1/256 plus b*w2/256. With
        /// weights 128 and 128, bytes 200 and 100 give 150. The byte cast keeps the low 8 bits, so
        /// sums stay in range only while the weights add to at most 256.
        /// </summary>
        internal static int RegisterAspect(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader)
        {
            byte byte3 = (byte) (((((parentUserData >> 0x18) & 0xff) * urlEnabled) >> 8) + ((((categoryHeader >> 0x18) & 0xff) * propStoreHeader) >> 8));
            byte byte2 = (byte) (((((parentUserData >> 0x10) & 0xff) * urlEnabled) >> 8) + ((((categoryHeader >> 0x10) & 0xff) * propStoreHeader) >> 8));
            byte byte1 = (byte) (((((parentUserData >> 8) & 0xff) * urlEnabled) >> 8) + ((((categoryHeader >> 8) & 0xff) * propStoreHeader) >> 8));
            byte byte0 = (byte) ((((parentUserData & 0xff) * urlEnabled) >> 8) + (((categoryHeader & 0xff) * propStoreHeader) >> 8));
            return (((byte3 << 0x18) + (byte2 << 0x10)) + (byte1 << 8)) + byte0;
        }

        /// <summary>
        /// Same steps as RegisterAspect, so it returns the same value for the same arguments.
        /// </summary>
        internal static int CheckToolbox(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader)
        {
            byte byte3 = (byte) (((((parentUserData >> 0x18) & 0xff) * urlEnabled) >> 8) + ((((categoryHeader >> 0x18) & 0xff) * propStoreHeader) >> 8));
            byte byte2 = (byte) (((((parentUserData >> 0x10) & 0xff) * urlEnabled) >> 8) + ((((categoryHeader >> 0x10) & 0xff) * propStoreHeader) >> 8));
            byte byte1 = (byte) (((((parentUserData >> 8) & 0xff) * urlEnabled) >> 8) + ((((categoryHeader >> 8) & 0xff) * propStoreHeader) >> 8));
            byte byte0 = (byte) ((((parentUserData & 0xff) * urlEnabled) >> 8) + (((categoryHeader & 0xff) * propStoreHeader) >> 8));
            return (((byte3 << 0x18) + (byte2 << 0x10)) + (byte1 << 8)) + byte0;
        }

        /// <summary>
        /// Moves from urlEnabled toward parentUserData by categoryHeader/256: 0 gives urlEnabled
        /// and 256 gives parentUserData. For example, 200, 100, 128 gives (12800 + 25600) &gt;&gt;
        /// 8 = 150.
        /// </summary>
        internal static int UncheckAssistant(int parentUserData, int urlEnabled, int categoryHeader)
        {
            return ((((parentUserData - urlEnabled) * categoryHeader) + (urlEnabled << 8)) >> 8);
        }

        /// <summary>
        /// Rounded a*b/255: 255 times 255 gives 65153, then (65153 + 254) &gt;&gt; 8 = 255; 128
        /// times 128 gives 64.
        /// </summary>
        internal static int ViewImage(int parentUserData, int urlEnabled)
        {
            int product = (parentUserData * urlEnabled) + 0x80;
            return ((product + (product >> 8)) >> 8);
        }

        internal static int CloneDirectory(int parentUserData, int urlEnabled)
        {
            // a + b - a*b/255, so 0 leaves the other value unchanged and 255 on either side gives
            // 255.
            return ((parentUserData + urlEnabled) - ViewImage(parentUserData, urlEnabled));
        }

        internal static int ToggleGroup(int parentUserData, int urlEnabled)
        {
            // Hard light: a second value up to 127 is doubled and multiplied, while a higher one
            // is doubled, less 255, and screened. Doubling keeps the two halves continuous at 128.
            int doubled = urlEnabled << 1;
            if (urlEnabled <= 0x7f)
            {
                return ViewImage(parentUserData, doubled);
            }
            return CloneDirectory(parentUserData, doubled - 0xff);
        }

        internal static int DisableAddin(int parentUserData, int urlEnabled)
        {
            // Inverts the second value. A zero first value stays 0, and a first value at or past
            // the inverse gives 255, which also keeps the divisor nonzero.
            urlEnabled = 0xff - urlEnabled;
            if (parentUserData == 0)
            {
                return 0;
            }
            if (parentUserData >= urlEnabled)
            {
                return 0xff;
            }
            // Rounded a*255/inverse: 50 over an inverse of 100 gives (25500 + 100) / 200 = 128.
            return (((parentUserData * 510) + urlEnabled) / (urlEnabled << 1));
        }

        internal static int AttachPage(int parentUserData, int urlEnabled)
        {
            // Inverts the first value instead: an inverse of 0 gives 255, and an inverse reaching
            // urlEnabled gives 0, which also rules out a zero divisor.
            parentUserData = 0xff - parentUserData;
            if (parentUserData == 0)
            {
                return 0xff;
            }
            if (parentUserData >= urlEnabled)
            {
                return 0;
            }
            // With 200 and 100 the inverse is 55, giving 255 - 28150 / 200 = 115.
            return (0xff - (((parentUserData * 510) + urlEnabled) / (urlEnabled << 1)));
        }

        internal static int LoadActivity(int parentUserData, int urlEnabled)
        {
            int target;
            // Below 128, darkens by a*(255-2b)/255*(255-a)/255: 128 with 0 gives 128 - 64 = 64.
            if (urlEnabled < 0x80)
            {
                return (parentUserData - ViewImage(ViewImage(0xff - (urlEnabled << 1), parentUserData), 0xff - parentUserData));
            }
            // From 128 up, moves a toward target by (2b-255)/255. Target is a cubic in a/255 below
            // 64 and sqrt(255a) above, so 100 with 255 gives target 159 and result 159.
            if (parentUserData < 0x40)
            {
                target = ViewImage(ViewImage((parentUserData << 4) - (12 * 0xff), parentUserData) + (4 * 0xff), parentUserData);
            }
            else
            {
                target = (int) System.Math.Sqrt((double) (0xff * parentUserData));
            }
            return (parentUserData + ViewImage((urlEnabled << 1) - 0xff, target - parentUserData));
        }

        internal static void BatchBuildDrive(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, int childSyncObject, int pathMap, out int propStoreSet, out int cancelToken, out int generatorInstance)
        {
            // Argument order is swapped, so the second colour's channels receive the first
            // colour's luma.
            PrintClient(propStoreHeader, childSyncObject, pathMap, parentUserData, urlEnabled, categoryHeader, out propStoreSet, out cancelToken, out generatorInstance);
        }

        internal static void BatchBuildClient(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, int childSyncObject, int pathMap, out int propStoreSet, out int cancelToken, out int generatorInstance)
        {
            int red;
            int green;
            int blue;
            // Gives the second colour the first one's luma, then rescales its spread to match the
            // first colour's.
            PrintClient(propStoreHeader, childSyncObject, pathMap, parentUserData, urlEnabled, categoryHeader, out red, out green, out blue);
            RebuildDeployment(red, green, blue, parentUserData, urlEnabled, categoryHeader, out propStoreSet, out cancelToken, out generatorInstance);
        }

        internal static void PrintClient(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, int childSyncObject, int pathMap, out int propStoreSet, out int cancelToken, out int generatorInstance)
        {
            // Rounded luma of the target triple minus that of the source triple. Grey 100 toward
            // grey 200 gives a delta of 100 and a result of 200, 200, 200.
            int delta = (((((propStoreHeader - parentUserData) * 0x4d) + ((childSyncObject - urlEnabled) * 0x97)) + ((pathMap - categoryHeader) * 0x1c)) + 0x80) >> 8;
            int red = parentUserData + delta;
            int green = urlEnabled + delta;
            int blue = categoryHeader + delta;
            // Bit 0x100 is set for -256..-1 and 256..511, which covers every 0..255 channel plus a
            // delta within ±255.
            if ((((red | green) | blue) & 0x100) != 0)
            {
                int scale;
                int luma = ((((propStoreHeader * 0x4d) + (childSyncObject * 0x97)) + (pathMap * 0x1c)) + 0x80) >> 8;
                // A positive delta can only overshoot 255 and a negative one can only drop below
                // 0, so one bound is pulled in, and its divisor is positive.
                if (delta > 0)
                {
                    int maxValue = System.Math.Max(red, System.Math.Max(green, blue));
                    scale = ((0xff - luma) << 0x10) / (maxValue - luma);
                }
                else
                {
                    int minValue = System.Math.Min(red, System.Math.Min(green, blue));
                    scale = (luma << 0x10) / (luma - minValue);
                }
                // 16.16 scaling about luma, rounded by 0x8000, which brings the extreme channel
                // onto its bound.
                red = luma + ((((red - luma) * scale) + 0x8000) >> 0x10);
                green = luma + ((((green - luma) * scale) + 0x8000) >> 0x10);
                blue = luma + ((((blue - luma) * scale) + 0x8000) >> 0x10);
            }
            propStoreSet = red;
            cancelToken = green;
            generatorInstance = blue;
        }

        internal static void RebuildDeployment(int parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, int childSyncObject, int pathMap, out int propStoreSet, out int cancelToken, out int generatorInstance)
        {
            int sourceMin = System.Math.Min(parentUserData, System.Math.Min(urlEnabled, categoryHeader));
            int sourceMax = System.Math.Max(parentUserData, System.Math.Max(urlEnabled, categoryHeader));
            // A grey source has no spread to scale, which also keeps the divisor below nonzero.
            if (sourceMin == sourceMax)
            {
                propStoreSet = urlEnabled;
                cancelToken = urlEnabled;
                generatorInstance = urlEnabled;
            }
            else
            {
                int targetMin = System.Math.Min(propStoreHeader, System.Math.Min(childSyncObject, pathMap));
                int luma;
                // 16.16 ratio of the target spread to the source spread. Source 200, 100, 0 with
                // target 150, 100, 50 gives 32768, luma 119 and a result of 160, 110, 60.
                int scale = (((System.Math.Max(propStoreHeader, System.Math.Max(childSyncObject, pathMap)) - targetMin) << 0x10) / (sourceMax - sourceMin));
                luma = ((((parentUserData * 0x4d) + (urlEnabled * 0x97)) + (categoryHeader * 0x1c)) + 0x80) >> 8;
                int red = luma + ((((parentUserData - luma) * scale) + 0x8000) >> 0x10);
                int green = luma + ((((urlEnabled - luma) * scale) + 0x8000) >> 0x10);
                int blue = luma + ((((categoryHeader - luma) * scale) + 0x8000) >> 0x10);
                if ((((red | green) | blue) & 0x100) != 0)
                {
                    int lowScale;
                    int highScale;
                    int minValue = System.Math.Min(red, System.Math.Min(green, blue));
                    int maxValue = System.Math.Max(red, System.Math.Max(green, blue));
                    // Either bound can be crossed, so each gets its own factor and the smaller one
                    // wins.
                    if (minValue < 0)
                    {
                        lowScale = (luma << 0x10) / (luma - minValue);
                    }
                    else
                    {
                        lowScale = 0x10000;
                    }
                    if (maxValue > 0xff)
                    {
                        highScale = ((0xff - luma) << 0x10) / (maxValue - luma);
                    }
                    else
                    {
                        highScale = 0x10000;
                    }
                    scale = System.Math.Min(lowScale, highScale);
                    red = luma + ((((red - luma) * scale) + 0x8000) >> 0x10);
                    green = luma + ((((green - luma) * scale) + 0x8000) >> 0x10);
                    blue = luma + ((((blue - luma) * scale) + 0x8000) >> 0x10);
                }
                propStoreSet = red;
                cancelToken = green;
                generatorInstance = blue;
            }
        }
    }
}
