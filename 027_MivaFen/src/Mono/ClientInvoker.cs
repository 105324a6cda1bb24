/*
 * Bit-flag enumeration of single bits from 1 to 64, plus combined values.
 */
using System;

namespace MivaFen.Mono
{
    [Flags]
    internal enum ClientInvoker
    {
        C = 0,
        A = 1,
        B = 2,
        D = 4,
        E = 8,
        /// <summary>
        /// F = 12 = D|E, G = 13 = A|D|E, and H = 3 = A|B.
        /// </summary>
        F = 12,
        G = 13,
        H = 3,
        I = 16,
        J = 32,
        K = 64
    }
}
