/*
 * Static 8-bit integer arithmetic for compositing: rounded multiplication by 1/255, linear
 * interpolation and packed-channel mixes. It also provides hard light, screen, color dodge, color
 * burn and soft light, plus the luminosity and saturation steps of the non-separable modes. Luma
 * uses the weights 77, 151 and 28, which sum to 256. The non-separable helpers take two RGB
 * triples as six ints and return one through out parameters, pulling overshooting results back
 * toward gray.
 */
using System;

namespace MivaFen.Render.Win {
    internal class PartitionScope {
        /// <summary>
        /// Maps 0..255 onto 0..256 so a later &gt;&gt; 8 is exact at the ends: 255 gives 256, 128
        /// gives 129, 127 stays 127.
        /// </summary>
        internal static int AttachEditor(int reasonSet) {
            return reasonSet + (reasonSet >> 7);
        }

        internal static int JoinLine(int reasonSet, int wrapperSet) {
            return (reasonSet * wrapperSet) >> 8;
        }

        internal static int SortTeltanex(int reasonSet, int wrapperSet, int queryID, int containerHeader) {
            return ((reasonSet * wrapperSet) >> 8) + ((queryID * containerHeader) >> 8);
        }

        /// <summary>
        /// Mixes two packed colors per channel, weighting the first by wrapperSet/256 and the
        /// second by containerHeader/256; the byte casts wrap sums above 255, so weights totaling
        /// at most 256 keep each channel in range.
        /// </summary>
        internal static int CloneStore(int reasonSet, int wrapperSet, int queryID, int containerHeader) {
            byte valuesSet = (byte)(((((reasonSet >> 24) & 0xFF) * wrapperSet) >> 8) + ((((queryID >> 24) & 0xFF) * containerHeader) >> 8));
            byte dataPosition = (byte)(((((reasonSet >> 16) & 0xFF) * wrapperSet) >> 8) + ((((queryID >> 16) & 0xFF) * containerHeader) >> 8));
            byte messageMap = (byte)(((((reasonSet >> 8) & 0xFF) * wrapperSet) >> 8) + ((((queryID >> 8) & 0xFF) * containerHeader) >> 8));
            byte colorToken = (byte)((((reasonSet & 0xFF) * wrapperSet) >> 8) + (((queryID & 0xFF) * containerHeader) >> 8));
            
            return (valuesSet << 24) + (dataPosition << 16) + (messageMap << 8) + colorToken;
        }

        /// <summary>
        /// Same channel mix as CloneStore.
        /// </summary>
        internal static int SearchQueue(int reasonSet, int wrapperSet, int queryID, int containerHeader) {
            byte valuesSet = (byte)(((((reasonSet >> 24) & 0xFF) * wrapperSet) >> 8) + ((((queryID >> 24) & 0xFF) * containerHeader) >> 8));
            byte dataPosition = (byte)(((((reasonSet >> 16) & 0xFF) * wrapperSet) >> 8) + ((((queryID >> 16) & 0xFF) * containerHeader) >> 8));
            byte messageMap = (byte)(((((reasonSet >> 8) & 0xFF) * wrapperSet) >> 8) + ((((queryID >> 8) & 0xFF) * containerHeader) >> 8));
            byte colorToken = (byte)((((reasonSet & 0xFF) * wrapperSet) >> 8) + (((queryID & 0xFF) * containerHeader) >> 8));

            return (valuesSet << 24) + (dataPosition << 16) + (messageMap << 8) + colorToken;
        }

        /// <summary>
        /// Interpolates from wrapperSet to reasonSet by queryID/256: 200, 100, 128 gives (100 * 128
        /// + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int InsertOutline(int reasonSet, int wrapperSet, int queryID) {
           return ((reasonSet - wrapperSet) * queryID + (wrapperSet << 8)) >> 8;
        }

        /// <summary>
        /// Rounded a * b / 255 without division: 255 * 255 gives (65153 + 254) &gt;&gt; 8 = 255,
        /// and 128 * 255 gives (32768 + 128) &gt;&gt; 8 = 128.
        /// </summary>
        internal static int IncreaseStream(int reasonSet, int wrapperSet) {
            int nodeSet = (reasonSet * wrapperSet) + 128;
            return ((nodeSet + (nodeSet >> 8)) >> 8);
        }

        /// <summary>
        /// Screen, a + b - ab/255: 0 leaves the other value and 255 gives 255.
        /// </summary>
        internal static int ProcessResource(int reasonSet, int wrapperSet) {
            return reasonSet + wrapperSet - PartitionScope.IncreaseStream(reasonSet, wrapperSet);
        }

