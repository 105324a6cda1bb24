/*
 * Builds preconfigured ReferenceService instances from constant data tables. Each factory creates
 * a fresh instance, sets BatchBuildAction from PaneToken.SplitClient and turns FindClient on, then
 * adds one all-zero IconTable. It then turns every row of a three-column ushort table into a
 * ViewLoader in EnableForm and appends a flat ushort list to NavigateNode. The two factories run
 * the same steps and differ only in the key passed to SplitClient and in their tables.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal partial class ReferenceService
    {
        /// <summary>
        /// Builds the instance with the large table, whose rows are listed in ascending order of
        /// their first column.
        /// </summary>
        private static ReferenceService ChangeTemplate()
        {
            var ret = new ReferenceService();

            // The key passed here is the only input that differs from HideClient apart from the
            // tables.
            ret.BatchBuildAction = PaneToken.SplitClient(619916);
            ret.FindClient = true;
            ret.OpenAddin.Add(new IconTable(0, 0, 0));

            // Each row is first value, packed middle value, third value. The middle value's low
            // two bits are the SelectionInfo and the bits above them form a separate number. In
            // every row whose low bits are 2, the third column is small and rises from row to row
            // (0, 2, 4, 6, 10, …, 113). In every other row it is a large value, and every row with
            // low bits 0 has a middle value of 0.
            var ranges = new ushort[,] 
            {
                { 0x00B0, 0, 0x204D },
                { 0x2010, 0, 0x1ED5 },
                { 0x2015, 6, 0x0000 },
                { 0x2018, 5, 0x2059 },
                { 0x201C, 5, 0x2057 },
                { 0x2025, 6, 2 },
                { 0x2032, 6, 4 },
                { 0x2190, 14, 6 },
                { 0x2195, 0, 0x2FB6 },
                { 0x21C4, 10, 10 },
                { 0x21E6, 14, 13 },
                { 0x2225, 0, 0x1ED7 },
                { 0x223C, 0, 0x1ED6 },
                { 0x22EF, 0, 0x1ED9 },
                { 0x2500, 5, 0x1D39 },
                { 0x2502, 5, 0x1D37 },
                { 0x2504, 5, 0x1D3D },
                { 0x2506, 5, 0x1D3B },
                { 0x2508, 5, 0x1D41 },
                { 0x250A, 5, 0x1D3F },
                { 0x250C, 90, 17 },
                { 0x2523, 5, 0x1D6A },
                { 0x2525, 30, 40 },
                { 0x252D, 9, 0x1D5D },
                { 0x2530, 0, 0x1D5C },
                { 0x2531, 9, 0x1D60 },
                { 0x2534, 0, 0x1D53 },
                { 0x2535, 9, 0x1D55 },
                { 0x2538, 0, 0x1D54 },
                { 0x2539, 9, 0x1D58 },
                { 0x253D, 9, 0x1D77 },
                { 0x2540, 34, 48 },
                { 0x2549, 5, 0x1D7E },
                { 0x261C, 14, 57 },
                { 0x2702, 0, 0x2F92 },
                { 0x27A1, 0, 0x2011 },
                { 0x3001, 5, 0x1ECF },
                { 0x3008, 37, 0x1EE3 },
                { 0x3013, 0, 0x204E },
                { 0x3014, 5, 0x1EDD },
                { 0x301C, 6, 61 },
                { 0x301F, 0, 0x1F15 },
                { 0x3041, 0, 0x1EEE },
                { 0x3043, 0, 0x1EEF },
                { 0x3045, 0, 0x1EF0 },
                { 0x3047, 0, 0x1EF1 },
                { 0x3049, 0, 0x1EF2 },
                { 0x3063, 0, 0x1EF3 },
                { 0x3083, 0, 0x1EF4 },
                { 0x3085, 0, 0x1EF5 },
                { 0x3087, 0, 0x1EF6 },
                { 0x308E, 0, 0x1EF7 },
                { 0x309B, 6, 63 },
                { 0x30A1, 0, 0x1EF8 },
                { 0x30A3, 0, 0x1EF9 },
                { 0x30A5, 0, 0x1EFA },
                { 0x30A7, 0, 0x1EFB },
                { 0x30A9, 0, 0x1EFC },
                { 0x30C3, 0, 0x1EFD },
                { 0x30E3, 0, 0x1EFE },
                { 0x30E5, 0, 0x1EFF },
                { 0x30E7, 0, 0x1F00 },
                { 0x30EE, 0, 0x1F01 },
                { 0x30F5, 5, 0x1F02 },
                { 0x30FC, 0, 0x1ED3 },
                { 0x3300, 0, 0x209E },
                { 0x3301, 5, 0x2EB6 },
                { 0x3303, 42, 65 },
                { 0x330E, 21, 0x2EC5 },
                { 0x3314, 22, 76 },
                { 0x331A, 13, 0x2ED0 },
                { 0x331E, 0, 0x20A1 },
                { 0x331F, 9, 0x2ED4 },
                { 0x3322, 22, 82 },
                { 0x3328, 5, 0x2EDC },
                { 0x332A, 6, 88 },
                { 0x332D, 0, 0x2EDF },
                { 0x332E, 9, 0x2EE2 },
                { 0x3331, 10, 90 },
                { 0x3334, 5, 0x2EE8 },
                { 0x3336, 30, 93 },
                { 0x333E, 9, 0x2EF4 },
                { 0x3341, 6, 101 },
                { 0x3343, 13, 0x2EF7 },
                { 0x3347, 14, 103 },
                { 0x334B, 5, 0x2EFC },
                { 0x334D, 6, 107 },
                { 0x334F, 5, 0x2EFE },
                { 0x3351, 14, 109 },
                { 0x3355, 5, 0x2F07 },
                { 0x3357, 0, 0x2098 },
                { 0x337F, 0, 0x2084 },
                { 0xFF08, 5, 0x1EDB },
                { 0xFF0C, 0, 0x204C },
                { 0xFF0E, 0, 0x2052 },
                { 0xFF1D, 0, 0x1EED },
                { 0xFF3B, 0, 0x1EDF },
                { 0xFF3D, 0, 0x1EE0 },
                { 0xFF3F, 0, 0x1ED2 },
                { 0xFF5B, 14, 113 },
                { 0xFFE3, 0, 0x1ED1 }
            };
            // GetLength(0) gives the row count of the rectangular array, so adding or removing a
            // row needs no other change.
            int rangeCount =  ranges.GetLength(0);
            // For row { 0x2190, 14, 6 }: 14 >> 2 = 3 and 14 & 3 = 2, giving ViewLoader(0x2190, 3,
            // (SelectionInfo)2, 6). For row { 0x2010, 0, 0x1ED5 }, both parts are 0. Rows are
            // added in table order.
            for (var index = 0; index < rangeCount; index++)
                ret.EnableForm.Add(new ViewLoader(ranges[index, 0], (ushort)((ranges[index, 1] >> 2) & 0xffff), (SelectionInfo)(ranges[index, 1] & 0x3), ranges[index, 2]));

            // Flat list appended unchanged and in order, with no per-entry decoding, unlike the
            // range table.
            ushort[] glyphs = new ushort[]
            {
                0x1ED4, 0x1ED7, 0x1EDA, 0x1ED9, 0x2051, 0x205B,
                0x2E2, 0x2E0, 0x2E3, 0x2E1, 0x2077, 0x2076, 0x2078,
                0x1F4C, 0x1F4E, 0x1F4B, 0x1F4D, 0x1D47, 0x1D49,
                0x1D48, 0x1D4A, 0x1D4F, 0x1D51, 0x1D50, 0x1D52,
                0x1D43, 0x1D45, 0x1D44, 0x1D46, 0x1D4B, 0x1D4D,
                0x1D4C, 0x1D4E, 0x1D63, 0x1D67, 0x1D65, 0x1D64,
                0x1D66, 0x1D69, 0x1D68, 0x1D6F, 0x1D6D, 0x1D6C,
                0x1D6E, 0x1D71, 0x1D70, 0x1D72, 0x1D5B, 0x1D75,
                0x1D74, 0x1D76, 0x1D7B, 0x1D7D, 0x1D7A, 0x1D7C,
                0x1D81, 0x1D80, 0x201D, 0x201B, 0x201E, 0x201C,
                0x1ED6, 0x1F14, 0x2050, 0x204F, 0x2092, 0x2EB8,
                0x208D, 0x2EB9, 0x2EBD, 0x2EBB, 0x2EC0, 0x2EBE,
                0x2EC2, 0x2EC4, 0x1F0E, 0x1F05, 0x2094, 0x208A,
                0x2ECC, 0x2093, 0x2ECE, 0x2089, 0x209C, 0x2ED7,
                0x2ED9, 0x1F0F, 0x1F09, 0x20A4, 0x1F11, 0x20A6,
                0x2EE5, 0x208E, 0x1F0B, 0x2EEE, 0x2EF0, 0x2097,
                0x2EF1, 0x209D, 0x2EEA, 0x2EF2, 0x2EF3, 0x209B,
                0x20A5, 0x2EFB, 0x1F04, 0x1F12, 0x1F07, 0x2091,
                0x1F0C, 0x2F02, 0x2F06, 0x2F03, 0x1EE1, 0x1ED8,
                0x1EE2, 0x1ED6            };
            // AddRange appends, so any entries NavigateNode already holds stay ahead of these.
            ret.NavigateNode.AddRange(glyphs);

            return ret;
        }

        /// <summary>
        /// Same construction steps as ChangeTemplate with a different SplitClient key and much
        /// smaller tables.
        /// </summary>
        private static ReferenceService HideClient()
        {
            var ret = new ReferenceService();

            ret.BatchBuildAction = PaneToken.SplitClient(619943);
            ret.FindClient = true;
            ret.OpenAddin.Add(new IconTable(0, 0, 0));

            // The same packing applies here. For the first row, 0xED is 237, so 237 >> 2 = 59 and
            // 237 & 3 = 1. For { 0x5D, 0x85, 0x124 }, 133 >> 2 = 33 and 133 & 3 = 1.
            var ranges = new ushort[,] 
            {
                { 0x20, 0xED, 0xE7 },
                { 0x5C, 0, 0x220F },
                { 0x5D, 0x85, 0x124 },
                { 0xA5, 0, 0x123 }

            };
            int rangeCount = ranges.GetLength(0);
            // Identical decoding loop to ChangeTemplate. A change to the bit layout must be made
            // in both places.
            for (var index = 0; index < rangeCount; index++)
                ret.EnableForm.Add(new ViewLoader(ranges[index, 0], (ushort)((ranges[index, 1] >> 2) & 0xffff), (SelectionInfo)(ranges[index, 1] & 0x3), ranges[index, 2]));

            // NavigateNode receives exactly one entry, a zero, rather than staying empty.
            ushort[] glyphs = new ushort[] { 0 };
            ret.NavigateNode.AddRange(glyphs);

            return ret;
        }
    }
}
