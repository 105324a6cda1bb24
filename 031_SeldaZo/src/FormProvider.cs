/*
 * Integer helpers for 8-bit channel arithmetic: scaling by a factor out of 256, weighted sums,
 * interpolation, blending of packed 32-bit colors, and per-channel blend formulas built on a
 * rounded multiply-then-divide-by-255. ProcessAssistant is that multiply, and PublishComponent,
 * BatchBuildPage and DeployOutline are built on it. ListCondition and ClearDisk work on pairs of
 * three-channel triples, using weights 77, 151 and 28 (summing to 256) for a weighted average of a
 * triple. TestAssembly and RegisterMemory chain those two, passing their triples in swapped order.
 * Every method is static and keeps no state, and the range reasoning below assumes channels in
 * 0–255.
 */
using System;
using System.Linq;

namespace SeldaZo
{
    internal class FormProvider
    {
        public FormProvider()
        {

        }

        /// <summary>
        /// Maps 0–255 onto 0–256 so a later &gt;&gt; 8 can give full weight: 255 becomes 256, 128
        /// becomes 129, and 0 stays 0.
        /// </summary>
        internal static int QuoteAction(int logPosition)
        {
            return logPosition + (logPosition >> 7);
        }

        /// <summary>
        /// Scales a value by a factor out of 256 and truncates rather than rounds; 200 with factor
        /// 128 gives 100.
        /// </summary>
        internal static int SearchEditor(int logPosition, int managerInitialized)
        {
            return (logPosition * managerInitialized) >> 8;
        }

        /// <summary>
        /// Each value is scaled by its own factor out of 256 and truncated separately, before the
        /// two are added.
        /// </summary>
        internal static int SortAddin(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            return ((logPosition * managerInitialized) >> 8) + ((pathHeader * firstWindow) >> 8);
        }