        /// <summary>
        /// Hard light: a backdrop value of 127 or less multiplies by twice itself and a larger one
        /// screens with twice itself minus 255, so 255 passes 255 to screen.
        /// </summary>
        internal static int DetachPane(int reasonSet, int wrapperSet) {
            int childVersion = wrapperSet << 1;

            if (wrapperSet <= 127) {
                return PartitionScope.IncreaseStream(reasonSet, childVersion);
            }

            // For 100 with 200, twice 200 minus 255 is 145, and the screen gives 245 - 57 = 188.
            return PartitionScope.ProcessResource(reasonSet, childVersion - 255);
        }

        /// <summary>
        /// Color dodge, rounded 255a / (255 - b) capped at 255. The checks run before the division,
        /// so wrapperSet 255 returns 0 or 255 without dividing. Example 100, 100: (51000 + 155) /
        /// 310 = 165.
        /// </summary>
        internal static int ReplaceEmulator(int reasonSet, int wrapperSet) {
            wrapperSet = 255 - wrapperSet;

            if (reasonSet == 0) {
                return 0;
            }

            if (reasonSet >= wrapperSet) {
                return 255;
            }

            return (510 * reasonSet + wrapperSet) / (wrapperSet << 1);
        }

        /// <summary>
        /// Color burn, 255 minus rounded 255(255 - a) / b, floored at 0; a of 255 returns 255 first
        /// and b of 0 then returns 0, so the divisor is never zero.
        /// </summary>
        internal static int ReplaceMenuItem(int reasonSet, int wrapperSet) {
            reasonSet = 255 - reasonSet;

            if (reasonSet == 0) {
                return 255;
            }

            if (reasonSet >= wrapperSet) {
                return 0;
            }

            return 255 - ((510 * reasonSet + wrapperSet) / (wrapperSet << 1));
        }

        /// <summary>
        /// Soft light: below 128 it darkens by (255 - 2b) * a * (255 - a), scaled down twice.
        /// Otherwise it lightens toward a curve D(a), the cubic ((16a - 12)a + 4)a under 64 or 255
        /// * sqrt(a / 255) above.
        /// </summary>
        internal static int PublishDatabase(int reasonSet, int wrapperSet) {
            if (wrapperSet < 128) {
                return reasonSet - PartitionScope.IncreaseStream(PartitionScope.IncreaseStream(255 - (wrapperSet << 1), reasonSet), 255 - reasonSet);
            }

            int wrapperInstance;

            if (reasonSet < 64) {
                wrapperInstance = PartitionScope.IncreaseStream(PartitionScope.IncreaseStream((reasonSet << 4) - 12 * 255, reasonSet) + 4 * 255, reasonSet);
            }
            else {
                wrapperInstance = (int)Math.Sqrt(255d * reasonSet);
            }

            return reasonSet + PartitionScope.IncreaseStream((wrapperSet << 1) - 255, wrapperInstance - reasonSet);
        }

        /// <summary>
        /// Returns the second triple carried to the luma of the first, by calling DisconnectView
        /// with the triples swapped.
        /// </summary>
        internal static void SaveTreeNode(int reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet, int dataPosition, out int messageMap, out int colorToken, out int nodeSet) {
            PartitionScope.DisconnectView(containerHeader, valuesSet, dataPosition,
                                          reasonSet, wrapperSet, queryID,
                                          out messageMap, out colorToken, out nodeSet);
        }

        /// <summary>
        /// Hue blend: moves the second triple to the first triple's lightness, then sets its
        /// saturation from the first triple's range.
        /// </summary>
        internal static void ShowStore(int reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet, int dataPosition, out int messageMap, out int colorToken, out int nodeSet) {
            int versionInstance;
            int containerTokenInstance;
            int menuItemInstance;

            PartitionScope.DisconnectView(containerHeader, valuesSet, dataPosition,
                                          reasonSet, wrapperSet, queryID,
                                          out versionInstance, out containerTokenInstance, out menuItemInstance);

            PartitionScope.DisconnectClient(versionInstance, containerTokenInstance, menuItemInstance,
                                            reasonSet, wrapperSet, queryID,
                                            out messageMap, out colorToken, out nodeSet);
        }

