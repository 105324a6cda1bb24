/*
 * Holds shared numeric constants with no state: a coordinate range of ±2^20, double epsilon
 * (2^-52), √2, float π, and shift, scale and mask values for 8-bit and 12-bit fixed point.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Render.Uwp
{
    internal class OutlineDesigner
    {
        internal const int MinCoordinate = -1048576;
        internal const int MaxCoordinate = 1048576;
        internal const double Epsilon = 2.220446049250313e-16;
        internal const double Sqrt2 = 1.4142135623730951;
        internal const int Count32 = 32;
        internal const float Pi = (float)System.Math.PI;
        internal const int Shift17 = 17;
        internal const int Shift15 = 15;
        internal const int Scale256 = 256;
        internal const int Shift8 = 8;
        internal const int Size256 = 256;
        internal const int MaxByte = 255;
        internal const int Shift12 = 12;
        internal const int Scale4096 = 4096;
        /// <summary>
        /// 4095 is 4096-1, masking the low 12 bits.
        /// </summary>
        internal const int Mask4095 = 4095;

        public OutlineDesigner() {}
    } 
}
