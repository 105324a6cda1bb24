/*
 * Builds two fixed TextFileEventArgs instances, one named "UniJIS-UCS2-V" and one
 * "UniJIS-UCS2-HW-H", from inline ushort tables. Each factory sets the name and JoinToolbox and
 * adds a single DirectoryInvoker(0, 0, 0). It then turns every row of a three-column table into a
 * ServerContext and appends a flat ushort array to ExtractSelection. The middle column of each row
 * packs two values: its bits above the lowest two become the second ServerContext argument, and
 * its lowest two bits become a ConfigSite. The two factories share no state, and each call returns
 * a new object.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The three lists are get-only properties created empty for each instance, so the factories
    /// fill them with Add and AddRange instead of assigning them.
    /// </summary>
    class TextFileEventArgs
    {
        internal string NavigateEditor { get; set; }
        internal bool JoinToolbox { get; set; }
        internal List<DirectoryInvoker> CopyImage { get; } = new List<DirectoryInvoker>();
        internal List<ServerContext> CheckEmulator { get; } = new List<ServerContext>();
        /// <summary>
        /// Filled from a substitution array, after the ServerContext rows are added.
        /// </summary>
        internal List<ushort> ExtractSelection { get; } = new List<ushort>();

        /// <summary>
        /// Builds the "UniJIS-UCS2-V" instance, with 101 ServerContext entries and 117
        /// ExtractSelection entries.
        /// </summary>
        static TextFileEventArgs DeployGroup()
        {
            var inf = new TextFileEventArgs();
            inf.NavigateEditor = "UniJIS-UCS2-V";
            inf.JoinToolbox = true;

            inf.CopyImage.Add(new DirectoryInvoker(0, 0, 0));

            // Each row is first code, packed word, third value. Row { 0x2015, 6, 0 } unpacks to 6
            // >> 2 = 1 and 6 & 3 = 2, and row { 0x250c, 90, 17 } unpacks to 22 and 2. Rows ascend
            // by first code, and a row's first code plus its unpacked count stays below the next
            // row's first code: 0x2500 + 1 is below 0x2502.
            ushort[,] cmap =
            {
                { 0xb0, 0, 0x204d },
                { 0x2010, 0, 0x1ed5 },
                { 0x2015, 6, 0 },
                { 0x2018, 5, 0x2059 },
                { 0x201c, 5, 0x2057 },
                { 0x2025, 6, 2 },
                { 0x2032, 6, 4 },
                { 0x2190, 14, 6 },
                { 0x2195, 0, 0x2fb6 },
                { 0x21c4, 10, 10 },
                { 0x21e6, 14, 13 },
                { 0x2225, 0, 0x1ed7 },
                { 0x223c, 0, 0x1ed6 },
                { 0x22ef, 0, 0x1ed9 },
                { 0x2500, 5, 0x1d39 },
                { 0x2502, 5, 0x1d37 },
                { 0x2504, 5, 0x1d3d },
                { 0x2506, 5, 0x1d3b },
                { 0x2508, 5, 0x1d41 },
                { 0x250a, 5, 0x1d3f },
                { 0x250c, 90, 17 },
                { 0x2523, 5, 0x1d6a },
                { 0x2525, 30, 40 },
                { 0x252d, 9, 0x1d5d },
                { 0x2530, 0, 0x1d5c },
                { 0x2531, 9, 0x1d60 },
                { 0x2534, 0, 0x1d53 },
                { 0x2535, 9, 0x1d55 },
                { 0x2538, 0, 0x1d54 },
                { 0x2539, 9, 0x1d58 },
                { 0x253d, 9, 0x1d77 },
                { 0x2540, 34, 48 },
                { 0x2549, 5, 0x1d7e },
                { 0x261c, 14, 57 },
                { 0x2702, 0, 0x2f92 },
                { 0x27a1, 0, 0x2011 },
                { 0x3001, 5, 0x1ecf },
                { 0x3008, 37, 0x1ee3 },
                { 0x3013, 0, 0x204e },
                { 0x3014, 5, 0x1edd },
                { 0x301c, 6, 61 },
                { 0x301f, 0, 0x1f15 },
                { 0x3041, 0, 0x1eee },
                { 0x3043, 0, 0x1eef },
                { 0x3045, 0, 0x1ef0 },
                { 0x3047, 0, 0x1ef1 },
                { 0x3049, 0, 0x1ef2 },
                { 0x3063, 0, 0x1ef3 },
                { 0x3083, 0, 0x1ef4 },
                { 0x3085, 0, 0x1ef5 },
                { 0x3087, 0, 0x1ef6 },
                { 0x308e, 0, 0x1ef7 },
                { 0x309b, 6, 63 },
                { 0x30a1, 0, 0x1ef8 },
                { 0x30a3, 0, 0x1ef9 },
                { 0x30a5, 0, 0x1efa },
                { 0x30a7, 0, 0x1efb },
                { 0x30a9, 0, 0x1efc },
                { 0x30c3, 0, 0x1efd },
                { 0x30e3, 0, 0x1efe },
                { 0x30e5, 0, 0x1eff },
                { 0x30e7, 0, 0x1f00 },
                { 0x30ee, 0, 0x1f01 },
                { 0x30f5, 5, 0x1f02 },
                { 0x30fc, 0, 0x1ed3 },
                { 0x3300, 0, 0x209e },
                { 0x3301, 5, 0x2eb6 },
                { 0x3303, 42, 65 },
                { 0x330e, 21, 11973 },
                { 0x3314, 22, 76 },
                { 0x331a, 13, 11984 },
                { 0x331e, 0, 0x20a1 },
                { 0x331f, 9, 11988 },
                { 0x3322, 22, 82 },
                { 0x3328, 5, 0x2edc },
                { 0x332a, 6, 88 },
                { 0x332d, 0, 0x2edf },
                { 0x332e, 9, 12002 },
                { 0x3331, 10, 90 },
                { 0x3334, 5, 0x2ee8 },
                { 0x3336, 30, 93 },
                { 0x333e, 9, 12020 },
                { 0x3341, 6, 101 },
                { 0x3343, 13, 12023 },
                { 0x3347, 14, 103 },
                { 0x334b, 5, 0x2efc },
                { 0x334d, 6, 107 },
                { 0x334f, 5, 0x2efe },
                { 0x3351, 14, 109 },
                { 0x3355, 5, 0x2f07 },
                { 0x3357, 0, 0x2098 },
                { 0x337f, 0, 0x2084 },
                { 0xff08, 5, 0x1edb },
                { 0xff0c, 0, 0x204c },
                { 0xff0e, 0, 0x2052 },
                { 0xff1d, 0, 0x1eed },
                { 0xff3b, 0, 0x1edf },
                { 0xff3d, 0, 0x1ee0 },
                { 0xff3f, 0, 0x1ed2 },
                { 0xff5b, 14, 113 },
                { 0xffe3, 0, 0x1ed1 }
            };
            var cmapLen = cmap.GetLength(0);
            for (var i = 0; i < cmapLen; ++i)
            {
                // The loop keeps table order, so CheckEmulator ends up sorted by first code just
                // as the table is. The & 0xffff mask does not change the shifted value, since a
                // ushort shifted right by 2 already fits.
                inf.CheckEmulator.Add(new ServerContext(cmap[i, 0], (ushort)((cmap[i, 1] >> 2) & 0xffff), (ConfigSite)(cmap[i, 1] & 3), cmap[i, 2]));
            }

            // The rows whose low bits are 2 have third values that line up with this array. They
            // start at 0, and each one equals the previous such row's third value plus its count
            // plus one: { 0x2015, 6, 0 } takes entries 0 and 1, and { 0x2025, 6, 2 } starts at 2.
            // The last such row is { 0xff5b, 14, 113 }, with count 3, and it ends at entry 116,
            // the array's final entry.
            ushort[] substitution =
            {
                0x1ed4, 0x1ed7, 0x1eda, 0x1ed9, 0x2051, 0x205b, 0x02e2, 0x02e0,
                0x02e3, 0x02e1, 0x2077, 0x2076, 0x2078, 0x1f4c, 0x1f4e, 0x1f4b,
                0x1f4d, 0x1d47, 0x1d49, 0x1d48, 0x1d4a, 0x1d4f, 0x1d51, 0x1d50,
                0x1d52, 0x1d43, 0x1d45, 0x1d44, 0x1d46, 0x1d4b, 0x1d4d, 0x1d4c,
                0x1d4e, 0x1d63, 0x1d67, 0x1d65, 0x1d64, 0x1d66, 0x1d69, 0x1d68,
                0x1d6f, 0x1d6d, 0x1d6c, 0x1d6e, 0x1d71, 0x1d70, 0x1d72, 0x1d5b,
                0x1d75, 0x1d74, 0x1d76, 0x1d7b, 0x1d7d, 0x1d7a, 0x1d7c, 0x1d81,
                0x1d80, 0x201d, 0x201b, 0x201e, 0x201c, 0x1ed6, 0x1f14, 0x2050,
                0x204f, 0x2092, 0x2eb8, 0x208d, 0x2eb9, 0x2ebd, 0x2ebb, 0x2ec0,
                0x2ebe, 0x2ec2, 0x2ec4, 0x1f0e, 0x1f05, 0x2094, 0x208a, 0x2ecc,
                0x2093, 0x2ece, 0x2089, 0x209c, 0x2ed7, 0x2ed9, 0x1f0f, 0x1f09,
                0x20a4, 0x1f11, 0x20a6, 0x2ee5, 0x208e, 0x1f0b, 0x2eee, 0x2ef0,
                0x2097, 0x2ef1, 0x209d, 0x2eea, 0x2ef2, 0x2ef3, 0x209b, 0x20a5,
                0x2efb, 0x1f04, 0x1f12, 0x1f07, 0x2091, 0x1f0c, 0x2f02, 0x2f06,
                0x2f03, 0x1ee1, 0x1ed8, 0x1ee2, 0x1ed6
            };
            inf.ExtractSelection.AddRange(substitution);
            return inf;
        }

        /// <summary>
        /// Builds the "UniJIS-UCS2-HW-H" instance, with four ServerContext entries and one
        /// ExtractSelection entry.
        /// </summary>
        static TextFileEventArgs DisconnectIcon()
        {
            var inf = new TextFileEventArgs();
            inf.NavigateEditor = "UniJIS-UCS2-HW-H";
            inf.JoinToolbox = true;

            inf.CopyImage.Add(new DirectoryInvoker(0, 0, 0));

            // Uses the same packing as the V table. 0xed = 237 unpacks to a count of 59 and a kind
            // of 1, and 0x20 + 59 = 0x5b, just below the next row's 0x5c. 0x85 = 133 unpacks to 33
            // and 1, and rows with a middle value of 0 unpack to 0 and 0.
            ushort[,] cmap =
            {
                { 0x20, 0xed, 0xe7 },
                { 0x5c, 0, 0x220f },
                { 0x5d, 0x85, 0x124 },
                { 0xa5, 0, 0x123 }
            };
            var cmapLen = cmap.GetLength(0);
            for (var i = 0; i < cmapLen; ++i)
            {
                inf.CheckEmulator.Add(new ServerContext(cmap[i, 0], (ushort)((cmap[i, 1] >> 2) & 0xffff), (ConfigSite)(cmap[i, 1] & 3), cmap[i, 2]));
            }

            // Holds a single 0 entry, and no row in this table has low bits of 2.
            ushort[] substitution =
            {
                0,
            };
            inf.ExtractSelection.AddRange(substitution);
            return inf;
        }
    }
}
