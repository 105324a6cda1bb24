/*
 * Builds two predefined PluginTable instances from literal data, one named "UniJIS-UCS2-V" and one
 * "UniJIS-UCS2-HW-H". Each builder creates a new table, sets its name and the FreePane flag, and
 * adds one zeroed BitmapSettings to ReduceCommand. It then expands a three-column ushort array
 * into DeploymentLayout entries in SearchMenuItem and appends a flat ushort list to QuoteIcon. The
 * builders share no state, and each call returns a new object.
 */
namespace MivaFen.Render.Uwp
{
    using System.Collections.Generic;
    using System.Collections.Concurrent;

    internal partial class PluginTable
    {
        /// <summary>
        /// Returns a new table named "UniJIS-UCS2-V", filled from the two literal arrays below;
        /// nothing is cached, so every call repeats the whole expansion.
        /// </summary>
        private static PluginTable ReduceSelection()
        {
            PluginTable escapeXml = new PluginTable();
            escapeXml.AllocateTreeNode = "UniJIS-UCS2-V";
            escapeXml.FreePane = true;
            // ReduceCommand gets exactly one all-zero BitmapSettings before any layout rows are
            // added.
            escapeXml.ReduceCommand.Add(new BitmapSettings(0, 0, 0));

            // Each row is {first value, packed value, third value}, listed in ascending order of
            // the first column. The middle column carries two fields at once: the bits above the
            // lowest two, and the lowest two bits.
            ushort[,] initialPosition = new ushort[,]
            {
                {0xb0, 0, 8269},
                {0x2010, 0, 7893},
                {0x2015, 6, 0},
                {0x2018, 5, 8281},
                {0x201c, 5, 8279},
                {0x2025, 6, 2},
                {0x2032, 6, 4},
                {0x2190, 14, 6},
                {0x2195, 0, 12214},
                {0x21c4, 10, 10},
                {0x21e6, 14, 13},
                {0x2225, 0, 7895},
                {0x223c, 0, 7894},
                {0x22ef, 0, 7897},
                {0x2500, 5, 7481},
                {0x2502, 5, 7479},
                {0x2504, 5, 7485},
                {0x2506, 5, 7483},
                {0x2508, 5, 7489},
                {0x250a, 5, 7487},
                {0x250c, 90, 17},
                {0x2523, 5, 7530},
                {0x2525, 30, 40},
                {0x252d, 9, 7517},
                {0x2530, 0, 7516},
                {0x2531, 9, 7520},
                {0x2534, 0, 7507},
                {0x2535, 9, 7509},
                {0x2538, 0, 7508},
                {0x2539, 9, 7512},
                {0x253d, 9, 7543},
                {0x2540, 34, 48},
                {0x2549, 5, 7550},
                {0x261c, 14, 57},
                {0x2702, 0, 12178},
                {0x27a1, 0, 8209},
                {0x3001, 5, 7887},
                {0x3008, 37, 7907},
                {0x3013, 0, 8270},
                {0x3014, 5, 7901},
                {0x301c, 6, 61},
                {0x301f, 0, 7957},
                {0x3041, 0, 7918},
                {0x3043, 0, 7919},
                {0x3045, 0, 7920},
                {0x3047, 0, 7921},
                {0x3049, 0, 7922},
                {0x3063, 0, 7923},
                {0x3083, 0, 7924},
                {0x3085, 0, 7925},
                {0x3087, 0, 7926},
                {0x308e, 0, 7927},
                {0x309b, 6, 63},
                {0x30a1, 0, 7928},
                {0x30a3, 0, 7929},
                {0x30a5, 0, 7930},
                {0x30a7, 0, 7931},
                {0x30a9, 0, 7932},
                {0x30c3, 0, 7933},
                {0x30e3, 0, 7934},
                {0x30e5, 0, 7935},
                {0x30e7, 0, 7936},
                {0x30ee, 0, 7937},
                {0x30f5, 5, 7938},
                {0x30fc, 0, 7891},
                {0x3300, 0, 8350},
                {0x3301, 5, 11958},
                {0x3303, 42, 65},
                {0x330e, 21, 11973},
                {0x3314, 22, 76},
                {0x331a, 13, 11984},
                {0x331e, 0, 8353},
                {0x331f, 9, 11988},
                {0x3322, 22, 82},
                {0x3328, 5, 11996},
                {0x332a, 6, 88},
                {0x332d, 0, 11999},
                {0x332e, 9, 12002},
                {0x3331, 10, 90},
                {0x3334, 5, 12008},
                {0x3336, 30, 93},
                {0x333e, 9, 12020},
                {0x3341, 6, 101},
                {0x3343, 13, 12023},
                {0x3347, 14, 103},
                {0x334b, 5, 12028},
                {0x334d, 6, 107},
                {0x334f, 5, 12030},
                {0x3351, 14, 109},
                {0x3355, 5, 12039},
                {0x3357, 0, 8344},
                {0x337f, 0, 8324},
                {0xff08, 5, 7899},
                {0xff0c, 0, 8268},
                {0xff0e, 0, 8274},
                {0xff1d, 0, 7917},
                {0xff3b, 0, 7903},
                {0xff3d, 0, 7904},
                {0xff3f, 0, 7890},
                {0xff5b, 14, 113},
                {0xffe3, 0, 7889}
            };

            // GetLength(0) is the number of rows, so the loop visits each row once, in the order
            // written.
            int count = initialPosition.GetLength(0);

            for (int i = 0; i < count; i++)
            {
                // Unpacks the middle column. For row {0x250c, 90, 17}, 90 >> 2 = 22 and 90 & 3 =
                // 2, giving DeploymentLayout(0x250c, 22, (FunctionHelper)2, 17). A middle value of
                // 0 yields 0 and FunctionHelper value 0. The shift runs on the int promotion of
                // the ushort, so the result is cast back to ushort.
                escapeXml.SearchMenuItem.Add(new DeploymentLayout(initialPosition[i, 0], (ushort)((initialPosition[i, 1] >> 2) & 0xffff), (FunctionHelper)(initialPosition[i, 1] & 3), initialPosition[i, 2]));
            }

            ushort[] metaData = {
0x1ed4, 0x1ed7, 0x1eda, 0x1ed9, 0x2051, 0x205b, 0x02e2, 0x02e0, 0x02e3, 0x02e1, 0x2077, 0x2076, 0x2078, 0x1f4c, 0x1f4e,
0x1f4b, 0x1f4d, 0x1d47, 0x1d49, 0x1d48, 0x1d4a, 0x1d4f, 0x1d51, 0x1d50, 0x1d52, 0x1d43, 0x1d45, 0x1d44, 0x1d46, 0x1d4b,
0x1d4d, 0x1d4c, 0x1d4e, 0x1d63, 0x1d67, 0x1d65, 0x1d64, 0x1d66, 0x1d69, 0x1d68, 0x1d6f, 0x1d6d, 0x1d6c, 0x1d6e, 0x1d71,
0x1d70, 0x1d72, 0x1d5b, 0x1d75, 0x1d74, 0x1d76, 0x1d7b, 0x1d7d, 0x1d7a, 0x1d7c, 0x1d81, 0x1d80, 0x201d, 0x201b, 0x201e,
0x201c, 0x1ed6, 0x1f14, 0x2050, 0x204f, 0x2092, 0x2eb8, 0x208d, 0x2eb9, 0x2ebd, 0x2ebb, 0x2ec0, 0x2ebe, 0x2ec2, 0x2ec4,
0x1f0e, 0x1f05, 0x2094, 0x208a, 0x2ecc, 0x2093, 0x2ece, 0x2089, 0x209c, 0x2ed7, 0x2ed9, 0x1f0f, 0x1f09, 0x20a4, 0x1f11,
0x20a6, 0x2ee5, 0x208e, 0x1f0b, 0x2eee, 0x2ef0, 0x2097, 0x2ef1, 0x209d, 0x2eea, 0x2ef2, 0x2ef3, 0x209b, 0x20a5, 0x2efb,
0x1f04, 0x1f12, 0x1f07, 0x2091, 0x1f0c, 0x2f02, 0x2f06, 0x2f03, 0x1ee1, 0x1ed8, 0x1ee2, 0x1ed6, 
};
            // AddRange appends the values in array order; the trailing comma inside the
            // initializer adds no extra element.
            escapeXml.QuoteIcon.AddRange(metaData);

            return escapeXml;
        }
        /// <summary>
        /// Returns a new table named "UniJIS-UCS2-HW-H". It is built the same way as the one above
        /// but from a four-row layout array and a one-element QuoteIcon list.
        /// </summary>
        private static PluginTable HideComponent()
        {
            PluginTable snapshot = new PluginTable();
            snapshot.AllocateTreeNode = "UniJIS-UCS2-HW-H";
            snapshot.FreePane = true;
            snapshot.ReduceCommand.Add(new BitmapSettings(0, 0, 0));
            // Uses the same row shape as the other builder, with the middle column packed in the
            // same way.
            ushort[,] elementSchema = new ushort[,]
            {
                { 0x20, 237, 231 },
                { 0x5c, 0, 8719 },
                { 0x5d, 133, 292 },
                { 0xa5, 0, 291 },
            };

            int count = elementSchema.GetLength(0);
            for (int index1 = 0; index1 < count; index1++)
            {
                // Unpacks rows as in the other builder. For {0x20, 237, 231}, 237 >> 2 = 59 and
                // 237 & 3 = 1, giving DeploymentLayout(0x20, 59, (FunctionHelper)1, 231). For
                // {0x5d, 133, 292} the unpacked values are 33 and 1.
                snapshot.SearchMenuItem.Add(new DeploymentLayout(elementSchema[index1, 0], (ushort)((elementSchema[index1, 1] >> 2) & 0xffff), (FunctionHelper)(elementSchema[index1, 1] & 3), elementSchema[index1, 2]));
            }

            // QuoteIcon receives a single zero value here, rather than being left empty.
            ushort[] diagnosticData = { 0x0, };
            snapshot.QuoteIcon.AddRange(diagnosticData);

            return snapshot;
        }
    }
}
