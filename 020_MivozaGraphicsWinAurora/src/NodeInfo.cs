/*
 * Holds four doubles in a packed sequential struct that AssemblyHelper and EmulatorDictionary hand
 * to StreamQueue. It can also pack the four values into one UInt32, with the first value in the
 * top byte.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class NodeInfo
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct Vector
        {
            internal Double nodeCount;
            internal Double colorHeader;
            internal Double parentPropStore;
            internal Double managerCount;
        }

        internal Vector nodeCount;

        internal NodeInfo(Double nodeCount, Double colorHeader,
                          Double parentPropStore, Double managerCount)
        {
            this.nodeCount = new Vector();
            this.nodeCount.nodeCount = nodeCount;
            this.nodeCount.colorHeader = colorHeader;
            this.nodeCount.parentPropStore = parentPropStore;
            this.nodeCount.managerCount = managerCount;
        }

        internal UInt32 ProcessConfig()
        {
            // Each value is scaled by 255 and rounded by adding 0.5 before truncation, so (1.0,
            // 0.5, 0.0, 1.0) gives 255, 128, 0, 255, which is 0xFF8000FF. Values above 1 spill
            // into the next byte, because the parts are added rather than masked.
            return (((UInt32)((nodeCount.nodeCount * 255.0) + 0.5)) << 24) +
            (((UInt32)((nodeCount.colorHeader * 255.0) + 0.5)) << 16) +
            (((UInt32)((nodeCount.parentPropStore * 255.0) + 0.5)) << 8) +
            ((UInt32)((nodeCount.managerCount * 255.0) + 0.5));
        }
    }
}
