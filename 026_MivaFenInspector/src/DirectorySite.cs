/*
 * Plain data holder with five integer fields and a bool array and two int arrays, each array sized
 * by a length looked up through SaveLine; it has no methods.
 */
using System;

namespace MivaFen.Inspector
{
    class DirectorySite
    {
        internal int Flags;
        internal int MessageCount;
        internal int StopBits;
        internal int CollectionCode;
        internal int ParityScheme;
        internal bool[] Mask = new bool[PaneManagerContextEditor.SaveLine(0x1C000A)];
        internal int[] Buffer = new int[PaneManagerContextEditor.SaveLine(0x1C000E)];
        internal int[] Offset = new int[PaneManagerContextEditor.SaveLine(0x1C0012)];
    }
}
