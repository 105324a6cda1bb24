/*
 * Stores four numbers in a fixed-layout struct, which other wrappers pass to native code, and can
 * pack the four into one 32-bit integer.
 */
using System;
using System.Runtime.InteropServices;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class MenuStream
    {
        internal PaneTable previousName;

        internal MenuStream(double previousName, double nextLog, double versionList, double lockAvailable)
        {
            this.previousName = new PaneTable();
            this.previousName.previousName = previousName;
            this.previousName.nextLog = nextLog;
            this.previousName.versionList = versionList;
            this.previousName.lockAvailable = lockAvailable;
        }

        /// <summary>
        /// Scales each component by 255 and adds 0.5 before the cast truncates, so values round to
        /// the nearest integer; the first field goes in the top byte. For example, (1, 0.5, 0, 1)
        /// gives 255, 128, 0, 255, which is 0xFF8000FF. Each component must lie in 0..1 to fit its
        /// byte.
        /// </summary>
        internal UInt32 CopyFunction()
        {
            return ((UInt32)((previousName.previousName * 255) + 0.5) << 24)
                    + ((UInt32)((previousName.nextLog * 255) + 0.5) << 16)
                    + ((UInt32)((previousName.versionList * 255) + 0.5) << 8)
                    + ((UInt32)((previousName.lockAvailable * 255) + 0.5));
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct PaneTable
        {
            internal double previousName;
            internal double nextLog;
            internal double versionList;
            internal double lockAvailable;
        }
    }
}
