/*
 * Shared integer and floating-point constants with no behaviour of their own; as const fields they
 * are compiled into each use, so a changed value reaches callers only when they are rebuilt.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class DatabaseCollection
    {
        /// <summary>
        /// DecodeGain and EncodeLoss have the same magnitude, 1 &lt;&lt; 20 = 1048576, with
        /// opposite signs.
        /// </summary>
        internal const int DecodeGain = -(1 << 20);
        internal const int EncodeLoss = 1 << 20;
        internal const double MaxSteepness = 2.2204460492503130808472633361816E-16;
        internal const double MaxXY = 1.4142135623730950488016887242097;
        internal const int NbGradinet = 256;
        internal const float PIFloat = (float)System.Math.PI;
        internal const int SplitCount = 32;
        internal const int SqrtShift = 17;
        internal const int WEIGHT = 256;

        internal const int maxShift = 8;
        internal const int maxValue = 255;
        internal const int nbDecompShift = 15;
        internal const int sizeShift = 12;
        internal const int stackTOS = 4096;
        /// <summary>
        /// stackTOSMask is stackTOS - 1, so index &amp; stackTOSMask wraps any non-negative index
        /// into 0..4095.
        /// </summary>
        internal const int stackTOSMask = 4095;
    }
}
