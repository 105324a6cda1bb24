using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class PageDictionary
    {
        /// <summary>
        /// Builds the first table. Each row of the array below becomes one ActionProvider, and the
        /// remapped list is attached at the end.
        /// </summary>
        private static PageDictionary ResolveOutline()
        {
            var framesData = new PageDictionary();

            framesData.EnableMenu = TemplateDesigner.OpenNode(1617);
            framesData.NavigateRegistry = true;

            framesData.RemoveStream.Add(new LineCollection(0, 0, 0));

            //dictionary for chinese, japanese and korean languages. Taken from http://unicode.org/charts/
            var values = new ushort[,]
                {
                    {176, 0, 8269 }, //#176 DEGREE SIGN
					{8208, 0, 7893}, //#8208 HYPHEN
					{8213, 6, 0}, //#8212-8213 EM DASH
					{8216, 5, 8281}, //#8216 LEFT SINGLE QUOTATION MARK
					{8220, 5, 8279}, //#8220 LEFT DOUBLE QUOTATION MARK
					{8229, 6, 2}, //#8229-8230 TWO DOT AND ELLIPSIS LEADERS
					{8242, 6, 4}, //#8242-8243 PRIME AND DOUBLE PRIME
					{8592, 14, 6}, //#8592-8605 Arrow Symbols	
					{8597, 0, 12214}, //#8597 UP DOWN ARROW
					{8644, 10, 10}, //#8644-8653 Arrow Symbols
					{8678, 14, 13}, //#8678-8691 Arrow Symbols
					{8741, 0, 7895}, //#8741 PARALLEL TO
					{8764, 0, 7894}, //#8764 TILDE OPERATOR				
					{8943, 0, 7897}, //#8943 MIDLINE HORIZONTAL ELLIPSIS
					{9472, 5, 7481}, //#9472-9483 Box Drawing
					{9474, 5, 7479}, //See above
					{9476, 5, 7485}, //See above
					{9478, 5, 7483}, //See above
					{9480, 5, 7489}, //See above
					{9482, 5, 7487}, //See above
					{9484, 90, 17}, //#9484-9505 Box Drawing
					{9507, 5, 7530}, //#9507-9508 Box Drawing
					{9509, 30, 40}, //#9509-9516 Box Drawing
					{9517, 9, 7517}, //#9517-9519 Box Drawing
					{9520, 0, 7516}, //#9520 Box Drawing
					{9521, 9, 7520}, //#9521-9523 Box Drawing
					{9524, 0, 7507}, //#9524 BOX DRAWINGS LIGHT UP AND HORIZONTAL
					{9525, 9, 7509}, //#9525-9527 Box Drawing
					{9528, 0, 7508}, //#9528 BOX DRAWINGS UP HEAVY AND HORIZONTAL LIGHT
					{9529, 9, 7512}, //#9529-9531 Box Drawing
					{9533, 9, 7543}, //#9533-9535 Box Drawing
					{9536, 34, 48}, //#9536-9550 Box Drawing
					{9545, 5, 7550}, //#9545-9549 Box Drawing
					{9756, 14, 57}, //#9756-9769 Miscellaneous Symbols
					{9986, 0, 12178}, //#9986 BLACK SCISSORS
					{10145, 0, 8209}, //#10145 BLACK RIGHTWARDS ARROW
					{12289, 5, 7887}, //#12289-12293 CJK
					{12296, 37, 7907}, //#12296-12332 CJK
					{12307, 0, 8270}, //#12307 GETA MARK	
					{12308, 5, 7901}, //#12308-12312 CJK
					{12316, 6, 61}, //#12316-12317 CJK Symbols and Punctuation
					{12319, 0, 7957}, //#12319 CJK Symbols and Punctuation
					{12353, 0, 7918}, //#12353 Hiragana								
					{12355, 0, 7919}, //#12355 Hiragana
					{12357, 0, 7920}, //#12357 Hiragana
					{12359, 0, 7921}, //#12359 Hiragana
					{12361, 0, 7922}, //#12361 Hiragana
					{12387, 0, 7923}, //#12387 Hiragana
					{12419, 0, 7924}, //#12419 Hiragana
					{12421, 0, 7925}, //#12421 Hiragana
					{12423, 0, 7926}, //#12423 Hiragana
					{12430, 0, 7927}, //#12430 Hiragana
					{12443, 6, 63}, //#12443-12444 Kana
					{12449, 0, 7928}, //#12449 Katakana
					{12451, 0, 7929}, //#12451 Katakana
					{12453, 0, 7930}, //#12453 Katakana
					{12455, 0, 7931}, //#12455 Katakana
					{12457, 0, 7932}, //#12457 Katakana
					{12483, 0, 7933}, //#12483 Katakana
					{12515, 0, 7934}, //#12515 Katakana
					{12517, 0, 7935}, //#12517 Katakana
					{12519, 0, 7936}, //#12519 Katakana
					{12526, 0, 7937}, //#12526 Katakana
					{12533, 5, 7938}, //#12533-12537 Kana
					{12540, 0, 7891}, //#12540 Katakana-Hiragana Prolonged Sound Mark	
					{13056, 0, 8350}, //#13056 SQUARE APAATO	
					{13057, 5, 11958}, //#13057-13081 CJK Compatibility
					{13059, 42, 65}, //#13059-13100 CJK Compatibility
					{13070, 21, 11973}, //#13070-13100 CJK Compatibility
					{13076, 22, 76}, //#13076-13105 CJK Compatibility
					{13082, 13, 11984}, //#13082-13094 CJK Compatibility
					{13086, 0, 8353}, //#13086 SQUARE KOOPO
					{13087, 9, 11988}, //#13087-13095 CJK
					{13090, 22, 82}, //#13090-13117 CJK
					{13096, 5, 11996}, //#13096-13101 CJK
					{13098, 6, 88}, //#13098-13099 CJK
					{13101, 0, 11999}, //#13101 CJK
					{13102, 9, 12002}, //#13102-13110 CJK
					{13105, 10, 90}, //#13105-13114 CJK
					{13108, 5, 12008}, //#13108-13112 CJK
					{13110, 30, 93}, //#13110-13139 CJK
					{13118, 9, 12020}, //#13118-13126 CJK
					{13121, 6, 101}, //#13121-13126 CJK
					{13123, 13, 12023}, //#13123-13135 CJK
					{13127, 14, 103}, //#13127-13140 CJK
					{13131, 5, 12028}, //#13131-13135 CJK
					{13133, 6, 107}, //#13133-13138 CJK
					{13135, 5, 12030}, //#13135-13139 CJK
					{13137, 14, 109}, //#13137-13150 CJK
					{13141, 5, 12039}, //#13141-13145 CJK
					{13143, 0, 8344}, //#13143 SQUARE WATTO	
					{13183, 0, 8324}, //#13183 SQUARE CORPORATION
					{65288, 5, 7899}, //#65288 FULLWIDTH LEFT PARENTHESIS
					{65292, 0, 8268}, //#65292 FULLWIDTH COMMA
					{65294, 0, 8274}, //#65294 FULLWIDTH FULL STOP
					{65309, 0, 7917}, //#65309 FULLWIDTH EQUALS SIGN
					{65339, 0, 7903}, //#65339 FULLWIDTH LEFT SQUARE BRACKET
					{65341, 0, 7904}, //#65341 FULLWIDTH RIGHT SQUARE BRACKET
					{65343, 0, 7890}, //#65343 FULLWIDTH LOW LINE	
					{65371, 14, 113}, //#65371-65384 FULLWIDTH LEFT CURLY BRACKET	
					{65507, 0, 7889} //#65507 FULLWIDTH MACRON
				};

            // GetLength(0) counts rows, not elements, so each three-column row is handled once.
            var size = values.GetLength(0);

            for (int i = 0; i < size; i ++)
            {
                // Column 1 packs two values. The part above bit 2 is a count, and the low two bits
                // are the NodeDictionary kind. For example, 90 gives count 22 (90 >> 2) and kind 2
                // (90 & 3). A value of 5 gives count 1 and kind 1, and 0 gives count 0 and kind 0.
                // Any new row must encode column 1 this way. The third column and the code in
                // column 0 are passed through unchanged.
                framesData.SplitTextFile.Add(new ActionProvider(values[i, 0], (ushort)((values[i, 1] >> 2) & 0xffff), (NodeDictionary)(values[i, 1] & 3), values[i, 2]));
            }

            // These values go into AttachDatabase after all rows are added, in this order. Entries
            // are kept as they are, including repeats such as 7894, which appears twice.
            var remapped = new ushort[] { 7892, 7895, 7898, 7897, 8273, 8283, 738, 736, 739, 737, 8311, 8310, 8312, 8012, 8014, 8011, 8013, 7495, 7497, 7496, 7498, 7503, 7505, 7504, 7506, 7491, 7493, 7492, 7494, 7499, 7501, 7500, 7502, 7523, 7527, 7525, 7524, 7526, 7529, 7528, 7535, 7533, 7532, 7534, 7537, 7536, 7538, 7515, 7541, 7540, 7542, 7547, 7549, 7546, 7548, 7553, 7552, 8221, 8219, 8222, 8220, 7894, 7956, 8272, 8271, 8338, 11960, 8333, 11961, 11965, 11963, 11968, 11966, 11970, 11972, 7950, 7941, 8340, 8330, 11980, 8339, 11982, 8329, 8348, 11991, 11993, 7951, 7945, 8356, 7953, 8358, 12005, 8334, 7947, 12014, 12016, 8343, 12017, 8349, 12010, 12018, 12019, 8347, 8357, 12027, 7940, 7954, 7943, 8337, 7948, 12034, 12038, 12035, 7905, 7896, 7906, 7894 };
            // AddRange appends, so these values follow anything already in AttachDatabase.
            framesData.AttachDatabase.AddRange(remapped);

            return framesData;
        }

        /// <summary>
        /// Builds the second, much smaller table in the same way as ResolveOutline. It uses a
        /// different OpenNode argument and its own row set.
        /// </summary>
        private static PageDictionary FreeSelection()
        {
            var framesData = new PageDictionary();

            framesData.EnableMenu = TemplateDesigner.OpenNode(1644);
            framesData.NavigateRegistry = true;

            // Both builders add the same all-zero LineCollection before the rows.
            framesData.RemoveStream.Add(new LineCollection(0, 0, 0));

            //dictionary for chinese, japanese and korean languages. Taken from http://unicode.org/charts/
            var values = new ushort[,]
                {
                    {32, 237, 231},   //#0020 SPACE
					{92, 0, 8719}, 
					{93, 133, 292},  
					{165, 0, 291}, 
				};

            var size = values.GetLength(0);

            for (int i = 0; i < size; i++)
            {
                // Column 1 is decoded the same way as in ResolveOutline. For example, 237 gives
                // count 59 (237 >> 2) and kind 1 (237 & 3), and 133 gives count 33 and kind 1.
                framesData.SplitTextFile.Add(new ActionProvider(values[i, 0], (ushort)((values[i, 1] >> 2) & 0xffff), (NodeDictionary)(values[i, 1] & 3), values[i, 2]));

            }

            // This array has one element, which is zero by default, so AttachDatabase gains
            // exactly one 0 entry.
            var remapped = new ushort[1];
			framesData.AttachDatabase.AddRange(remapped);

            return framesData;
        }
    }
}