        /// <summary>
        /// Blends two packed 32-bit colors byte by byte, scaling each channel of the first color by
        /// the first factor and each channel of the second by the second factor, both out of 256.
        /// The byte cast keeps only the low 8 bits, so a sum above 255 wraps. Factors adding up to
        /// at most 256 keep every sum within 255.
        /// </summary>
        internal static int CopyAddin(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            byte a = (byte)(((((logPosition >> 24) & 0xFF) * managerInitialized) >> 8) + ((((pathHeader >> 24) & 0xFF) * firstWindow) >> 8));
            byte r = (byte)(((((logPosition >> 16) & 0xFF) * managerInitialized) >> 8) + ((((pathHeader >> 16) & 0xFF) * firstWindow) >> 8));
            byte g = (byte)(((((logPosition >> 8) & 0xFF) * managerInitialized) >> 8) + ((((pathHeader >> 8) & 0xFF) * firstWindow) >> 8));
            byte b = (byte)((((logPosition & 0xFF) * managerInitialized) >> 8) + (((pathHeader & 0xFF) * firstWindow) >> 8));
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// Runs the same per-channel computation as CopyAddin, so both return equal results for
        /// equal arguments.
        /// </summary>
        internal static int ProcessSelection(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            byte a = (byte)(((((logPosition >> 24) & 0xFF) * managerInitialized) >> 8) + ((((pathHeader >> 24) & 0xFF) * firstWindow) >> 8));
            byte r = (byte)(((((logPosition >> 16) & 0xFF) * managerInitialized) >> 8) + ((((pathHeader >> 16) & 0xFF) * firstWindow) >> 8));
            byte g = (byte)(((((logPosition >> 8) & 0xFF) * managerInitialized) >> 8) + ((((pathHeader >> 8) & 0xFF) * firstWindow) >> 8));
            byte b = (byte)((((logPosition & 0xFF) * managerInitialized) >> 8) + ((((pathHeader) & 0xFF) * firstWindow) >> 8));
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// Interpolates linearly from managerInitialized at factor 0 to logPosition at factor 256.
        /// For example, 200, 100 and 128 give (100*128 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int ShowCondition(int logPosition, int managerInitialized, int pathHeader)
        {
            return (((logPosition - managerInitialized) * pathHeader) + (managerInitialized << 8)) >> 8;
        }

        /// <summary>
        /// Computes round(a·b / 255) with shifts in place of a division. Adding 0x80 rounds the
        /// result, and adding t &gt;&gt; 8 before the last shift turns dividing by 256 into
        /// dividing by 255. So 255 and 255 give 255, and 128 and 128 give 64.
        /// </summary>
        internal static int ProcessAssistant(int logPosition, int managerInitialized)
        {
            int t = (logPosition * managerInitialized) + 0x80;
            return ((t + (t >> 8)) >> 8);
        }

        /// <summary>
        /// Computes a + b − a·b/255, which is never below either input. For example, 128 and 128
        /// give 256 − 64 = 192.
        /// </summary>
        internal static int PublishComponent(int logPosition, int managerInitialized)
        {
            return logPosition + managerInitialized - ProcessAssistant(logPosition, managerInitialized);
        }

        /// <summary>
        /// Doubles the second value and picks a formula by which half of the range it came from. Up
        /// to 127 it multiplies; above that it calls PublishComponent with the doubled value moved
        /// back into 0–255, so 200 becomes 400 − 255 = 145.
        /// </summary>
        internal static int BatchBuildPage(int logPosition, int managerInitialized)
        {
            int doubled = managerInitialized << 1;
            if (managerInitialized <= 0x7F)
            {
                return ProcessAssistant(logPosition, doubled);
            }
            else
            {
                return PublishComponent(logPosition, doubled - 0xFF);
            }
        }

        /// <summary>
        /// Returns round(255·a / (255 − b)), capped at 255, and rounds by adding half the divisor.
        /// For a = 50 and b = 155: (25500 + 100) / 200 = 128. When b is 255 the divisor is 0, but
        /// both early branches return before any division.
        /// </summary>
        internal static int SelectControl(int logPosition, int managerInitialized)
        {
            managerInitialized = 0xFF - managerInitialized;
            if (logPosition == 0)
            {
                return 0;
            }
            else if (logPosition >= managerInitialized)
            {
                return 0xFF;
            }
            else
            {
                return (510 * logPosition + managerInitialized) / (managerInitialized << 1);
            }
        }

        /// <summary>
        /// Mirrors SelectControl on the inverted first value, computing 255 − round(255·(255 − a) /
        /// b) with a floor of 0. For a = 200 and b = 110: (28050 + 110) / 220 = 128, giving 127. A
        /// zero b always leaves through one of the first two branches.
        /// </summary>
        internal static int PrintDisk(int logPosition, int managerInitialized)
        {
            logPosition = 0xFF - logPosition;
            if (logPosition == 0)
            {
                return 0xFF;
            }
            else if (logPosition >= managerInitialized)
            {
                return 0;
            }
            else
            {
                return 0xFF - (510 * logPosition + managerInitialized) / (managerInitialized << 1);
            }
        }

        /// <summary>
        /// Below 128, the first value is reduced by (255 − 2b)·a·(255 − a)/255², which is 0 when a
        /// is 0 or 255. From 128 up, it adds (2b − 255)·(k − a)/255, where k is a cubic in a below
        /// 64 and √(255·a) from 64 upward.
        /// </summary>
        internal static int DeployOutline(int logPosition, int managerInitialized)
        {
            if (managerInitialized < 0x80)
            {
                return logPosition - ProcessAssistant(ProcessAssistant(0xFF - (managerInitialized << 1), logPosition), 0xFF - logPosition);
            }
            else
            {
                int k;
                if (logPosition < 0x40)
                {
                    k = ProcessAssistant(ProcessAssistant((logPosition << 4) - 12 * 0xFF, logPosition) + 4 * 0xFF, logPosition);
                }
                else
                {
                    // Keeps k within 0–255; a = 64 gives 127.
                    k = (int)Math.Sqrt(255d * logPosition);
                }
                return logPosition + ProcessAssistant((managerInitialized << 1) - 0xFF, k - logPosition);
            }
        }

        /// <summary>
        /// Passes its second triple as the one to shift and its first triple as the target average,
        /// so the outputs are the second triple moved to the first triple's weighted average.
        /// </summary>
        internal static void TestAssembly(int logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap, int generatorDisposed, out int nextPath, out int addressInstance, out int filterMap)
        {
            ListCondition(firstWindow, lockMap, generatorDisposed, logPosition, managerInitialized, pathHeader, out nextPath, out addressInstance, out filterMap);
        }

        /// <summary>
        /// Shifts the triples as TestAssembly does, then ClearDisk rescales that result so its max
        /// − min spread matches the first triple.
        /// </summary>
        internal static void RegisterMemory(int logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap, int generatorDisposed, out int nextPath, out int addressInstance, out int filterMap)
        {
            int d, e, f;
            ListCondition(firstWindow, lockMap, generatorDisposed, logPosition, managerInitialized, pathHeader, out d, out e, out f);

            ClearDisk(d, e, f, logPosition, managerInitialized, pathHeader, out nextPath,
                out addressInstance, out filterMap);
        }

        /// <summary>
        /// Shifts the first triple by the rounded difference between the weighted averages of the
        /// second and first triples. If a channel then leaves 0–255, all three channels are scaled
        /// toward the target average instead of being clamped one by one, which keeps the average.
        /// </summary>
        internal static void ListCondition(int logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap, int generatorDisposed, out int nextPath, out int addressInstance, out int filterMap)
        {
            int i8 = ((firstWindow - logPosition) * 77 + (lockMap - managerInitialized) * 151 + (generatorDisposed - pathHeader) * 28 + 128) >> 8;
            int i7;
            int n = logPosition + i8;
            int n1 = managerInitialized + i8;
            int n2 = pathHeader + i8;

            // The sums lie between −255 and 510, and bit 8 is set exactly when a sum falls outside
            // 0–255 (both −1 and 256 have it set).
            if ((((n | n1) | n2) & 256) != 0)
            {
                int m = (firstWindow * 77 + lockMap * 151 + generatorDisposed * 28 + 128) >> 8;
                // A positive shift can only overflow upward, so the largest channel is pulled down
                // to 255; otherwise the smallest channel is raised to 0. The factor i7 is in 16.16
                // fixed point.
                if (i8 > 0)
                {
                    int m1 = Math.Max(n, Math.Max(n1, n2));
                    // Subtraction binds tighter than the shift, so this computes (255 − m) << 16.
                    i7 = (255 - m << 16) / (m1 - m);
                }
                else
                {
                    int m2 = Math.Min(n, Math.Min(n1, n2));
                    i7 = (m << 16) / (m - m2);
                }
                n = m + (((n - m) * i7 + 0x8000) >> 16);
                n1 = m + (((n1 - m) * i7 + 0x8000) >> 16);
                n2 = m + (((n2 - m) * i7 + 0x8000) >> 16);
            }
            nextPath = n;
            addressInstance = n1;
            filterMap = n2;
        }

        /// <summary>
        /// Scales the first triple around its own weighted average so its max − min spread becomes
        /// that of the second triple, keeping the channels in the same order.
        /// </summary>
        internal static void ClearDisk(int logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap, int generatorDisposed, out int nextPath, out int addressInstance, out int filterMap)
        {
            int i1 = Math.Min(logPosition, Math.Min(managerInitialized, pathHeader));
            int i2 = Math.Max(logPosition, Math.Max(managerInitialized, pathHeader));
            // A triple with no spread is returned unchanged, which also avoids dividing by i2 − i1
            // when it is zero.
            if (i1 == i2)
            {
                nextPath = managerInitialized;
                addressInstance = managerInitialized;
                filterMap = managerInitialized;
                return;
            }

            int i3 = Math.Min(firstWindow, Math.Min(lockMap, generatorDisposed));
            int i4;
            // The ratio of the two spreads in 16.16 fixed point; a first spread of 100 and a
            // second of 50 give 0x8000, halving each channel's distance from the average.
            int i5 = (Math.Max(firstWindow, Math.Max(lockMap, generatorDisposed)) - i3 << 16) / (i2 - i1);
            i4 = (logPosition * 77 + managerInitialized * 151 + pathHeader * 28 + 128) >> 8;

            int i6 = i4 + (((logPosition - i4) * i5 + 0x8000) >> 16);
            int i7 = i4 + (((managerInitialized - i4) * i5 + 0x8000) >> 16);
            int i8 = i4 + (((pathHeader - i4) * i5 + 0x8000) >> 16);

            // Widening the spread moves channels in both directions, so either end can overflow
            // here.
            if ((((i6 | i7 | i8) & 0x100) != 0))
            {
                int j2 = Math.Min(i6, Math.Min(i7, i8));
                int j3 = Math.Max(i6, Math.Max(i7, i8));
                int k, k1;

                // k lifts the lowest channel to 0 and k1 brings the highest down to 255. Taking
                // the smaller factor satisfies both, and 0x10000 leaves that side unchanged.
                if (j2 < 0)
                {
                    k = (i4 << 16) / (i4 - j2);
                }
                else
                {
                    k = 0x10000;
                }

                if (j3 > 0xFF)
                {
                    k1 = (255 - i4 << 16) / (j3 - i4);
                }
                else
                {
                    k1 = 0x10000;
                }

                i5 = Math.Min(k, k1);

                i6 = i4 + (((i6 - i4) * i5 + 0x8000) >> 16);
                i7 = i4 + (((i7 - i4) * i5 + 0x8000) >> 16);
                i8 = i4 + (((i8 - i4) * i5 + 0x8000) >> 16);
            }
            nextPath = i6;
            addressInstance = i7;
            filterMap = i8;
        }


    }
}
