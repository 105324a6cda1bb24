/*
 * Builds preset ConditionAttribute instances from hard-coded tables. Each factory creates a new
 * instance, sets TestAssembly from EditorTable.CloneMenu and sets RegisterQueue to true. It then
 * adds one ConditionSet built from zeros, turns each row of a three-column ushort table into an
 * EmulatorCollection, and appends a flat ushort list to OpenAddin. The middle column of every row
 * packs two fields, which the loop splits with a shift and a mask. The two factories differ only
 * in the CloneMenu argument and the table contents.
 */
using System.Collections.Generic;

namespace SeldaZo {
    /// <summary>
    /// Holds a text value, a flag and three lists. The lists are get-only properties, so the
    /// factories fill them with Add and AddRange instead of assigning new lists.
    /// </summary>
    internal class ConditionAttribute {
        internal string TestAssembly { get; set; }  
        internal bool RegisterQueue { get; set; }
        internal List<ConditionSet> ProcessBuilder { get; }
        internal List<EmulatorCollection> JoinReference { get; }
        internal List<ushort> OpenAddin { get; }



        /// <summary>
        /// Assembles the larger preset. The steps run in a fixed order: scalar settings, one
        /// ConditionSet, the table rows, then the values run.
        /// </summary>
        private static ConditionAttribute RemoveResource() {
            var result = new ConditionAttribute();
            result.TestAssembly = EditorTable.CloneMenu(1617);
            result.RegisterQueue = true;
            result.ProcessBuilder.Add(new ConditionSet(0x0000, 0, 0));
            // Each row holds a key, a packed middle field (count << 2 | kind) and a third value,
            // and keys appear in ascending order. Every kind-0 row has count 0. In kind-2 rows the
            // third column starts at 0 and grows by the previous kind-2 row's count plus one. For
            // example, 0x2190 has count 3 at 0x0006, and the next kind-2 row, 0x21C4, sits at
            // 0x000A.
            var mapping = new ushort[,] {
                {0x00B0, 0<<2 | 0, 0x204D},
                {0x2010, 0<<2 | 0, 0x1ED5},
                {0x2015, 1<<2 | 2, 0},
                {0x2018, 1<<2 | 1, 0x2059},
                {0x201C, 1<<2 | 1, 0x2057},
                {0x2025, 1<<2 | 2, 0x0002},
                {0x2032, 1<<2 | 2, 0x0004},
                {0x2190, 3<<2 | 2, 0x0006},
                {0x2195, 0<<2 | 0, 0x2FB6},
                {0x21C4, 2<<2 | 2, 0x000A},
                {0x21E6, 3<<2 | 2, 0x000D},
                {0x2225, 0<<2 | 0, 0x1ED7},
                {0x223C, 0<<2 | 0, 0x1ED6},
                {0x22EF, 0<<2 | 0, 0x1ED9},
                {0x2500, 1<<2 | 1, 0x1D39},
                {0x2502, 1<<2 | 1, 0x1D37},
                {0x2504, 1<<2 | 1, 0x1D3D},
                {0x2506, 1<<2 | 1, 0x1D3B},
                {0x2508, 1<<2 | 1, 0x1D41},
                {0x250A, 1<<2 | 1, 0x1D3F},
                {0x250C, 22<<2 | 2, 0x0011},
                {0x2523, 1<<2 | 1, 0x1D6A},
                {0x2525, 7<<2 | 2, 0x0028},
                {0x252D, 2<<2 | 1, 0x1D5D},
                {0x2530, 0<<2 | 0, 0x1D5C},
                {0x2531, 2<<2 | 1, 0x1D60},
                {0x2534, 0<<2 | 0, 0x1D53},
                {0x2535, 2<<2 | 1, 0x1D55},
                {0x2538, 0<<2 | 0, 0x1D54},
                {0x2539, 2<<2 | 1, 0x1D58},
                {0x253D, 2<<2 | 1, 0x1D77},
                {0x2540, 8<<2 | 2, 0x0030},
                {0x2549, 1<<2 | 1, 0x1D7E},
                {0x261C, 3<<2 | 2, 0x0039},
                {0x2702, 0<<2 | 0, 0x2F92},
                {0x27A1, 0<<2 | 0, 0x2011},
                {0x3001, 1<<2 | 1, 0x1ECF},
                {0x3008, 9<<2 | 1, 0x1EE3},
                {0x3013, 0<<2 | 0, 0x204E},
                {0x3014, 1<<2 | 1, 0x1EDD},
                {0x301C, 1<<2 | 2, 0x003D},
                {0x301F, 0<<2 | 0, 0x1F15},
                {0x3041, 0<<2 | 0, 0x1EEE},
                {0x3043, 0<<2 | 0, 0x1EEF},
                {0x3045, 0<<2 | 0, 0x1EF0},
                {0x3047, 0<<2 | 0, 0x1EF1},
                {0x3049, 0<<2 | 0, 0x1EF2},
                {0x3063, 0<<2 | 0, 0x1EF3},
                {0x3083, 0<<2 | 0, 0x1EF4},
                {0x3085, 0<<2 | 0, 0x1EF5},
                {0x3087, 0<<2 | 0, 0x1EF6},
                {0x308E, 0<<2 | 0, 0x1EF7},
                {0x309B, 1<<2 | 2, 0x003F},
                {0x30A1, 0<<2 | 0, 0x1EF8},
                {0x30A3, 0<<2 | 0, 0x1EF9},
                {0x30A5, 0<<2 | 0, 0x1EFA},
                {0x30A7, 0<<2 | 0, 0x1EFB},
                {0x30A9, 0<<2 | 0, 0x1EFC},
                {0x30C3, 0<<2 | 0, 0x1EFD},
                {0x30E3, 0<<2 | 0, 0x1EFE},
                {0x30E5, 0<<2 | 0, 0x1EFF},
                {0x30E7, 0<<2 | 0, 0x1F00},
                {0x30EE, 0<<2 | 0, 0x1F01},
                {0x30F5, 1<<2 | 1, 0x1F02},
                {0x30FC, 0<<2 | 0, 0x1ED3},
                {0x3300, 0<<2 | 0, 0x209E},
                {0x3301, 1<<2 | 1, 0x2EB6},
                {0x3303, 10<<2 | 2, 0x0041},
                {0x330E, 5<<2 | 1, 0x2EC5},
                {0x3314, 5<<2 | 2, 0x004C},
                {0x331A, 3<<2 | 1, 0x2ED0},
                {0x331E, 0<<2 | 0, 0x20A1},
                {0x331F, 2<<2 | 1, 0x2ED4},
                {0x3322, 5<<2 | 2, 0x0052},
                {0x3328, 1<<2 | 1, 0x2EDC},
                {0x332A, 1<<2 | 2, 0x0058},
                {0x332D, 0<<2 | 0, 0x2EDF},
                {0x332E, 2<<2 | 1, 0x2EE2},
                {0x3331, 2<<2 | 2, 0x005A},
                {0x3334, 1<<2 | 1, 0x2EE8},
                {0x3336, 7<<2 | 2, 0x005D},
                {0x333E, 2<<2 | 1, 0x2EF4},
                {0x3341, 1<<2 | 2, 0x0065},
                {0x3343, 3<<2 | 1, 0x2EF7},
                {0x3347, 3<<2 | 2, 0x0067},
                {0x334B, 1<<2 | 1, 0x2EFC},
                {0x334D, 1<<2 | 2, 0x006B},
                {0x334F, 1<<2 | 1, 0x2EFE},
                {0x3351, 3<<2 | 2, 0x006D},
                {0x3355, 1<<2 | 1, 0x2F07},
                {0x3357, 0<<2 | 0, 0x2098},
                {0x337F, 0<<2 | 0, 0x2084},
                {0xFF08, 1<<2 | 1, 0x1EDB},
                {0xFF0C, 0<<2 | 0, 0x204C},
                {0xFF0E, 0<<2 | 0, 0x2052},
                {0xFF1D, 0<<2 | 0, 0x1EED},
                {0xFF3B, 0<<2 | 0, 0x1EDF},
                {0xFF3D, 0<<2 | 0, 0x1EE0},
                {0xFF3F, 0<<2 | 0, 0x1ED2},
                {0xFF5B, 3<<2 | 2, 0x0071},
                {0xFFE3, 0<<2 | 0, 0x1ED1},
            };
            // GetLength(0) is the number of rows, so rows can be added or removed without touching
            // the loop bounds.
            for (int i = 0, len = mapping.GetLength(0); i < len; i++) {
                // Unpacks the middle column. For {0x250C, 22<<2 | 2, 0x0011} the stored value is
                // 90: 90 >> 2 gives 22 as the second argument, and 90 & 0x3 gives 2, cast to
                // Toolbox. A count must stay at or below 16383 to fit in a ushort beside the two
                // low bits.
                result.JoinReference.Add(new EmulatorCollection(
                                            mapping[i,0], 
                                            (ushort)(mapping[i,1] >> 2 & 0xFFFF), 
                                            (Toolbox)(mapping[i,1] & 0x3), 
                                            mapping[i,2]
                                        ));
            }
            // Copied into OpenAddin in the listed order, because AddRange appends elements in
            // sequence, so moving an entry here changes its position in that list.
            ushort[] values = new ushort[] {
                0x1ED4,0x1ED7,0x1EDA,0x1ED9, 0x2051,0x205B, 0x02E2,0x02E0,0x02E3,0x02E1,
                0x2077,0x2076,0x2078, 0x1F4C,0x1F4E,0x1F4B,0x1F4D,
                0x1D47,0x1D49,0x1D48,0x1D4A, 0x1D4F,0x1D51,0x1D50,0x1D52,
                0x1D43,0x1D45,0x1D44,0x1D46, 0x1D4B,0x1D4D,0x1D4C,0x1D4E,
                0x1D63,0x1D67,0x1D65,0x1D64,0x1D66, 0x1D69,0x1D68, 0x1D6F,0x1D6D,0x1D6C,0x1D6E,
                0x1D71,0x1D70,0x1D72, 0x1D5B, 0x1D75,0x1D74,0x1D76, 0x1D7B,0x1D7D,0x1D7A,0x1D7C,
                0x1D81,0x1D80, 0x201D,0x201B,0x201E,0x201C,
                0x1ED6,0x1F14,0x2050,0x204F, 0x2092,0x2EB8,0x208D,0x2EB9,
                0x2EBD,0x2EBB,0x2EC0,0x2EBE,0x2EC2,0x2EC4, 0x1F0E,0x1F05,0x2094,0x208A,
                0x2ECC,0x2093,0x2ECE,0x2089, 0x209C,0x2ED7,0x2ED9,0x1F0F,0x1F09,
                0x20A4,0x1F11,0x20A6,0x2EE5, 0x208E,0x1F0B,0x2EEE,0x2EF0,
                0x2097,0x2EF1,0x209D,0x2EEA, 0x2EF2,0x2EF3,0x209B,0x20A5,0x2EFB,
                0x1F04,0x1F12,0x1F07,0x2091,0x1F0C, 0x2F02,0x2F06,0x2F03,
                0x1EE1,0x1ED8,0x1EE2,0x1ED6
            };
            result.OpenAddin.AddRange(values);
            return result;
        }
        
