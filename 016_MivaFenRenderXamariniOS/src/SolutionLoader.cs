/*
 * Fixed-point 8-bit color arithmetic: channel scaling and interpolation, packed 32-bit ARGB
 * mixing, per-channel blend formulas, and routines that move an RGB triple to another triple's
 * weighted gray level or channel spread. Channels are treated as 0..255, and factors as 0..256
 * where a product is shifted right by 8. BuildFile and UpdateGroup do the color work and clip
 * results back into range around the gray level. DisconnectPartition and CloseMenuItem chain those
 * two with their argument triples reordered. The class has no fields, so calls need no particular
 * order.
 */
using System;

using System.Linq;
using CoreGraphics;
using CoreText;
using ObjCRuntime;
using UIKit;
using Foundation;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class SolutionLoader
    {
        public SolutionLoader()
        {

        }

        /// <summary>
        /// Widens a 0..255 factor to 0..256 so a later &gt;&gt; 8 keeps full strength: 255 becomes
        /// 255 + 1 = 256, while 127 stays 127.
        /// </summary>
        internal static int BatchBuildLine(int nodeInitialized)
        {
            return nodeInitialized + (nodeInitialized >> 7);
        }

        /// <summary>
        /// Scales a channel by a 0..256 factor; with 256 the channel returns unchanged, e.g. (200 *
        /// 256) &gt;&gt; 8 = 200.
        /// </summary>
        internal static int NavigateProcess(int nodeInitialized, int nextData)
        {
            return (nodeInitialized * nextData) >> 8;
        }

        /// <summary>
        /// Sums two scaled channels; the result stays within 0..255 only if the two factors add up
        /// to at most 256.
        /// </summary>
        internal static int DisconnectForm(int nodeInitialized, int nextData, int childId, int sessionLength)
        {
            return ((nodeInitialized * nextData) >> 8) + ((childId * sessionLength) >> 8);
        }

        internal static int ResolveServer(int nodeInitialized, int nextData, int childId, int sessionLength)
        {
            // Each 8-bit field of the two packed colors is scaled and summed separately; the byte
            // cast keeps only the low 8 bits, so factors totaling at most 256 keep every sum
            // within its field.
            byte a = (byte)(((((nodeInitialized >> 24) & 255) * nextData) >> 8) +
                    ((((childId >> 24) & 255) * sessionLength) >> 8));
            byte r = (byte)(((((nodeInitialized >> 16) & 255) * nextData) >> 8) +
                    ((((childId >> 16) & 255) * sessionLength) >> 8));
            byte g = (byte)(((((nodeInitialized >> 8) & 255) * nextData) >> 8) +
                    ((((childId >> 8) & 255) * sessionLength) >> 8));
            byte b = (byte)((((nodeInitialized & 255) * nextData) >> 8) +
                    (((childId & 255) * sessionLength) >> 8));
            // Alpha is placed in the top byte, so an alpha of 128 or more makes the returned int
            // negative.
            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        /// <summary>
        /// Same arithmetic as ResolveServer.
        /// </summary>
        internal static int EditAspect(int nodeInitialized, int nextData, int childId, int sessionLength)
        {
            byte a = (byte)(((((nodeInitialized >> 24) & 255) * nextData) >> 8) +
                        ((((childId >> 24) & 255) * sessionLength) >> 8));
            byte r = (byte)(((((nodeInitialized >> 16) & 255) * nextData) >> 8) +
                    ((((childId >> 16) & 255) * sessionLength) >> 8));
            byte g = (byte)(((((nodeInitialized >> 8) & 255) * nextData) >> 8) +
                    ((((childId >> 8) & 255) * sessionLength) >> 8));
            byte b = (byte)((((nodeInitialized & 255) * nextData) >> 8) +
                    (((childId & 255) * sessionLength) >> 8));
            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        internal static int DeleteAddin(int nodeInitialized, int nextData, int childId)
        {
            // Interpolates from nextData toward nodeInitialized by childId / 256: for 200, 100,
            // 128 this is (100 * 128 + 25600) >> 8 = 150.
            return ((((nodeInitialized - nextData) * childId) + (nextData << 8)) >> 8);
        }

        internal static int BuildPage(int nodeInitialized, int nextData)
        {
            // Computes a rounded product / 255 without dividing: the + 128 rounds, and adding xx
            // >> 8 corrects /256 toward /255. For 255 and 255: 65153 + 254 = 65407, and 65407 >> 8
            // = 255.
            int xx = nodeInitialized * nextData + 128;
            return (xx + (xx >> 8)) >> 8;
        }

        internal static int SplitBookmark(int nodeInitialized, int nextData)
        {
            // Gives a + b - a * b / 255, so a 255 input returns 255 and a 0 input returns the
            // other value.
            return nodeInitialized + nextData - BuildPage(nodeInitialized, nextData);
        }

        internal static int ReplaceFile(int nodeInitialized, int nextData)
        {
            int two_x = nextData << 1;
            // Overlay-style split: the lower half multiplies with 2*nextData, the upper half
            // screens with 2*nextData - 255, which keeps its input within 0..255.
            if (nextData <= 127)
            {
                return BuildPage(nodeInitialized, two_x);
            }
            else
            {
                // For nextData 200, two_x is 400 and the screen step gets 145.
                return SplitBookmark(nodeInitialized, two_x - 255);
            }
        }

        internal static int BatchBuildTreeNode(int nodeInitialized, int nextData)
        {
            // Works with the inverted value d = 255 - nextData; a zero first value returns 0
            // before any division.
            nextData = 255 - nextData;

            if (nodeInitialized == 0)
            {
                return 0;
            }
            else if (nodeInitialized >= nextData)
            {
                return 255;
            }
            else
            {
                // This is the rounded value of nodeInitialized * 255 / d, computed as (2 * n * 255
                // + d) / (2 * d). Here d exceeds nodeInitialized, which is at least 1, so d is
                // positive. For 50 and 155: d is 100, giving (25500 + 100) / 200 = 128.
                return ((nodeInitialized * 510) + nextData) / (nextData << 1);
            }
        }

        internal static int UpdateOptions(int nodeInitialized, int nextData)
        {
            // Mirrors BatchBuildTreeNode, but inverts the first value instead: n = 255 -
            // nodeInitialized.
            nodeInitialized = 255 - nodeInitialized;
            if (nodeInitialized == 0)
            {
                return 255;
            }
            else if (nodeInitialized >= nextData)
            {
                // A zero nextData also returns here because n is above zero, so the division below
                // never gets a zero divisor.
                return 0;
            }
            else
            {
                // For 205 and 100: n is 50, giving 255 - 25600 / 200 = 127.
                return 255 - ((nodeInitialized * 510) + nextData) / (nextData << 1);
            }
        }

        internal static int DisableDrive(int nodeInitialized, int nextData)
        {
            // Below 128 the channel is darkened by (255 - 2 * nextData) * x * (255 - x) / 255²,
            // built from two rounded BuildPage products.
            if (nextData < 128)
            {
                return nodeInitialized - BuildPage(BuildPage((255 - (nextData << 1)), nodeInitialized), (255 - nodeInitialized));
            }

            int xx_y;

            // From 128 up, the channel moves toward a curve value xx_y. Under 64 that value is the
            // cubic 255 * ((16t - 12)t + 4)t with t = x / 255, formed from BuildPage steps;
            // otherwise it is sqrt(255 * x).
            if (nodeInitialized < (64))
            {
                xx_y = BuildPage(BuildPage((nodeInitialized << 4) - (12 * 255), nodeInitialized) + (4 * 255), nodeInitialized);
            }
            else
            {
                xx_y = (int)Math.Sqrt(255.0 * nodeInitialized);
            }
            // Moves (2 * nextData - 255) / 255 of the gap. For x 100 and nextData 255, xx_y is 159
            // and the result is 100 + 59 = 159.
            return nodeInitialized + BuildPage((nextData << 1) - 255, xx_y - nodeInitialized);
        }

        internal static void DisconnectPartition(int nodeInitialized, int nextData, int childId, int sessionLength, int containerSet, int syncObjectSet,
                               out int userDataHeader, out int valuesEnabled, out int parentCancel)
        {
            // Passes the second triple first, so the result keeps the channel differences of
            // (sessionLength, containerSet, syncObjectSet) and takes on the first triple's
            // weighted gray level.
            BuildFile(sessionLength, containerSet, syncObjectSet, nodeInitialized, nextData, childId, out userDataHeader, out valuesEnabled, out parentCancel);
        }

        internal static void CloseMenuItem(int nodeInitialized, int nextData, int childId, int sessionLength, int containerSet, int syncObjectSet,
                               out int userDataHeader, out int valuesEnabled, out int parentCancel)
        {
            int baseR, baseG, baseB;
            // First gives the second triple the first triple's gray level; UpdateGroup then
            // rescales that result toward the first triple's max-minus-min spread.
            BuildFile(sessionLength, containerSet, syncObjectSet, nodeInitialized, nextData, childId, out baseR, out baseG, out baseB);
            UpdateGroup(baseR, baseG, baseB, nodeInitialized, nextData, childId, out userDataHeader, out valuesEnabled, out parentCancel);
        }

        internal static void BuildFile(int nodeInitialized, int nextData, int childId, int sessionLength, int containerSet, int syncObjectSet,
                          out int userDataHeader, out int valuesEnabled, out int parentCancel)
        {
            // Because + binds tighter than >>, the + 128 >> 8 applies to the whole sum, giving the
            // rounded difference of gray levels weighted 77, 151 and 28, which add up to 256.
            // Adding the same delta to every channel keeps their differences.
            int deltaR = (sessionLength - nodeInitialized) * 77 + (containerSet - nextData) * 151 + (syncObjectSet - childId) * 28 + 128 >> 8;
            int baseR, baseG, baseB;
            baseR = nodeInitialized + deltaR;
            baseG = nextData + deltaR;
            baseB = childId + deltaR;
            // With channels in 0..255 and a delta in -255..255, each sum lies in -255..510, and
            // bit 8 is set exactly for values outside 0..255.
            if (((baseR | baseG | baseB) & 256) != 0)
            {
                int refY = (sessionLength * 77) + (containerSet * 151) + (syncObjectSet * 28) + 128 >> 8;

                int gamma;

                // A positive delta can only overshoot 255, so the factor brings the largest
                // channel back to 255; a negative delta brings the smallest to 0. Both scale
                // around refY, which keeps the gray level.
                if (deltaR > 0)
                {
                    int max = Math.Max(baseR, Math.Max(baseG, baseB));
                    gamma = ((255 - refY) << 16) / (max - refY);
                }
                else
                {
                    int min = Math.Min(baseR, Math.Min(baseG, baseB));
                    gamma = (refY << 16) / (refY - min);
                }

                // gamma is 16.16 fixed point, so adding 32768 rounds before the >> 16.
                baseR = refY + (((baseR - refY) * gamma + 32768) >> 16);
                baseG = refY + (((baseG - refY) * gamma + 32768) >> 16);
                baseB = refY + (((baseB - refY) * gamma + 32768) >> 16);
            }
            userDataHeader = baseR;
            valuesEnabled = baseG;
            parentCancel = baseB;
        }

        internal static void UpdateGroup(int nodeInitialized, int nextData, int childId, int sessionLength, int containerSet, int syncObjectSet,
                               out int userDataHeader, out int valuesEnabled, out int parentCancel)
        {
            int xx = Math.Min(nodeInitialized, Math.Min(nextData, childId));
            int yy = Math.Max(nodeInitialized, Math.Max(nextData, childId));
            // When all three first channels are equal there is no spread to scale, so the shared
            // value is returned and the division below is skipped.
            if (xx == yy)
            {
                userDataHeader = nextData;
                valuesEnabled = nextData;
                parentCancel = nextData;
                return;
            }

            int XX = Math.Min(sessionLength, Math.Min(containerSet, syncObjectSet));
            int YY = Math.Max(sessionLength, Math.Max(containerSet, syncObjectSet));


            // Gives the second triple's spread divided by the first's in 16.16 fixed point;
            // spreads of 100 and 50 give 131072.
            int gamma = ((YY - XX) << 16) / (yy - xx);

            // Channels are stretched around this weighted gray level of the first triple, so that
            // gray level holds up to rounding.
            int refGORRAY = ((nodeInitialized * 77) + (nextData * 151) + (childId * 28) + 128) >> 8;

            int refR = (refGORRAY + ((((nodeInitialized - refGORRAY) * gamma) + 32768) >> 16));
            int refG = (refGORRAY + ((((nextData - refGORRAY) * gamma) + 32768) >> 16));
            int refB = (refGORRAY + ((((childId - refGORRAY) * gamma) + 32768) >> 16));

            // If a stretched channel left 0..255, gamma becomes the largest factor that keeps the
            // smallest channel at or above 0 and the largest at or below 255. The stretched
            // channels are then scaled again around the gray level by that factor.
            if (((refR | refG | refB) & 256) != 0)
            {
                int sessionMinimum = Math.Min(refR, Math.Min(refG, refB));
                int sessionMaximum = Math.Max(refR, Math.Max(refG, refB));

                int OX;
                if (sessionMinimum < 0)
                {
                    OX = (refGORRAY << 16) / (refGORRAY - sessionMinimum);
                }
                else
                {
                    OX = 65536;
                }

                int O_Y;
                if (sessionMaximum > 255)
                {
                    O_Y = ((255 - refGORRAY) << 16) / (sessionMaximum - refGORRAY);
                }
                else
                {
                    O_Y = 65536;
                }

                gamma = Math.Min(OX, O_Y);

                refR = (refGORRAY + ((((refR - refGORRAY) * gamma) + 32768) >> 16));
                refG = (refGORRAY + ((((refG - refGORRAY) * gamma) + 32768) >> 16));
                refB = (refGORRAY + ((((refB - refGORRAY) * gamma) + 32768) >> 16));
            }
            userDataHeader = refR;
            valuesEnabled = refG;
            parentCancel = refB;
        }
    }
}
