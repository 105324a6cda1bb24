/*
 * Builds two preset ToolboxOptions objects from hard-coded tables. Each static factory creates a
 * new object and sets its name string and ReducePackage. It adds one DriveEventArgs entry to
 * ExitToolbox. It then turns every row of a three-column ushort table into a PluginDictionary in
 * ToggleToolbar, and appends a flat ushort list to CloneOptions. The middle table column is
 * packed: the bits above the low two become a ushort, and the low two bits become a ServerInfo.
 * The two factories share no state, and each call returns a separate object.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class ToolboxOptions
    {
        /// <summary>
        /// Returns a newly built instance named "UniJIS-UCS2-V". Nothing is cached, so every call
        /// allocates and fills all three lists again.
        /// </summary>
        static ToolboxOptions QuoteDockingPane()
        {
            var SuppressionRule= new ToolboxOptions();
            SuppressionRule.OrderConnection = "UniJIS-UCS2-V";
            SuppressionRule.ReducePackage = true;

            // ExitToolbox gets exactly one entry here, added before any table rows are processed.
            SuppressionRule.ExitToolbox.Add(new DriveEventArgs(0x0000, 0x0000, 0x0000));

            // Each row is { first value, packed field, third value }. The rows are in ascending
            // order of the first column, and the loop below adds them to ToggleToolbar in that
            // same order.
            ushort[,] oFundamental = new ushort[,]
            {
                { 0x00B0, 0, 0x204d },
                { 0x2010, 0, 0x1ed5 },
                { 0x2015, 6, 0x0000 },
                { 0x2018, 5, 0x2059 },
                { 0x201C, 5, 0x2057 },
                { 0x2025, 6, 0x0002 },
                { 0x2032, 6, 0x0004 },
                { 0x2190, 14, 0x0006 },
                { 0x2195, 0, 0x2fb6 },
                { 0x21c4, 10, 0x000a },
                { 0x21e6, 14, 0x000d },
                { 0x2225, 0, 0x1ed7 },
                { 0x223c, 0, 0x1ed6 },
                { 0x22ef, 0, 0x1ed9 },
                { 0x2500, 5, 0x1d39 },
                { 0x2502, 5, 0x1d37 },
                { 0x2504, 5, 0x1d3d },
                { 0x2506, 5, 0x1d3b },
                { 0x2508, 5, 0x1d41 },
                { 0x250a, 5, 0x1d3f },
                { 0x250c, 90, 0x0011 },
                { 0x2523, 5, 0x1d6a },
                { 0x2525, 30, 0x0028 },
                { 0x252d, 9, 0x1d5d },
                { 0x2530, 0, 0x1d5c },
                { 0x2531, 9, 0x1d60 },
                { 0x2534, 0, 0x1d53 },
                { 0x2535, 9, 0x1d55 },
                { 0x2538, 0, 0x1d54 },
                { 0x2539, 9, 0x1d58 },
                { 0x253d, 9, 0x1d77 },
                { 0x2540, 34, 0x0030 },
                { 0x2549, 5, 0x1d7e },
                { 0x261c, 14, 0x0039 },
                { 0x2702, 0, 0x2f92 },
                { 0x27a1, 0, 0x2011 },
                { 0x3001, 5, 0x1ecf },
                { 0x3008, 37, 0x1ee3 },
                { 0x3013, 0, 0x204e },
                { 0x3014, 5, 0x1edd },
                { 0x301c, 6, 0x003d },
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
                { 0x308E, 0, 0x1ef7 },
                { 0x309B, 6, 0x003f },
                { 0x30A1, 0, 0x1ef8 },
                { 0x30A3, 0, 0x1ef9 },
                { 0x30A5, 0, 0x1efa },
                { 0x30A7, 0, 0x1efb },
                { 0x30A9, 0, 0x1efc },
                { 0x30C3, 0, 0x1efd },
                { 0x30E3, 0, 0x1efe },
                { 0x30E5, 0, 0x1eff },
                { 0x30E7, 0, 0x1f00 },
                { 0x30EE, 0, 0x1f01 },
                { 0x30F5, 5, 0x1f02 },
                { 0x30FC, 0, 0x1ed3 },
                { 0x3300, 0, 0x209e },
                { 0x3301, 5, 0x2eb6 },
                { 0x3303, 42, 0x0041 },
                { 0x330E, 21, 0x2ec5 },
                { 0x3314, 22, 0x004c },
                { 0x331A, 13, 0x2ed0 },
                { 0x331E, 0, 0x20a1 },
                { 0x331F, 9, 0x2ed4 },
                { 0x3322, 22, 0x0052 },
                { 0x3328, 5, 0x2edc },
                { 0x332A, 6, 0x0058 },
                { 0x332D, 0, 0x2edf },
                { 0x332E, 9, 0x2ee2 },
                { 0x3331, 10, 0x005a },
                { 0x3334, 5, 0x2ee8 },
                { 0x3336, 30, 0x005d },
                { 0x333E, 9, 0x2ef4 },
                { 0x3341, 6, 0x0065 },
                { 0x3343, 13, 0x2ef7 },
                { 0x3347, 14, 0x0067 },
                { 0x334B, 5, 0x2efc },
                { 0x334D, 6, 0x006b },
                { 0x334F, 5, 0x2efe },
                { 0x3351, 14, 0x006d },
                { 0x3355, 5, 0x2f07 },
                { 0x3357, 0, 0x2098 },
                { 0x337F, 0, 0x2084 },
                { 0xFF08, 5, 0x1edb },
                { 0xFF0C, 0, 0x204c },
                { 0xFF0E, 0, 0x2052 },
                { 0xFF1D, 0, 0x1eed },
                { 0xFF3B, 0, 0x1edf },
                { 0xFF3D, 0, 0x1ee0 },
                { 0xFF3F, 0, 0x1ed2 },
                { 0xFF5B, 14, 0x0071 }, 
                { 0xFFE3, 0, 0x1ed1 }
            };

            // GetLength(0) is the number of rows, which is 101 for this table. The second
            // dimension is always 3, so each row is read by the fixed indexes 0, 1 and 2.
            int top = oFundamental.GetLength(0);
            for (int vanishingPoint = 0; vanishingPoint < top; vanishingPoint++)
            {
                // The packed field is split in two. For {0x2190, 14, 0x0006}, 14 >> 2 = 3 and 14 &
                // 3 = 2, so the call is PluginDictionary(0x2190, 3, (ServerInfo)2, 0x0006). For
                // {0x250c, 90, 0x0011}, the split gives 22 and 2. A packed value of 0 gives 0 for
                // both parts.
                SuppressionRule.ToggleToolbar.Add(new PluginDictionary(oFundamental[vanishingPoint, 0], (ushort)((oFundamental[vanishingPoint, 1] >> 2) & 0xffff), (ServerInfo)((oFundamental[vanishingPoint, 1]) & 0x03), oFundamental[vanishingPoint, 2]));
            }

            // The flat list is appended after the table rows are added. Entries keep their listed
            // order, and repeated values such as 0x1ed6 remain separate entries because AddRange
            // appends without checking for duplicates.
            ushort[] notificationManager = new ushort[]
            {
                0x1ed4, 0x1ed7, 0x1eda, 0x1ed9, 0x2051, 0x205b, 0x02e2, 0x02e0, 0x02e3,
                0x02e1, 0x2077, 0x2076, 0x2078, 0x1f4c, 0x1f4e, 0x1f4b, 0x1f4d, 0x1d47,
                0x1d49, 0x1d48, 0x1d4a, 0x1d4f, 0x1d51, 0x1d50, 0x1d52, 0x1d43, 0x1d45,
                0x1d44, 0x1d46, 0x1d4b, 0x1d4d, 0x1d4c, 0x1d4e, 0x1d63, 0x1d67, 0x1d65,
                0x1d64, 0x1d66, 0x1d69, 0x1d68, 0x1d6f, 0x1d6d, 0x1d6c, 0x1d6e, 0x1d71,
                0x1d70, 0x1d72, 0x1d5b, 0x1d75, 0x1d74, 0x1d76, 0x1d7b, 0x1d7d, 0x1d7a,
                0x1d7c, 0x1d81, 0x1d80, 0x201d, 0x201b, 0x201e, 0x201c, 0x1ed6, 0x1f14,
                0x2050, 0x204f, 0x2092, 0x2eb8, 0x208d, 0x2eb9, 0x2ebd, 0x2ebb, 0x2ec0,
                0x2ebe, 0x2ec2, 0x2ec4, 0x1f0e, 0x1f05, 0x2094, 0x208a, 0x2ecc, 0x2093,
                0x2ece, 0x2089, 0x209c, 0x2ed7, 0x2ed9, 0x1f0f, 0x1f09, 0x20a4, 0x1f11,
                0x20a6, 0x2ee5, 0x208e, 0x1f0b, 0x2eee, 0x2ef0, 0x2097, 0x2ef1, 0x209d,
                0x2eea, 0x2ef2, 0x2ef3, 0x209b, 0x20a5, 0x2efb, 0x1f04, 0x1f12, 0x1f07,
                0x2091, 0x1f0c, 0x2f02, 0x2f06, 0x2f03, 0x1ee1, 0x1ed8, 0x1ee2, 0x1ed6, 
            };
            SuppressionRule.CloneOptions.AddRange(notificationManager);

            return SuppressionRule;
        }

        /// <summary>
        /// Builds the same way as QuoteDockingPane, but uses the name "UniJIS-UCS2-HW-H", a
        /// four-row table and a one-element list. It also returns a new object on every call.
        /// </summary>
        static ToolboxOptions PublishDeployment()
        {
            var SuppressionRule40 = new ToolboxOptions();
            SuppressionRule40.OrderConnection = "UniJIS-UCS2-HW-H";
            SuppressionRule40.ReducePackage = true;

            SuppressionRule40.ExitToolbox.Add(new DriveEventArgs(0x0000, 0x0000, 0x0000));

            // The packed middle column is decoded the same way here. For {0x0020, 237, 0x00E7},
            // 237 >> 2 = 59 and 237 & 3 = 1, giving PluginDictionary(0x0020, 59, (ServerInfo)1,
            // 0x00E7). For {0x005d, 133, 0x0124}, the split gives 33 and 1.
            ushort[,] oFundamental10 = new ushort[,]
            {
                { 0x0020, 237, 0x00E7 },
                { 0x005c, 0, 0x220f },
                { 0x005d, 133, 0x0124 },
                { 0x00a5, 0, 0x0123 }, 
            };

            // The row count is 4. The loop is the same as in QuoteDockingPane, so rows enter
            // ToggleToolbar in ascending order of their first value.
            int top40 = oFundamental10.GetLength(0);
            for (int vanishingPoint = 0; vanishingPoint < top40; vanishingPoint++)
            {
                SuppressionRule40.ToggleToolbar.Add(new PluginDictionary(oFundamental10[vanishingPoint, 0], (ushort)((oFundamental10[vanishingPoint, 1] >> 2) & 0xffff), (ServerInfo)((oFundamental10[vanishingPoint, 1]) & 0x03), oFundamental10[vanishingPoint, 2]));
            }

            ushort[] hydrogen = new ushort[]
            {
                0x0000, 
            };
            // CloneOptions receives exactly one value here. Unlike the vertical preset's long
            // list, this preset ends up with a single-entry CloneOptions.
            SuppressionRule40.CloneOptions.AddRange(hydrogen);

            return SuppressionRule40;
        }
    }
}
