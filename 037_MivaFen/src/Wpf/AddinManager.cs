/*
 * Declares integer constants laid out as bit flags: zero, then single bits from 1 to 64 and from
 * 0x01000000 to 0x08000000, so they can be combined with OR and tested with AND.
 */
using System;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class AddinManager
    {
        internal const Int32 logPosition = 0;
        internal const Int32 managerInitialized = 1;
        internal const Int32 pathHeader = 2;
        internal const Int32 firstWindow = 4;
        internal const Int32 lockMap = 8;
        internal const Int32 generatorDisposed = 16;
        internal const Int32 nextPath = 32;
        internal const Int32 addressInstance = 64;
        internal const Int32 filterMap = 0x01000000;
        internal const Int32 nextReason = 0x02000000;
        internal const Int32 nextHandler = 0x04000000;
        internal const Int32 keywordsList = 0x08000000;
        /// <summary>
        /// currentNames has the same value as filterMap, so a test for either one also matches the
        /// other.
        /// </summary>
        internal const Int32 currentNames = 0x01000000;
    }
}
