/*
 * Builds two preconfigured TeltanexInvoker instances from constant tables, named "UniJIS-UCS2-V"
 * and "UniJIS-UCS2-HW-H", which match predefined PDF CMap names. Both factories follow the same
 * order. Each creates the object, sets its name and the CloseQueue flag, and adds one
 * ReferenceAttribute(0, 0, 0) to EditAssistant. It then turns each row of a three-column ushort
 * table into a SolutionResolver in SearchSolution and appends a flat ushort array to InsertStore.
 * Nothing is cached here, so each call builds a new instance from the same constants.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class TeltanexInvoker
    {
        #region Static methods

        /// <summary>
        /// Builds the "UniJIS-UCS2-V" instance; the inputs are all literals, so every call yields
        /// equivalent content.
        /// </summary>
        private static TeltanexInvoker FreeResource()
        {
            var result = new TeltanexInvoker();

            result.TestConnection = "UniJIS-UCS2-V";
            result.CloseQueue = true;

            result.EditAssistant.Add(new ReferenceAttribute(0, 0, 0));


            // Each row is first column, packed second column, third column; the first and third
            // are passed through as they are, and rows are listed in ascending order of the first
            // column.
            ushort[,] cids = new ushort[,]
            {
                {0xB0, 0, 8269 },
                {0x2010, 0, 7893 },
                {0x2015, 6, 0 },
                {0x2018, 5, 8281 },
                {0x201C, 5, 8279 },
                {0x2025, 6, 2 },
                {0x2032, 6, 4 },
                {0x2190, 14, 6 },
                {0x2195, 0, 12214 },
                {0x21C4, 10, 10 },
                {0x21E6, 14, 13 },
                {0x2225, 0, 7895 },
                {0x223C, 0, 7894 },
                {0x22EF, 0, 7897 },
                {0x2500, 5, 7481 },
                {0x2502, 5, 7479 },
                {0x2504, 5, 7485 },
                {0x2506, 5, 7483 },
                {0x2508, 5, 7489 },
                {0x250A, 5, 7487 },
                {0x250C, 90, 17 },
                {0x2523, 5, 7530 },
                {0x2525, 30, 40 },
                {0x252D, 9, 7517 },
                {0x2530, 0, 7516 },
                {0x2531, 9, 7520 },
                {0x2534, 0, 7507 },
                {0x2535, 9, 7509 },
                {0x2538, 0, 7508 },
                {0x2539, 9, 7512 },
                {0x253D, 9, 7543 },
                {0x2540, 34, 48 },
                {0x2549, 5, 7550 },
                {0x261C, 14, 57 },
                {0x2702, 0, 12178 },
                {0x27A1, 0, 8209 },
                {0x3001, 5, 7887 },
                {0x3008, 37, 7907 },
                {0x3013, 0, 8270 },
                {0x3014, 5, 7901 },
                {0x301C, 6, 61 },
                {0x301F, 0, 7957 },
                {0x3041, 0, 7918 },
                {0x3043, 0, 7919 },
                {0x3045, 0, 7920 },
                {0x3047, 0, 7921 },
                {0x3049, 0, 7922 },
                {0x3063, 0, 7923 },
                {0x3083, 0, 7924 },
                {0x3085, 0, 7925 },
                {0x3087, 0, 7926 },
                {0x308E, 0, 7927 },
                {0x309B, 6, 63 },
                {0x30A1, 0, 7928 },
                {0x30A3, 0, 7929 },
                {0x30A5, 0, 7930 },
                {0x30A7, 0, 7931 },
                {0x30A9, 0, 7932 },
                {0x30C3, 0, 7933 },
                {0x30E3, 0, 7934 },
                {0x30E5, 0, 7935 },
                {0x30E7, 0, 7936 },
                {0x30EE, 0, 7937 },
                {0x30F5, 5, 7938 },
                {0x30FC, 0, 7891 },
                {0x3300, 0, 8350 },
                {0x3301, 5, 11958 },
                {0x3303, 42, 65 },
                {0x330E, 21, 11973 },
                {0x3314, 22, 76 },
                {0x331A, 13, 11984 },
                {0x331E, 0, 8353 },
                {0x331F, 9, 11988 },
                {0x3322, 22, 82 },
                {0x3328, 5, 11996 },
                {0x332A, 6, 88 },
                {0x332D, 0, 11999 },
                {0x332E, 9, 12002 },
                {0x3331, 10, 90 },
                {0x3334, 5, 12008 },
                {0x3336, 30, 93 },
                {0x333E, 9, 12020 },
                {0x3341, 6, 101 },
                {0x3343, 13, 12023 },
                {0x3347, 14, 103 },
                {0x334B, 5, 12028 },
                {0x334D, 6, 107 },
                {0x334F, 5, 12030 },
                {0x3351, 14, 109 },
                {0x3355, 5, 12039 },
                {0x3357, 0, 8344 },
                {0x337F, 0, 8324 },
                {0xFF08, 5, 7899 },
                {0xFF0C, 0, 8268 },
                {0xFF0E, 0, 8274 },
                {0xFF1D, 0, 7917 },
                {0xFF3B, 0, 7903 },
                {0xFF3D, 0, 7904 },
                {0xFF3F, 0, 7890 },
                {0xFF5B, 14, 113 },
                {0xFFE3, 0, 7889 }
            };
            // GetLength(0) counts rows, not elements, so the loop runs once per three-value row.
            var counter = cids.GetLength(0);
            for (var i = 0; i < counter; i++)
            {
                // The shifted value needs the ushort cast because >> on a ushort yields an int,
                // and the & 0xffff mask leaves it unchanged since it already fits in 16 bits. The
                // low two bits select the RegistryDesigner value. For {0x2015, 6, 0}: 6 >> 2 = 1
                // and 6 & 3 = 2, giving SolutionResolver(0x2015, 1, (RegistryDesigner)2, 0). For
                // {0x250C, 90, 17}: 90 gives 22 and 2.
                result.SearchSolution.Add(new SolutionResolver(cids[i, 0], (ushort)((cids[i, 1] >> 2) & 0xffff), (RegistryDesigner)(cids[i, 1] & 3), cids[i, 2]));
            }

            // Added after the loop in the order written, so if InsertStore held nothing
            // beforehand, each value's index there equals its index in this array.
            var table = new ushort[] { 7892, 7895, 7898, 7897, 8273, 8283, 738, 736, 739, 737, 8311, 8310, 8312, 8012, 8014, 8011, 8013, 7495, 7497, 7496, 7498, 7503, 7505, 7504, 7506, 7491, 7493, 7492, 7494, 7499, 7501, 7500, 7502, 7523, 7527, 7525, 7524, 7526, 7529, 7528, 7535, 7533, 7532, 7534, 7537, 7536, 7538, 7515, 7541, 7540, 7542, 7547, 7549, 7546, 7548, 7553, 7552, 8221, 8219, 8222, 8220, 7894, 7956, 8272, 8271, 8338, 11960, 8333, 11961, 11965, 11963, 11968, 11966, 11970, 11972, 7950, 7941, 8340, 8330, 11980, 8339, 11982, 8329, 8348, 11991, 11993, 7951, 7945, 8356, 7953, 8358, 12005, 8334, 7947, 12014, 12016, 8343, 12017, 8349, 12010, 12018, 12019, 8347, 8357, 12027, 7940, 7954, 7943, 8337, 7948, 12034, 12038, 12035, 7905, 7896, 7906, 7894 };
            result.InsertStore.AddRange(table);

            return result;
        }

        /// <summary>
        /// Builds the "UniJIS-UCS2-HW-H" instance the same way as FreeResource, but with only four
        /// rows.
        /// </summary>
        private static TeltanexInvoker OpenFile()
        {
            var result = new TeltanexInvoker();

            result.TestConnection = "UniJIS-UCS2-HW-H";
            result.CloseQueue = true;
            result.EditAssistant.Add(new ReferenceAttribute(0, 0, 0));

            // Rows use the same layout as in FreeResource and are also ascending by first column.
            ushort[,] cids = new ushort[,]
            {
                {0x0020, 237, 231},
                {0x005C, 0, 8719},
                {0x005D, 133, 292},
                {0x00A5, 0, 291}
            };
            var counter = cids.GetLength(0);
            for (var i = 0; i < counter; i++)
            {
                // {0x0020, 237, 231} decodes to 237 >> 2 = 59 and 237 & 3 = 1. {0x005C, 0, 8719}
                // gives 0 and (RegistryDesigner)0, with 8719 passed through.
                result.SearchSolution.Add(new SolutionResolver(cids[i, 0], (ushort)((cids[i, 1] >> 2) & 0xffff), (RegistryDesigner)(cids[i, 1] & 3), cids[i, 2]));
            }

            // A single 0 is still appended, so InsertStore gains one entry instead of staying
            // unchanged.
            var table = new ushort[] { 0 };
            result.InsertStore.AddRange(table);

            return result;
        }

        #endregion //static
    }
}
