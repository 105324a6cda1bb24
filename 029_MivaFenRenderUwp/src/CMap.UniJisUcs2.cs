/*
 * Two private static factories each build and return a new CMap. Each one sets the name and the
 * horizontal flag, adds one codespace range, turns a rectangular ushort table into CMapRange rows,
 * and appends a ushort sequence to Values. Both read table rows the same way: column 0 is the
 * first CMapRange argument, column 1 is split into a ushort argument and a CMapType, and column 2
 * is the last argument. Neither factory reads or writes static state, so they can run in any order
 * and each result belongs to its caller.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Contains data for interchange between CJK Unicodes and CPDucodes.
    /// </summary>
    internal partial class CMap
    {
        /// <summary>
        /// Builds a fresh map for the "UniJIS-UCS2-V" name on each call, so callers never share
        /// list contents. Rows go into Ranges and glyph codes into Values, both in source
        /// order.
        /// </summary>
        private static CMap CreateUniJisUcs2V()
        {
            // This local instance is what gets filled and returned, so the Ranges, Values and
            // CodespaceRanges changed below are this map's own lists.
            var map = new CMap();

            map.Name = "UniJIS-UCS2-V";
            map.IsHorizontal = true;

            // Exactly one codespace range is added here, and this builder adds no others.
            map.CodespaceRanges.Add(new CodespaceRange(0, 0, 0));

            //Initialize UnicodeToCpducodeMap
            var unicodeToCpducodeMap = new ushort[,]
                {
                    {176,0,8269},
                    {8208,0,7893},
                    {8213,6,0},
                    {8216,5,8281},
                    {8220,5,8279},
                    {8229,6,2},
                    {8242,6,4},
                    {8592,14,6},
                    {8597,0,12214},
                    {8644,10,10},
                    {8678,14,13},
                    {8741,0,7895},
                    {8764,0,7894},
                    {8943,0,7897},
                    {9472,5,7481},
                    {9474,5,7479},
                    {9476,5,7485},
                    {9478,5,7483},
                    {9480,5,7489},
                    {9482,5,7487},
                    {9484,90,17},
                    {9507,5,7530},
                    {9509,30,40},
                    {9517,9,7517},
                    {9520,0,7516},
                    {9521,9,7520},
                    {9524,0,7507},
                    {9525,9,7509},
                    {9528,0,7508},
                    {9529,9,7512},
                    {9533,9,7543},
                    {9536,34,48},
                    {9545,5,7550},
                    {9756,14,57},
                    {9986,0,12178},
                    {10145,0,8209},
                    {12289,5,7887},
                    {12296,37,7907},
                    {12307,0,8270},
                    {12308,5,7901},
                    {12316,6,61},
                    {12319,0,7957},
                    {12353,0,7918},
                    {12355,0,7919},
                    {12357,0,7920},
                    {12359,0,7921},
                    {12361,0,7922},
                    {12387,0,7923},
                    {12419,0,7924},
                    {12421,0,7925},
                    {12423,0,7926},
                    {12430,0,7927},
                    {12443,6,63},
                    {12449,0,7928},
                    {12451,0,7929},
                    {12453,0,7930},
                    {12455,0,7931},
                    {12457,0,7932},
                    {12483,0,7933},
                    {12515,0,7934},
                    {12517,0,7935},
                    {12519,0,7936},
                    {12526,0,7937},
                    {12533,5,7938},
                    {12540,0,7891},
                    {13056,0,8350},
                    {13057,5,11958},
                    {13059,42,65},
                    {13070,21,11973},
                    {13076,22,76},
                    {13082,13,11984},
                    {13086,0,8353},
                    {13087,9,11988},
                    {13090,22,82},
                    {13096,5,11996},
                    {13098,6,88},
                    {13101,0,11999},
                    {13102,9,12002},
                    {13105,10,90},
                    {13108,5,12008},
                    {13110,30,93},
                    {13118,9,12020},
                    {13121,6,101},
                    {13123,13,12023},
                    {13127,14,103},
                    {13131,5,12028},
                    {13133,6,107},
                    {13135,5,12030},
                    {13137,14,109},
                    {13141,5,12039},
                    {13143,0,8344},
                    {13183,0,8324},
                    {65288,5,7899},
                    {65292,0,8268},
                    {65294,0,8274},
                    {65309,0,7917},
                    {65339,0,7903},
                    {65341,0,7904},
                    {65343,0,7890},
                    {65371,14,113},
                    {65507,0,7889},
                };

            // GetLength(0) counts rows, not elements. A C# rectangular array initializer rejects
            // rows of unequal length at compile time, so every row is known to have the three
            // columns the loop indexes.
            var unicodeToCpducodeMapRowCount = unicodeToCpducodeMap.GetLength(0);

            // Rows are appended in table order. The table's first column rises steadily from 176
            // to 65507, so the rows this loop adds to Ranges keep that ascending order.
            for (var index = 0; index < unicodeToCpducodeMapRowCount; index++)
            {
                // Column 1 packs two fields: the low 2 bits become the CMapType and the
                // remaining bits become the ushort argument. Because >> binds tighter than &, the
                // shift happens before the mask. For example, {9484,90,17} gives 90 >> 2 = 22 and
                // 90 & 3 = 2, and {8592,14,6} gives 3 and 2.
                map.Ranges.Add(new CMapRange(unicodeToCpducodeMap[index, 0], (ushort)(unicodeToCpducodeMap[index, 1] >> 2 & 0xffff), (CMapType)(unicodeToCpducodeMap[index, 1] & 0x3), unicodeToCpducodeMap[index, 2]));
            }

            //Initialize VerticalGroup array
            var verticalGroup = new ushort[]
                {
                    7892,
                    7895,
                    7898,
                    7897,
                    8273,
                    8283,
                    738,
                    736,
                    739,
                    737,
                    8311,
                    8310,
                    8312,
                    8012,
                    8014,
                    8011,
                    8013,
                    7495,
                    7497,
                    7496,
                    7498,
                    7503,
                    7505,
                    7504,
                    7506,
                    7491,
                    7493,
                    7492,
                    7494,
                    7499,
                    7501,
                    7500,
                    7502,
                    7523,
                    7527,
                    7525,
                    7524,
                    7526,
                    7529,
                    7528,
                    7535,
                    7533,
                    7532,
                    7534,
                    7537,
                    7536,
                    7538,
                    7515,
                    7541,
                    7540,
                    7542,
                    7547,
                    7549,
                    7546,
                    7548,
                    7553,
                    7552,
                    8221,
                    8219,
                    8222,
                    8220,
                    7894,
                    7956,
                    8272,
                    8271,
                    8338,
                    11960,
                    8333,
                    11961,
                    11965,
                    11963,
                    11968,
                    11966,
                    11970,
                    11972,
                    7950,
                    7941,
                    8340,
                    8330,
                    11980,
                    8339,
                    11982,
                    8329,
                    8348,
                    11991,
                    11993,
                    7951,
                    7945,
                    8356,
                    7953,
                    8358,
                    12005,
                    8334,
                    7947,
                    12014,
                    12016,
                    8343,
                    12017,
                    8349,
                    12010,
                    12018,
                    12019,
                    8347,
                    8357,
                    12027,
                    7940,
                    7954,
                    7943,
                    8337,
                    7948,
                    12034,
                    12038,
                    12035,
                    7905,
                    7896,
                    7906,
                    7894,
                };
            // AddRange appends in order and keeps duplicates, so 7894 appears twice here. Any
            // position-based use of Values depends on this exact sequence.
            map.Values.AddRange(verticalGroup);

            // The returned map is not cached here. A later call builds a separate object, so
            // changes a caller makes to one result do not reach another.
            return map;
        }

        /// <summary>
        /// Builds the "UniJIS-UCS2-HW-H" map in the same steps as CreateUniJisUcs2V, but with a
        /// four-row table and a one-element Values sequence. It also returns a new instance on
        /// every call.
        /// </summary>
        private static CMap CreateUniJisUcs2HwH()
        {
            // A fresh map again, so nothing filled in by CreateUniJisUcs2V carries over into this
            // one.
            var map = new CMap();

            map.Name = "UniJIS-UCS2-HW-H";
            map.IsHorizontal = true;

            // Same single codespace range as the vertical builder, so both maps start from the
            // same codespace setup.
            map.CodespaceRanges.Add(new CodespaceRange(0, 0, 0));

            //Initialize UnicodeToCpducodeMap
            var unicodeToCpducodeMap = new ushort[,]
                {
                    {32,237,231},
                    {92,0,8719},
                    {93,133,292},
                    {165,0,291},
                };

            // The first column rises across the four rows (32, 92, 93, 165), so Ranges gets them
            // in ascending order.
            var unicodeToCpducodeMapRowCount = unicodeToCpducodeMap.GetLength(0);

            // The loop body matches the one in CreateUniJisUcs2V, so the packed middle column
            // means the same thing in both tables.
            for (var index = 0; index < unicodeToCpducodeMapRowCount; index++)
            {
                // Tracing the packed column: {32,237,231} gives 237 >> 2 = 59 and 237 & 3 = 1,
                // {93,133,292} gives 33 and 1, and {92,0,8719} gives 0 and 0. The ushort is
                // promoted to int before the shift, so the result is at most 16383 and the 0xffff
                // mask leaves it unchanged before the cast back to ushort.
                map.Ranges.Add(new CMapRange(unicodeToCpducodeMap[index, 0], (ushort)(unicodeToCpducodeMap[index, 1] >> 2 & 0xffff), (CMapType)(unicodeToCpducodeMap[index, 1] & 0x3), unicodeToCpducodeMap[index, 2]));
            }

            //Initialize VerticalGroup array
            var verticalGroup = new ushort[]
                {
                    0,
                };
            // This list holds a single zero entry rather than being empty, so Values always has
            // one element after this call.
            map.Values.AddRange(verticalGroup);

            // The caller gets a map whose Ranges hold the four decoded rows in table order and
            // whose Values end with one zero.
            return map;
        }
    }
}
