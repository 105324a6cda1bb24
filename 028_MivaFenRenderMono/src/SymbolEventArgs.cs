/*
 * A 2-D point that can cache its distance to another point. The comparison tells callers whether
 * the two points coincide.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class SymbolEventArgs
    {
        /// <summary>
        /// The limit for coincidence. It is written as a float literal and widened to double.
        /// </summary>
        internal const double syncObjectHandle = 1E-14f;
        internal double firstNode;
        internal double nodeInstance;
        internal double handlerID;

        internal SymbolEventArgs(double ANewCos, double ANewSin)
        {
            firstNode = ANewCos;
            nodeInstance = ANewSin;
            handlerID = 0;
        }

        /// <summary>
        /// Stores the Euclidean distance in handlerID and returns true only when it exceeds the
        /// limit. Identical points give 0 and false.
        /// </summary>
        internal bool DisconnectFile(SymbolEventArgs APreviousPoint)
        {
            double dx = APreviousPoint.firstNode - firstNode;
            double dy = APreviousPoint.nodeInstance - nodeInstance;
            handlerID = Math.Sqrt(dx * dx + dy * dy);
            return (handlerID > SymbolEventArgs.syncObjectHandle);
        }
    }
}
