/*
 * A point with x in wrapperHandle and y in previousReason. ViewServer stores the distance to
 * another point in fontHeader and reports whether it exceeds handlerID, so (0,0) to (3,4) stores 5
 * and returns true.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SymbolDesigner
    {
        internal const double handlerID = 0.00000000000001f;
        internal double wrapperHandle;
        internal double previousReason;
        internal double fontHeader;

        internal SymbolDesigner(double x, double y)
        {
            wrapperHandle = x;
            previousReason = y;
            fontHeader = 0;

        }
        internal bool ViewServer(SymbolDesigner other)
        {
            var a = other.wrapperHandle - wrapperHandle;
            var b = other.previousReason - previousReason;
            fontHeader = Math.Sqrt(a * a + b * b);
            return fontHeader > SymbolDesigner.handlerID;
        }
    }
}