        /// <summary>
        /// Smaller preset built the same way as RemoveResource. It differs in the CloneMenu
        /// argument, in a four-row table that uses only kinds 0 and 1, and in a one-entry values
        /// list.
        /// </summary>
        private static ConditionAttribute QuoteBitmap() {
            var result = new ConditionAttribute();
            result.TestAssembly = EditorTable.CloneMenu(1644);
            result.RegisterQueue = true;
            result.ProcessBuilder.Add(new ConditionSet(0x0000, 0, 0));
            // Example: {0x0020, 59<<2 | 1, 0x00E7} unpacks to count 59 and kind 1. The 0x005C and
            // 0x00A5 rows unpack to count 0 and kind 0.
            var mapping = new ushort[,] {
                {0x0020, 59<<2 | 1, 0x00E7},
                {0x005C, 0<<2 | 0, 0x220F},
                {0x005D, 33<<2 | 1, 0x0124},
                {0x00A5, 0<<2 | 0, 0x0123},
            };
            // Same unpacking loop as in RemoveResource. With four rows it adds four
            // EmulatorCollection entries after the single ConditionSet.
            for (int i = 0, len = mapping.GetLength(0); i < len; i++) {
                result.JoinReference.Add(new EmulatorCollection(
                                            mapping[i,0], 
                                            (ushort)(mapping[i,1] >> 2 & 0xFFFF), 
                                            (Toolbox)(mapping[i,1] & 0x3), 
                                            mapping[i,2]
                                        ));
            }
            // OpenAddin still receives one entry here, although no row in this table has kind 2.
            ushort[] values = new ushort[] {
                0x0000
            };
            result.OpenAddin.AddRange(values);
            return result;
        }

    }
}
