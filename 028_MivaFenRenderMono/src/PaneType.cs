/*
 * Holds lookup tables; DisposeSelection returns triMx[index] when index is at most diMxLen, and 0
 * otherwise.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class PaneType
    {
        internal UInt32 diMx;
        internal UInt16[] biMx, triMx;
        internal UInt32 diMxLen;

        public PaneType() { }

        internal UInt16 DisposeSelection(UInt16 index)
        {
            UInt16 res = 0;

            if (index <= diMxLen)
                res = triMx[index];

            return res;
        }
    }
}
