/*
 * Builds two preset ToolboxSerializer instances from fixed constant tables. Each factory creates a
 * fresh object, sets IncreaseStream from ViewResolver.JoinLine with its own constant and sets
 * DetachPane to true. It then adds one all-zero XmlFileHelper, turns each row of a three-column
 * ushort table into a ResourceSettings in ReplaceMenuItem, and appends a flat ushort list to
 * PublishDatabase. The middle table column is packed, and its upper bits and low two bits become
 * two separate constructor arguments. The factories share no state, and each call returns a new,
 * independent object.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal class ToolboxSerializer
    {
        /// <summary>
        /// Both factories fill this from ViewResolver.JoinLine, each with its own constant.
        /// </summary>
        internal string IncreaseStream { get; set; }

        /// <summary>
        /// Both factories set this to true.
        /// </summary>
        internal bool DetachPane { get; set; }

        /// <summary>
        /// Get-only, so the factories add to the existing list instead of replacing it; each
        /// factory adds exactly one XmlFileHelper(0, 0, 0).
        /// </summary>
        internal List<XmlFileHelper> ReplaceEmulator { get; }

        /// <summary>
        /// Receives one ResourceSettings per table row, added in the same order as the rows.
        /// </summary>
        internal List<ResourceSettings> ReplaceMenuItem { get; }

        /// <summary>
        /// Filled with AddRange, so the order and any repeated values from the source array are
        /// kept as they are.
        /// </summary>
        internal List<ushort> PublishDatabase { get; }

        /// <summary>
        /// Returns a new ToolboxSerializer built from the larger of the two tables; every call
        /// allocates fresh arrays and a fresh object.
        /// </summary>
        private static ToolboxSerializer QuoteWindow()
        {
            ToolboxSerializer glyphs = new ToolboxSerializer();
            glyphs.IncreaseStream = ViewResolver.JoinLine(45995);
            glyphs.DetachPane = true;

            glyphs.ReplaceEmulator.Add(new XmlFileHelper(0x0000, 0, 0));

            // Each row is {first, packed, last}: first becomes the first ResourceSettings
            // argument, packed is split in the loop below, and last is passed through unchanged.
            ushort[,] glyphArray = new ushort[,] {{0xb0 , 0, 8269 },
            { 0x2010, 0, 7893 },
            { 0x2015, 6, 0 },
            { 0x2018, 5, 8281 },
            { 0x201c, 5, 8279 },
            { 0x2025, 6, 2 },
            { 0x2032, 6, 4 },
            { 0x2190, 14, 6 },
            { 0x2195, 0, 12214 },
            { 0x21c4, 10, 10 },
            { 0x21e6, 14, 13 },
            { 0x2225, 0, 7895 },
            { 0x223c, 0, 7894 },
            { 0x22ef, 0, 7897 },
            { 0x2500, 5, 7481 },
            { 0x2502, 5, 7479 },
            { 0x2504, 5, 7485 },
            { 0x2506, 5, 7483 },
            { 0x2508, 5, 7489 },
            { 0x250a, 5, 7487 },
            { 0x250c, 90, 17 },
            { 0x2523, 5, 7530 },
            { 0x2525, 30, 40 },
            { 0x252d, 9, 7517 },
            { 0x2530, 0, 7516 },
            { 0x2531, 9, 7520 },
            { 0x2534, 0, 7507 },
            { 0x2535, 9, 7509 },
            { 0x2538, 0, 7508 },
            { 0x2539, 9, 7512 },
            { 0x253d, 9, 7543 },
            { 0x2540, 34, 48 },
            { 0x2549, 5, 7550 },
            { 0x261c, 14, 57 },
            { 0x2702, 0, 12178 },
            { 0x27a1, 0, 8209 },
            { 0x3001, 5, 7887 },
            { 0x3008, 37, 7907 },
            { 0x3013, 0, 8270 },
            { 0x3014, 5, 7901 },
            { 0x301c, 6, 61 },
            { 0x301f, 0, 7957 },
            { 0x3041, 0, 7918 },
            { 0x3043, 0, 7919 },
            { 0x3045, 0, 7920 },
            { 0x3047, 0, 7921 },
            { 0x3049, 0, 7922 },
            { 0x3063, 0, 7923 },
            { 0x3083, 0, 7924 },
            { 0x3085, 0, 7925 },
            { 0x3087, 0, 7926 },
            { 0x308e, 0, 7927 },
            { 0x309b, 6, 63 },
            { 0x30a1, 0, 7928 },
            { 0x30a3, 0, 7929 },
            { 0x30a5, 0, 7930 },
            { 0x30a7, 0, 7931 },
            { 0x30a9, 0, 7932 },
            { 0x30c3, 0, 7933 },
            { 0x30e3, 0, 7934 },
            { 0x30e5, 0, 7935 },
            { 0x30e7, 0, 7936 },
            { 0x30ee, 0, 7937 },
            { 0x30f5, 5, 7938 },
            { 0x30fc, 0, 7891 },
            { 0x3300, 0, 8350 },
            { 0x3301, 5, 11958 },
            { 0x3303, 42, 65 },
            { 0x330e, 21, 11973 },
            { 0x3314, 22, 76 },
            { 0x331a, 13, 11984 },
            { 0x331e, 0, 8353 },
            { 0x331f, 9, 11988 },
            { 0x3322, 22, 82 },
            { 0x3328, 5, 11996 },
            { 0x332a, 6, 88 },
            { 0x332d, 0, 11999 },
            { 0x332e, 9, 12002 },
            { 0x3331, 10, 90 },
            { 0x3334, 5, 12008 },
            { 0x3336, 30, 93 },
            { 0x333e, 9, 12020 },
            { 0x3341, 6, 101 },
            { 0x3343, 13, 12023 },
            { 0x3347, 14, 103 },
            { 0x334b, 5, 12028 },
            { 0x334d, 6, 107 },
            { 0x334f, 5, 12030 },
            { 0x3351, 14, 109 },
            { 0x3355, 5, 12039 },
            { 0x3357, 0, 8344 },
            { 0x337f, 0, 8324 },
            { 0xff08, 5, 7899 },
            { 0xff0c, 0, 8268 },
            { 0xff0e, 0, 8274 },
            { 0xff1d, 0, 7917 },
            { 0xff3b, 0, 7903 },
            { 0xff3d, 0, 7904 },
            { 0xff3f, 0, 7890 },
            { 0xff5b, 14, 113 },
            { 0xffe3, 0, 7889 }};

            // GetLength(0) gives the row count, so rows can be added or removed without changing
            // the loop bounds.
            int count = glyphArray.GetLength(0);
            for (int index = 0; index < count; index++)
            {
                // The packed column is split so that packed >> 2 gives the second argument and
                // packed & 3 gives the MemoryInfo value (0 to 3). For row {0x2190, 14, 6}, 14 >> 2
                // = 3 and 14 & 3 = 2, so the call is ResourceSettings(0x2190, 3, (MemoryInfo)2,
                // 6). A packed value of 0 gives 0 and (MemoryInfo)0. Because >> binds tighter than
                // &, the 0xffff mask applies after the shift.
                glyphs.ReplaceMenuItem.Add(new ResourceSettings((ushort)glyphArray[index, 0], (ushort)(glyphArray[index, 1] >> 2 & 0xffff),
                    (MemoryInfo)(glyphArray[index, 1] & 3), glyphArray[index, 2]));
            }

            // Some values, such as 7894, occur more than once, and AddRange keeps every copy, so
            // these entries are not unique.
            ushort[] secondaryGlyphs = new ushort[] {
            7892, 7895, 7898, 7897, 8273, 8283, 738, 736, 739, 737, 8311, 8310, 8312, 8012, 8014, 8011, 8013,
            7495, 7497, 7496, 7498, 7503, 7505, 7504, 7506, 7491, 7493, 7492, 7494, 7499, 7501, 7500, 7502,
            7523, 7527, 7525, 7524, 7526, 7529, 7528, 7535, 7533, 7532, 7534, 7537, 7536, 7538, 7515, 7541,
            7540, 7542, 7547, 7549, 7546, 7548, 7553, 7552, 8221, 8219, 8222, 8220, 7894, 7956, 8272, 8271,
            8338, 11960, 8333, 11961, 11965, 11963, 11968, 11966, 11970, 11972, 7950, 7941, 8340, 8330, 11980,
            8339, 11982, 8329, 8348, 11991, 11993, 7951, 7945, 8356, 7953, 8358, 12005, 8334, 7947, 12014,
            12016, 8343, 12017, 8349, 12010, 12018, 12019, 8347, 8357, 12027, 7940, 7954, 7943, 8337, 7948,
            12034, 12038, 12035, 7905, 7896, 7906, 7894
        };

        glyphs.PublishDatabase.AddRange(secondaryGlyphs);
        return glyphs;

        }

        /// <summary>
        /// Follows the same construction steps as QuoteWindow, but with a different JoinLine
        /// constant, a four-row table and a single zero for PublishDatabase.
        /// </summary>
        private static ToolboxSerializer FreeDatabase()
        {
            ToolboxSerializer glyphs = new ToolboxSerializer();
            glyphs.IncreaseStream = ViewResolver.JoinLine(46022);
            glyphs.DetachPane = true;

            glyphs.ReplaceEmulator.Add(new XmlFileHelper(0x0000, 0, 0));

            // Decoded by the same rule as in QuoteWindow. Row {0x20, 237, 231} gives 237 >> 2 = 59
            // and 237 & 3 = 1, so the call is ResourceSettings(0x20, 59, (MemoryInfo)1, 231). Row
            // {0x5d, 133, 292} gives 33 and 1.
            ushort[,] glyphArray = new ushort[,] {{0x20 , 237, 231 },
            { 0x5c, 0, 8719 },
            { 0x5d, 133, 292 },
            { 0xa5, 0, 291 }};

            int count = glyphArray.GetLength(0);
            for (int index = 0; index < count; index++)
            {
                glyphs.ReplaceMenuItem.Add(new ResourceSettings((ushort)glyphArray[index, 0], (ushort)(glyphArray[index, 1] >> 2 & 0xffff),
                    (MemoryInfo)(glyphArray[index, 1] & 3), glyphArray[index, 2]));
            }

            // One zero entry is appended to PublishDatabase here, instead of nothing.
            ushort[] secondaryGlyphs = new ushort[] { 0x0000 };

            glyphs.PublishDatabase.AddRange(secondaryGlyphs);
            return glyphs;
        }
    }
}
