/*
 * Builds two preset ResourceManager objects from hard-coded tables. HideGroup and ResolveDisk
 * follow the same steps. Each creates a new instance, sets DisconnectFile from
 * PaneStack.CloneDirectory with its own number, and sets SelectTreeNode. It then adds one zeroed
 * DatabaseSettings to UncheckNode, turns each row of a three-column ushort table into a StreamList
 * in DeleteNode, and appends a flat ushort list to CloneTextFile. The two methods share no state;
 * they differ in the CloneDirectory argument and in the table contents.
 */
namespace MivaFen.Render.Mono
{
    internal partial class ResourceManager
    {
        /// <summary>
        /// Factory for the larger preset; it has about a hundred DeleteNode rows and over a hundred
        /// CloneTextFile values. Each call allocates and fills a fresh instance, so callers never
        /// share the lists.
        /// </summary>
        private static ResourceManager HideGroup()
        {
            var result = new ResourceManager();
            result.DisconnectFile = PaneStack.CloneDirectory(44706);
            result.SelectTreeNode = true;

            // UncheckNode gets a single entry built from three zeros before any table data is
            // added. This is the same entry ResolveDisk adds.
            result.UncheckNode.Add(new DatabaseSettings(0, 0, 0));

            // Each row holds three ushorts. Column 0 is passed to StreamList unchanged. Column 1
            // packs two values that are split apart in the loop below. Column 2 is passed
            // unchanged as the last argument.
            var ranges = new ushort[,]
                {
                    { 176, 0, 8269 },
                    { 8208, 0, 7893 },
                    { 8213, 6, 0 },
                    { 8216, 5, 8281 },
                    { 8220, 5, 8279 },
                    { 8229, 6, 2 },
                    { 8242, 6, 4 },
                    { 8592, 14, 6 },
                    { 8597, 0, 12214 },
                    { 8644, 10, 10 },
                    { 8678, 14, 13 },
                    { 8741, 0, 7895 },
                    { 8764, 0, 7894 },
                    { 8943, 0, 7897 },
                    { 9472, 5, 7481 },
                    { 9474, 5, 7479 },
                    { 9476, 5, 7485 },
                    { 9478, 5, 7483 },
                    { 9480, 5, 7489 },
                    { 9482, 5, 7487 },
                    { 9484, 90, 17 },
                    { 9507, 5, 7530 },
                    { 9509, 30, 40 },
                    { 9517, 9, 7517 },
                    { 9520, 0, 7516 },
                    { 9521, 9, 7520 },
                    { 9524, 0, 7507 },
                    { 9525, 9, 7509 },
                    { 9528, 0, 7508 },
                    { 9529, 9, 7512 },
                    { 9533, 9, 7543 },
                    { 9536, 34, 48 },
                    { 9545, 5, 7550 },
                    { 9756, 14, 57 },
                    { 9986, 0, 12178 },
                    { 10145, 0, 8209 },
                    { 12289, 5, 7887 },
                    { 12296, 37, 7907 },
                    { 12307, 0, 8270 },
                    { 12308, 5, 7901 },
                    { 12316, 6, 61 },
                    { 12319, 0, 7957 },
                    { 12353, 0, 7918 },
                    { 12355, 0, 7919 },
                    { 12357, 0, 7920 },
                    { 12359, 0, 7921 },
                    { 12361, 0, 7922 },
                    { 12387, 0, 7923 },
                    { 12419, 0, 7924 },
                    { 12421, 0, 7925 },
                    { 12423, 0, 7926 },
                    { 12430, 0, 7927 },
                    { 12443, 6, 63 },
                    { 12449, 0, 7928 },
                    { 12451, 0, 7929 },
                    { 12453, 0, 7930 },
                    { 12455, 0, 7931 },
                    { 12457, 0, 7932 },
                    { 12483, 0, 7933 },
                    { 12515, 0, 7934 },
                    { 12517, 0, 7935 },
                    { 12519, 0, 7936 },
                    { 12526, 0, 7937 },
                    { 12533, 5, 7938 },
                    { 12540, 0, 7891 },
                    { 13056, 0, 8350 },
                    { 13057, 5, 11958 },
                    { 13059, 42, 65 },
                    { 13070, 21, 11973 },
                    { 13076, 22, 76 },
                    { 13082, 13, 11984 },
                    { 13086, 0, 8353 },
                    { 13087, 9, 11988 },
                    { 13090, 22, 82 },
                    { 13096, 5, 11996 },
                    { 13098, 6, 88 },
                    { 13101, 0, 11999 },
                    { 13102, 9, 12002 },
                    { 13105, 10, 90 },
                    { 13108, 5, 12008 },
                    { 13110, 30, 93 },
                    { 13118, 9, 12020 },
                    { 13121, 6, 101 },
                    { 13123, 13, 12023 },
                    { 13127, 14, 103 },
                    { 13131, 5, 12028 },
                    { 13133, 6, 107 },
                    { 13135, 5, 12030 },
                    { 13137, 14, 109 },
                    { 13141, 5, 12039 },
                    { 13143, 0, 8344 },
                    { 13183, 0, 8324 },
                    { 65288, 5, 7899 },
                    { 65292, 0, 8268 },
                    { 65294, 0, 8274 },
                    { 65309, 0, 7917 },
                    { 65339, 0, 7903 },
                    { 65341, 0, 7904 },
                    { 65343, 0, 7890 },
                    { 65371, 14, 113 },
                    { 65507, 0, 7889 }
                };

            // Rows are added in table order, so DeleteNode keeps the same sequence as the literal.
            for (var i = 0; i < ranges.GetLength(0); i++)
            {
                // Column 1 is unpacked: the bits above the lowest two become a ushort, and the
                // lowest two bits become a TeltanexQueue. The shift promotes the ushort to int,
                // which is why the result is cast back. For row {9484, 90, 17}, 90 >> 2 gives 22
                // and 90 & 3 gives 2. For {8213, 6, 0}, it gives 1 and 2. The cast accepts any
                // value from 0 to 3, whether or not TeltanexQueue names it.
                result.DeleteNode.Add(new StreamList(ranges[i, 0], (ushort)(ranges[i, 1] >> 2), (TeltanexQueue)(ranges[i, 1] & 3), ranges[i, 2]));
            }

            // Each value is cast to ushort so the array is ushort[] rather than int[]. Values
            // repeat as written, for example 7894 appears more than once, and some values also
            // appear in column 2 of the table above.
            var singles = new[]
                {
                    (ushort)7892, (ushort)7895, (ushort)7898, (ushort)7897, (ushort)8273, (ushort)8283, (ushort)738, (ushort)736, (ushort)739, (ushort)737, (ushort)8311, (ushort)8310, (ushort)8312,
                    (ushort)8012, (ushort)8014, (ushort)8011, (ushort)8013, (ushort)7495, (ushort)7497, (ushort)7496, (ushort)7498, (ushort)7503, (ushort)7505, (ushort)7504, (ushort)7506, (ushort)7491,
                    (ushort)7493, (ushort)7492, (ushort)7494, (ushort)7499, (ushort)7501, (ushort)7500, (ushort)7502, (ushort)7523, (ushort)7527, (ushort)7525, (ushort)7524, (ushort)7526, (ushort)7529,
                    (ushort)7528, (ushort)7535, (ushort)7533, (ushort)7532, (ushort)7534, (ushort)7537, (ushort)7536, (ushort)7538, (ushort)7515, (ushort)7541, (ushort)7540, (ushort)7542, (ushort)7547,
                    (ushort)7549, (ushort)7546, (ushort)7548, (ushort)7553, (ushort)7552, (ushort)8221, (ushort)8219, (ushort)8222, (ushort)8220, (ushort)7894, (ushort)7956, (ushort)8272, (ushort)8271,
                    (ushort)8338, (ushort)11960, (ushort)8333, (ushort)11961, (ushort)11965, (ushort)11963, (ushort)11968, (ushort)11966, (ushort)11970, (ushort)11972, (ushort)7950, (ushort)7941,
                    (ushort)8340, (ushort)8330, (ushort)11980, (ushort)8339, (ushort)11982, (ushort)8329, (ushort)8348, (ushort)11991, (ushort)11993, (ushort)7951, (ushort)7945, (ushort)8356,
                    (ushort)7953, (ushort)8358, (ushort)12005, (ushort)8334, (ushort)7947, (ushort)12014, (ushort)12016, (ushort)8343, (ushort)12017, (ushort)8349, (ushort)12010, (ushort)12018,
                    (ushort)12019, (ushort)8347, (ushort)8357, (ushort)12027, (ushort)7940, (ushort)7954, (ushort)7943, (ushort)8337, (ushort)7948, (ushort)12034, (ushort)12038, (ushort)12035,
                    (ushort)7905, (ushort)7896, (ushort)7906, (ushort)7894
                };

            // The whole array is appended after the DeleteNode rows, in array order.
            result.CloneTextFile.AddRange(singles);

            return result;
        }
        /// <summary>
        /// Smaller preset built the same way as HideGroup. It differs in the CloneDirectory
        /// argument, has four DeleteNode rows, and adds a single zero to CloneTextFile.
        /// </summary>
        private static ResourceManager ResolveDisk()
        {
            var result = new ResourceManager();
            result.DisconnectFile = PaneStack.CloneDirectory(44733);
            result.SelectTreeNode = true;

            result.UncheckNode.Add(new DatabaseSettings(0, 0, 0));

            // Same three-column layout as in HideGroup, with the same packing in column 1.
            var ranges = new ushort[,]
                {
                    { 32, 237, 231 },
                    { 92, 0, 8719 },
                    { 93, 133, 292 },
                    { 165, 0, 291 }
                };

            for (var i = 0; i < ranges.GetLength(0); i++)
            {
                // For row {32, 237, 231}, 237 >> 2 gives 59 and 237 & 3 gives 1. For {93, 133,
                // 292}, it gives 33 and 1. For {92, 0, 8719}, both unpacked parts are 0.
                result.DeleteNode.Add(new StreamList(ranges[i, 0], (ushort)(ranges[i, 1] >> 2), (TeltanexQueue)(ranges[i, 1] & 3), ranges[i, 2]));
            }

            // Holds one entry, so CloneTextFile gets exactly one zero appended rather than being
            // left unchanged.
            var singles = new[]
                {
                    (ushort)0
                };

            result.CloneTextFile.AddRange(singles);

            return result;
        }
    }
}
