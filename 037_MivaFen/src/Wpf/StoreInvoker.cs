/*
 * Holds the PFM extended metrics block read by ReadExtendedMetrics. BatchBuildMethod uses
 * capHeight, xHeight, lowerCaseDescent and slant, dividing slant by ten for the italic angle.
 */
using System;

namespace MivaFen.Wpf
{
	/// <exclude/>
    class StoreInvoker
    {
        internal UInt16 size;
        internal byte[] scaleFields;
        internal UInt16 capHeight;
        internal UInt16 xHeight;
        internal UInt16 lowerCaseAscent;
        internal UInt16 lowerCaseDescent;
        internal Int16 slant;
        internal Int16 superscript;
        internal Int16 subscript;
        internal Int16 superscriptSize;
        internal Int16 subscriptSize;
        internal Int16 underlineOffset;
        internal Int16 underlineWidth;
    }
}
