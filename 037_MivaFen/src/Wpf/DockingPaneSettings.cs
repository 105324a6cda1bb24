/*
 * Holds parallel lookup tables that SolutionScope reads to build PDF font dictionaries for its
 * built-in faces. The name table is indexed by the face number directly. Every other table has
 * eight rows and is indexed by the face number divided by four, so each run of four consecutive
 * names shares one row of descriptor data. Any added name or row has to keep these index
 * relationships aligned.
 */
using System;

namespace MivaFen.Wpf
{
    internal class DockingPaneSettings
    {

        /// <summary>
        /// Thirty-two names, used as both FontName and BaseFont. Index 9, for example, reads row 9
        /// / 4 = 2 of the eight-row tables.
        /// </summary>
        internal static string[] generator = { "Times-Roman", "Times-Bold", "Times-Italic", "Times-BoldItalic", "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique", "Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique", "MSung-Light-Acro", "HeiseiMin-W3-Acro", "HYSMyeongJo-Medium-Acro", "HeiseiKakuGo-W5-Acro", "MHei-Medium-Acro", "MSung-Light", "STSong-Light", "HeiseiMin-W3", "HeiseiKakuGo-W5", "HYSMyeongJo-Medium", "MHei-Medium", "HYGoThic-Medium", "HYSGGothic-Medium", "STHeiti-Regular", "STHeiti-Light", "MSungStd-Light", "HeiseiMinStd-W3", "HYSMyeongJoStd-Medium", "HeiseiKakuGoStd-W5", "MHeiStd-Medium" };

        /// <summary>
        /// Per row, entries 0 to 2 become the Registry, Ordering and Supplement of CIDSystemInfo,
        /// and entry 3 becomes the Panose value in the descriptor's Style dictionary.
        /// </summary>
        internal static string[][] currentManager = new[] {
            new[] { "Adobe", "Japan1", "1", @"-83 -305 1113 982" },
            new[] { "Adobe", "Japan1", "2", @"-83 -305 1113 982" },
            new[] { "Adobe", "Japan1", "6", @"-83 -305 1113 982" },
            new[] { "Adobe", "CNS1", "4", @"-83 -305 1113 982" },
            new[] { "Adobe", "CNS1", "5", @"-83 -305 1113 982" },
            new[] { "Adobe", "Korea1", "1", @"-83 -305 1113 982" },
            new[] { "Adobe", "Korea1", "2", @"-83 -305 1113 982" },
            new[] { "Adobe", "GB1", "2", @"-83 -305 1113 982" },
        };

        /// <summary>
        /// Encoding name written on the Type0 font for each row.
        /// </summary>
        internal static string[] parentAddress = { "UniJIS-UCS2-H", "UniJIS-UCS2-H", "UniJIS-UCS2-H", "UniCNS-UCS2-H", "UniCNS-UCS2-H", "UniKS-UCS2-H", "UniKS-UCS2-H", "UniGB-UCS2-H" };

        /// <summary>
        /// Per-row text written unchanged as the descendant font's W entry.
        /// </summary>
        internal static string[] syncObjectLength = { "V", "V", "V", "H", "H", "H", "H", "H" };

        internal static int[] childName = { 4, 6, 34, 4, 6, 4, 6, 6 }; // Flags

        /// <summary>
        /// Each string holds four numbers that ListBitmap splits on spaces and brackets to rebuild
        /// the box.
        /// </summary>
        internal static string[] keywordsHandle = { @"-148 -169 1001 905", @"-162 -169 1134 905", @"-29 -169 1122 1068", @"0 -136 1000 880", @"0 -136 1000 880", @"0 -136 1000 880", @"0 -136 1000 880", @"0 -136 1000 880" }; // FontBBox

        /// <summary>
        /// Eleven values per row, in this order: ItalicAngle, Ascent, Descent, Leading, CapHeight,
        /// XHeight, StemV, StemH, AvgWidth, MaxWidth, MissingWidth. Entry 4 also drives
        /// SolutionScope.ConnectFile.
        /// </summary>
        internal static double[][] rootGenerator = new[] {
            new[]{ 0.0, 875.0, -125.0, 250.0, 718.0, 500.0, 93.0, 93.0, 689.0, 1000.0, 500.0 },
            new[]{ 0.0, 857.0, -143.0, 250.0, 718.0, 500.0, 93.0, 93.0, 702.0, 1000.0, 500.0 },
            new[]{ 0.0, 1317.0, -340.0, 250.0, 742.0, 501.0, 80.0, 0.0, 500.0, 1000.0, 500.0 },
            new[]{ 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new[]{ 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new[]{ 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new[]{ 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new[]{ 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
        };
    }
}
