/*
 * Builds two preset MemoryScope instances from fixed numeric tables. Each factory sets a string
 * fetched from ClientCollection.FreeControl and a flag set to true. It adds one OptionsContext and
 * turns each row of a three-column ushort table into a StoreToken. It then copies a flat ushort
 * array into CleanTemplate. The factories share no state; each returns a fresh, fully populated
 * instance.
 */
using Foundation;
using System.Collections.Generic;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class MemoryScope
	{
		internal string AddIcon { get; set; }

		internal bool ToggleToolbox { get; set; }

		/// <summary>
		/// Get-only and created empty, so callers fill it through Add or AddRange rather than by
		/// assigning a new list.
		/// </summary>
		internal List<OptionsContext> DisableTemplate { get; } = [];

		internal List<StoreToken> FreeDomain { get; } = [];

		internal List<ushort> CleanTemplate { get; } = [];

        /// <summary>
        /// Fills a new instance in a fixed order: scalar properties first, then one OptionsContext,
        /// then the decoded table rows, then the flat value list.
        /// </summary>
        private static MemoryScope SearchPath()
        {
            MemoryScope definition = new()
            {
                AddIcon = ClientCollection.FreeControl(1617),
                ToggleToolbox = true,
            };
            definition.DisableTemplate.Add(new OptionsContext(0, 0, 0));
            // Each row holds a first value, a packed middle value and a third value. Rows are
            // listed in ascending order of their first column.
            ushort[,] quickStack =
			{
				{ 176, 0, 8269 }, { 8208, 0, 7893 }, { 8213, 6, 0 }, { 8216, 5, 8281 }, { 8220, 5, 8279 }, { 8229, 6, 2 }, { 8242, 6, 4 }, { 8592, 14, 6 }, { 8597, 0, 12214 }, { 8644, 10, 10 },
                { 8678, 14, 13 }, { 8741, 0, 7895 }, { 8764, 0, 7894 }, { 8943, 0, 7897 }, { 9472, 5, 7481 }, { 9474, 5, 7479 }, { 9476, 5, 7485 }, { 9478, 5, 7483 }, { 9480, 5, 7489 },
                { 9482, 5, 7487 }, { 9484, 90, 17 }, { 9507, 5, 7530 }, { 9509, 30, 40 }, { 9517, 9, 7517 }, { 9520, 0, 7516 }, { 9521, 9, 7520 }, { 9524, 0, 7507 },
                { 9525, 9, 7509 }, { 9528, 0, 7508 }, { 9529, 9, 7512 }, { 9533, 9, 7543 }, { 9536, 34, 48 }, { 9545, 5, 7550 }, { 9756, 14, 57 }, { 9986, 0, 12178 }, { 10145, 0, 8209 },
                { 12289, 5, 7887 }, { 12296, 37, 7907 }, { 12307, 0, 8270 }, { 12308, 5, 7901 }, { 12316, 6, 61 }, { 12319, 0, 7957 }, { 12353, 0, 7918 }, { 12355, 0, 7919 },
                { 12357, 0, 7920 }, { 12359, 0, 7921 }, { 12361, 0, 7922 }, { 12387, 0, 7923 }, { 12419, 0, 7924 }, { 12421, 0, 7925 }, { 12423, 0, 7926 }, { 12430, 0, 7927 },
                { 12443, 6, 63 }, { 12449, 0, 7928 }, { 12451, 0, 7929 }, { 12453, 0, 7930 }, { 12455, 0, 7931 }, { 12457, 0, 7932 }, { 12483, 0, 7933 }, { 12515, 0, 7934 },
                { 12517, 0, 7935 }, { 12519, 0, 7936 }, { 12526, 0, 7937 }, { 12533, 5, 7938 }, { 12540, 0, 7891 }, { 13056, 0, 8350 }, { 13057, 5, 11958 }, { 13059, 42, 65 },
                { 13070, 21, 11973 }, { 13076, 22, 76 }, { 13082, 13, 11984 }, { 13086, 0, 8353 }, { 13087, 9, 11988 }, { 13090, 22, 82 }, { 13096, 5, 11996 }, { 13098, 6, 88 },
                { 13101, 0, 11999 }, { 13102, 9, 12002 }, { 13105, 10, 90 }, { 13108, 5, 12008 }, { 13110, 30, 93 }, { 13118, 9, 12020 }, { 13121, 6, 101 }, { 13123, 13, 12023 },
                { 13127, 14, 103 }, { 13131, 5, 12028 }, { 13133, 6, 107 }, { 13135, 5, 12030 }, { 13137, 14, 109 }, { 13141, 5, 12039 }, { 13143, 0, 8344 }, { 13183, 0, 8324 },
                { 65288, 5, 7899 }, { 65292, 0, 8268 }, { 65294, 0, 8274 }, { 65309, 0, 7917 }, { 65339, 0, 7903 }, { 65341, 0, 7904 }, { 65343, 0, 7890 }, { 65371, 14, 113 },
                { 65507, 0, 7889 },
			};
            // GetLength(0) counts rows, not all elements, so the loop runs once per three-value
            // row.
            int totalItems = quickStack.GetLength(0);
            for (int i = 0; i < totalItems; i++)
            {
                // The middle column carries two fields: bits above the lowest two become a ushort,
                // and the lowest two become a RegistryTable in the range 0 to 3. For example,
                // {9484, 90, 17} gives 90 >> 2 = 22 and 90 & 3 = 2.
                definition.FreeDomain.Add(new StoreToken(
                    quickStack[i, 0], (ushort)(quickStack[i, 1] >> 2), (RegistryTable)(quickStack[i, 1] & 0x03), quickStack[i, 2]));
            }
            // Copied into CleanTemplate unchanged and in the listed order, including the repeated
            // 7894.
            ushort[] streamQueue =
			{
				7892, 7895, 7898, 7897, 8273, 8283, 738, 736, 739, 737, 8311, 8310, 8312, 8012, 8014, 8011, 8013, 7495, 7497, 7496, 7498, 7503, 7505, 7504, 7506, 7491, 7493, 7492, 7494,
                7499, 7501, 7500, 7502, 7523, 7527, 7525, 7524, 7526, 7529, 7528, 7535, 7533, 7532, 7534, 7537, 7536, 7538, 7515, 7541, 7540, 7542, 7547, 7549, 7546, 7548, 7553, 7552,
                8221, 8219, 8222, 8220, 7894, 7956, 8272, 8271, 8338, 11960, 8333, 11961, 11965, 11963, 11968, 11966, 11970, 11972, 7950, 7941, 8340, 8330, 11980, 8339, 11982, 8329,
                8348, 11991, 11993, 7951, 7945, 8356, 7953, 8358, 12005, 8334, 7947, 12014, 12016, 8343, 12017, 8349, 12010, 12018, 12019, 8347, 8357, 12027, 7940, 7954, 7943, 8337,
                7948, 12034, 12038, 12035, 7905, 7896, 7906, 7894
			};
            definition.CleanTemplate.AddRange(streamQueue);
            return definition;
        }

        /// <summary>
        /// Follows the same build steps as SearchPath, with a shorter table and different
        /// constants.
        /// </summary>
        private static MemoryScope NavigateMemory()
        {
            MemoryScope definition = new()
            {
                AddIcon = ClientCollection.FreeControl(1644),
                ToggleToolbox = true,
            };
            definition.DisableTemplate.Add(new OptionsContext(0, 0, 0));
            // Packed the same way as above. For example, {32, 237, 231} gives 237 >> 2 = 59 and
            // 237 & 3 = 1, and {93, 133, 292} gives 33 and 1.
            ushort[,] quickStack =
			{
				{ 32, 237, 231 }, { 92, 0, 8719 }, { 93, 133, 292 }, { 165, 0, 291 }
			};
            int totalItems = quickStack.GetLength(0);
            for (int i = 0; i < totalItems; i++)
            {
                definition.FreeDomain.Add(new StoreToken(
                    quickStack[i, 0], (ushort)(quickStack[i, 1] >> 2), (RegistryTable)(quickStack[i, 1] & 0x03), quickStack[i, 2]));
            }
            // A single entry, so CleanTemplate ends up with exactly one element rather than
            // staying empty.
            ushort[] streamQueue =
			{
				0
			};
            definition.CleanTemplate.AddRange(streamQueue);
            return definition;
        }
    }
}