        /// <summary>
        /// Gives the first triple the luma of the second: the rounded luma difference is added to
        /// every channel, and any overshoot is pulled toward the second triple's gray.
        /// </summary>
        internal static void DisconnectView(int reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet, int dataPosition, out int messageMap, out int colorToken, out int nodeSet) {
            int component = (containerHeader - reasonSet) * 77 + (valuesSet - wrapperSet) * 151 + (dataPosition - queryID) * 28 + 128 >> 8;

            int originalVersionInstance = reasonSet + component;
            int originalContainerTokenInstance = wrapperSet + component;
            int originalMenuItemInstance = queryID + component;

            // Bit 8 is set for every value in -256..-1 and 256..511, which covers all reachable
            // sums, so this detects any channel outside 0..255.
            if (((originalVersionInstance | originalContainerTokenInstance | originalMenuItemInstance) & 256) != 0) {
                int gray = containerHeader * 77 + valuesSet * 151 + dataPosition * 28 + 128 >> 8;

                int multiplier;

                // A positive shift can only overshoot upward, so the largest channel is scaled
                // about gray (16.16 fixed point) to land at 255; otherwise the smallest is scaled
                // to 0.
                if (component > 0) {
                    int greatestComponent = Math.Max(originalVersionInstance, Math.Max(originalContainerTokenInstance, originalMenuItemInstance));

                    multiplier = ((255 - gray) << 16) / (greatestComponent - gray);
                }
                else {
                    int lowestComponent = Math.Min(originalVersionInstance, Math.Min(originalContainerTokenInstance, originalMenuItemInstance));

                    multiplier = (gray << 16) / (gray - lowestComponent);
                }

                originalVersionInstance = gray + ((((originalVersionInstance - gray) * multiplier) + 32768) >> 16);
                originalContainerTokenInstance = gray + ((((originalContainerTokenInstance - gray) * multiplier) + 32768) >> 16);
                originalMenuItemInstance = gray + ((((originalMenuItemInstance - gray) * multiplier) + 32768) >> 16);
            }

            messageMap = originalVersionInstance;
            colorToken = originalContainerTokenInstance;
            nodeSet = originalMenuItemInstance;
        }

        /// <summary>
        /// Sets the first triple's range (max minus min) to that of the second, scaling its
        /// channels about its own luma in 16.16 fixed point.
        /// </summary>
        internal static void DisconnectClient(int reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet, int dataPosition, out int messageMap, out int colorToken, out int nodeSet) {
            int lowestOriginalComponent = Math.Min(reasonSet, Math.Min(wrapperSet, queryID));
            int greatestOriginalComponent = Math.Max(reasonSet, Math.Max(wrapperSet, queryID));

            // A gray first triple cannot be scaled; all outputs take its middle value, which
            // equals the other two.
            if (lowestOriginalComponent == greatestOriginalComponent) {
                messageMap = wrapperSet;
                colorToken = wrapperSet;
                nodeSet = wrapperSet;

                return;
            }

            int lowestComponent = Math.Min(containerHeader, Math.Min(valuesSet, dataPosition));
            // Range ratio in 16.16: first triple (100, 150, 200) against a second of range 50
            // gives 0x8000, and with gray 140, red becomes 140 + round(-40 * 0.5) = 120.
            int saturation = ((Math.Max(containerHeader, Math.Max(valuesSet, dataPosition)) - lowestComponent << 16) / (greatestOriginalComponent - lowestOriginalComponent));

            int gray = reasonSet * 77 + wrapperSet * 151 + queryID * 28 + 128 >> 8;

            int versionInstance = gray + ((((reasonSet - gray) * saturation) + 32768) >> 16);
            int containerTokenInstance = gray + ((((wrapperSet - gray) * saturation) + 32768) >> 16);
            int menuItemInstance = gray + ((((queryID - gray) * saturation) + 32768) >> 16);

            // On overshoot, the smaller of the factors bringing the lowest channel to 0 and the
            // highest to 255 is applied to the scaled values; 0x10000 is 1.0 for a side that
            // stayed in range.
            if (((versionInstance | containerTokenInstance | menuItemInstance) & 256) != 0) {
                int lowestComponentModified = Math.Min(versionInstance, Math.Min(containerTokenInstance, menuItemInstance));
                int greatestComponentModified = Math.Max(versionInstance, Math.Max(containerTokenInstance, menuItemInstance));

                int multiplierLower;

                if (lowestComponentModified < 0) {
                    multiplierLower = (gray << 16) / (gray - lowestComponentModified);
                }
                else {
                    multiplierLower = 0x10000;
                }

                int multiplierGreater;

                if (greatestComponentModified > 0xFF) {
                    multiplierGreater = ((255 - gray) << 16) / (greatestComponentModified - gray);
                }
                else {
                    multiplierGreater = 0x10000;
                }

                saturation = Math.Min(multiplierLower, multiplierGreater);

                versionInstance = gray + ((((versionInstance - gray) * saturation) + 32768) >> 16);
                containerTokenInstance = gray + ((((containerTokenInstance - gray) * saturation) + 32768) >> 16);
                menuItemInstance = gray + ((((menuItemInstance - gray) * saturation) + 32768) >> 16);
            }

            messageMap = versionInstance;
            colorToken = containerTokenInstance;
            nodeSet = menuItemInstance;
        }
    }
}
