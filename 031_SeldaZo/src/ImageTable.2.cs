#pragma warning disable 1591

namespace SeldaZo
{
	using System.Collections.Generic;

	internal partial class ImageTable
	{
        /// <summary>
        /// Builds the preset with five SplitAspect ranges and its own low and upper table sections.
        /// Its rows 33088 through 33920 and 34975 through 60067 are identical to those in
        /// QuoteOptions and ChangeIcon.
        /// </summary>
        private static ImageTable BatchBuildBuilder()
        {
            // Each call constructs a new ImageTable and fills it in place; nothing here is cached
            // between calls.
            var fontRules = new ImageTable();
            // The value 1314 goes straight to AspectStack.SelectPage; QuoteOptions and ChangeIcon
            // pass 1337 and 1360 at the same step.
            fontRules.HideStub = AspectStack.SelectPage(1314);
            fontRules.IncreasePackage = true;

            // The ranges are added in this order, with first arguments alternating between 1 and
            // 2. The closing 253 to 255 range appears only in this preset.
            fontRules.SplitAspect.Add(new ComponentEditor(1, 0, 128));
            fontRules.SplitAspect.Add(new ComponentEditor(2, 33088, 40956));
            fontRules.SplitAspect.Add(new ComponentEditor(1, 160, 223));
            fontRules.SplitAspect.Add(new ComponentEditor(2, 57408, 64764));
            fontRules.SplitAspect.Add(new ComponentEditor(1, 253, 255));

            // Each row is start, packed and third, and the rows are in ascending order of start,
            // running from 32 to 61083. Where a row's packed value has low bits 1, its third value
            // plus the decoded count plus one gives the next row's third value in runs such as
            // 33088 to 33152 (633 + 62 + 1 = 696) and 35136 to 35200 (1219 + 62 + 1 = 1282).
            ushort[,] fontTable =
            {
                {32, 377, 1},
                {128, 0, 97},
                {160, 253, 326},
                {253, 10, 0},
                {33088, 249, 633},
                {33152, 177, 696},
                {33208, 29, 741},
                {33224, 25, 749},
                {33242, 57, 756},
                {33264, 29, 771},
                {33276, 0, 779},
                {33359, 37, 780},
                {33376, 101, 790},
                {33409, 101, 816},
                {33439, 329, 842},
                {33600, 249, 925},
                {33664, 89, 988},
                {33695, 93, 1011},
                {33727, 93, 1035},
                {33856, 129, 1059},
                {33904, 57, 1092},
                {33920, 69, 1107},
                {33951, 126, 3},
                {34112, 249, 232},
                {34176, 0, 390},
                {34177, 117, 296},
                {34207, 249, 327},
                {34270, 121, 391},
                {34368, 249, 422},
                {34432, 69, 485},
                {34450, 0, 295},
                {34451, 45, 503},
                {34466, 301, 7479},
                {34624, 117, 7555},
                {34655, 89, 7585},
                {34688, 61, 7608},
                {34704, 10, 35},
                {34707, 25, 7624},
                {34714, 0, 768},
                {34715, 5, 7631},
                {34975, 373, 1125},
                {35136, 249, 1219},
                {35200, 497, 1282},
                {35392, 249, 1407},
                {35456, 497, 1470},
                {35648, 249, 1595},
                {35712, 497, 1658},
                {35904, 249, 1783},
                {35968, 497, 1846},
                {36160, 249, 1971},
                {36224, 497, 2034},
                {36416, 249, 2159},
                {36480, 497, 2222},
                {36672, 249, 2347},
                {36736, 497, 2410},
                {36928, 249, 2535},
                {36992, 497, 2598},
                {37184, 249, 2723},
                {37248, 497, 2786},
                {37440, 249, 2911},
                {37504, 497, 2974},
                {37696, 249, 3099},
                {37760, 497, 3162},
                {37952, 249, 3287},
                {38016, 497, 3350},
                {38208, 249, 3475},
                {38272, 497, 3538},
                {38464, 249, 3663},
                {38528, 497, 3726},
                {38720, 249, 3851},
                {38784, 497, 3914},
                {38976, 201, 4039},
                {39071, 373, 4090},
                {39232, 249, 4184},
                {39296, 497, 4247},
                {39488, 249, 4372},
                {39552, 497, 4435},
                {39744, 249, 4560},
                {39808, 497, 4623},
                {40000, 249, 4748},
                {40064, 497, 4811},
                {40256, 249, 4936},
                {40320, 497, 4999},
                {40512, 249, 5124},
                {40576, 497, 5187},
                {40768, 249, 5312},
                {40832, 497, 5375},
                {57408, 249, 5500},
                {57472, 497, 5563},
                {57664, 249, 5688},
                {57728, 497, 5751},
                {57920, 249, 5876},
                {57984, 497, 5939},
                {58176, 249, 6064},
                {58240, 497, 6127},
                {58432, 249, 6252},
                {58496, 497, 6315},
                {58688, 249, 6440},
                {58752, 497, 6503},
                {58944, 249, 6628},
                {59008, 497, 6691},
                {59200, 249, 6816},
                {59264, 497, 6879},
                {59456, 249, 7004},
                {59520, 497, 7067},
                {59712, 249, 7192},
                {59776, 497, 7255},
                {59968, 249, 7380},
                {60032, 137, 7443},
                {60067, 5, 8284},
                {60224, 0, 633},
                {60225, 5, 7887},
                {60227, 49, 636},
                {60240, 5, 7889},
                {60242, 33, 651},
                {60251, 9, 7891},
                {60254, 5, 663},
                {60256, 17, 7894},
                {60261, 13, 670},
                {60265, 69, 7899},
                {60283, 13, 692},
                {60288, 6, 38},
                {60290, 169, 698},
                {60344, 29, 741},
                {60360, 25, 749},
                {60378, 57, 756},
                {60400, 29, 771},
                {60412, 0, 779},
                {60495, 37, 780},
                {60512, 101, 790},
                {60545, 101, 816},
                {60575, 34, 40},
                {60584, 97, 851},
                {60609, 0, 7923},
                {60610, 121, 877},
                {60641, 18, 49},
                {60646, 21, 913},
                {60652, 0, 7927},
                {60653, 17, 920},
                {60736, 34, 54},
                {60745, 97, 934},
                {60770, 0, 7933},
                {60771, 109, 960},
                {60800, 9, 988},
                {60803, 18, 63},
                {60808, 21, 996},
                {60814, 0, 7937},
                {60815, 21, 1003},
                {60821, 5, 7938},
                {60831, 93, 1011},
                {60863, 93, 1035},
                {60992, 117, 7555},
                {61023, 61, 7940},
                {61039, 25, 7601},
                {61056, 5, 7956},
                {61058, 53, 7610},
                {61072, 10, 68},
                {61075, 25, 7624},
                {61082, 0, 768},
                {61083, 5, 7631}
            };

            // GetLength(0) gives the number of rows. Length would report rows times 3 and overrun
            // the loop.
            var rulesLength = fontTable.GetLength(0);
            for (int ruleIndex = 0; ruleIndex < rulesLength; ruleIndex++)
            {
                // Shifting a ushort promotes it to int, so the result is cast back to ushort. The
                // row {32, 377, 1} becomes start 32, count 377 >> 2 = 94, kind 377 & 3 = 1 and
                // third 1. The row {253, 10, 0} gives count 2 and kind 2, and {128, 0, 97} gives
                // count 0 and kind 0. The packed values in this file only ever yield kinds 0, 1
                // and 2.
                fontRules.SaveOutline.Add(new EmulatorStream(fontTable[ruleIndex, 0], (ushort)(fontTable[ruleIndex, 1] >> 2 & 0xFFFF), (StreamDesigner)(fontTable[ruleIndex, 1] & 0x03), fontTable[ruleIndex, 2]));
            }

            // The array keeps the order written here and is not sorted. Its first three values,
            // 152, 228 and 124, appear only in this preset's list. The 32 values from 7479 to 7545
            // are shared with the other two presets.
            ushort[] boldFonts =
            {
                152, 228, 124,
                7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539,
                7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554,
                7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545,
                762, 761, 769, 696, 7917, 7918, 843, 7919, 845, 7920, 847, 7921,
                849, 7922, 7924, 909, 7925, 911, 7926, 7928, 926, 7929, 928, 7930,
                930, 7931, 932, 7932, 7934, 992, 7935, 994, 7936, 762, 761, 769
            };

            // This list is filled after SaveOutline and is the last step before the preset is
            // returned.
            fontRules.UncheckBookmark.AddRange(boldFonts);

            return fontRules;
        }

        /// <summary>
        /// Builds a preset in the same steps as BatchBuildBuilder, but with four SplitAspect
        /// ranges. Its table's upper rows, from 60736 up to a 64064 to 64576 section, take the
        /// place of that method's 60224 to 61083 block.
        /// </summary>
        private static ImageTable QuoteOptions()
        {
            var fontRules = new ImageTable();
            // The argument 1337 is, together with the first two table rows, all that sets this
            // preset apart from ChangeIcon.
            fontRules.HideStub = AspectStack.SelectPage(1337);
            fontRules.IncreasePackage = true;

            // These are the same four ranges, in the same order, as in ChangeIcon; there is no 253
            // to 255 range.
            fontRules.SplitAspect.Add(new ComponentEditor(1, 0, 128));
            fontRules.SplitAspect.Add(new ComponentEditor(2, 33088, 40956));
            fontRules.SplitAspect.Add(new ComponentEditor(1, 160, 223));
            fontRules.SplitAspect.Add(new ComponentEditor(2, 57408, 64764));

            // The first two rows, {32, 373, 231} and {126, 0, 631}, are where this table departs
            // from ChangeIcon. 373 decodes to count 93 and kind 1, and 0 to count 0 and kind 0.
            // From 160 onward the rows match ChangeIcon row for row.
            ushort[,] fontTable =
            {
                {32, 373, 231},
                {126, 0, 631},
                {160, 253, 326},
                {33088, 249, 633},
                {33152, 177, 696},
                {33208, 29, 741},
                {33224, 25, 749},
                {33242, 57, 756},
                {33264, 29, 771},
                {33276, 0, 779},
                {33359, 37, 780},
                {33376, 101, 790},
                {33409, 101, 816},
                {33439, 329, 842},
                {33600, 249, 925},
                {33664, 89, 988},
                {33695, 93, 1011},
                {33727, 93, 1035},
                {33856, 129, 1059},
                {33904, 57, 1092},
                {33920, 69, 1107},
                {33951, 126, 0},
                {34624, 117, 7555},
                {34655, 5, 7585},
                {34657, 18, 32},
                {34662, 5, 7592},
                {34664, 0, 8044},
                {34665, 5, 7595},
                {34667, 0, 8043},
                {34668, 5, 7598},
                {34670, 0, 8047},
                {34671, 25, 7601},
                {34686, 0, 8323},
                {34688, 13, 7608},
                {34692, 0, 8055},
                {34693, 41, 7613},
                {34704, 10, 37},
                {34707, 25, 7624},
                {34714, 0, 768},
                {34715, 5, 7631},
                {34975, 373, 1125},
                {35136, 249, 1219},
                {35200, 497, 1282},
                {35392, 249, 1407},
                {35456, 497, 1470},
                {35648, 249, 1595},
                {35712, 497, 1658},
                {35904, 249, 1783},
                {35968, 497, 1846},
                {36160, 249, 1971},
                {36224, 497, 2034},
                {36416, 249, 2159},
                {36480, 497, 2222},
                {36672, 249, 2347},
                {36736, 497, 2410},
                {36928, 249, 2535},
                {36992, 497, 2598},
                {37184, 249, 2723},
                {37248, 497, 2786},
                {37440, 249, 2911},
                {37504, 497, 2974},
                {37696, 249, 3099},
                {37760, 497, 3162},
                {37952, 249, 3287},
                {38016, 497, 3350},
                {38208, 249, 3475},
                {38272, 497, 3538},
                {38464, 249, 3663},
                {38528, 497, 3726},
                {38720, 249, 3851},
                {38784, 497, 3914},
                {38976, 201, 4039},
                {39071, 373, 4090},
                {39232, 249, 4184},
                {39296, 497, 4247},
                {39488, 249, 4372},
                {39552, 497, 4435},
                {39744, 249, 4560},
                {39808, 497, 4623},
                {40000, 249, 4748},
                {40064, 497, 4811},
                {40256, 249, 4936},
                {40320, 497, 4999},
                {40512, 249, 5124},
                {40576, 497, 5187},
                {40768, 249, 5312},
                {40832, 497, 5375},
                {57408, 249, 5500},
                {57472, 497, 5563},
                {57664, 249, 5688},
                {57728, 497, 5751},
                {57920, 249, 5876},
                {57984, 497, 5939},
                {58176, 249, 6064},
                {58240, 497, 6127},
                {58432, 249, 6252},
                {58496, 497, 6315},
                {58688, 249, 6440},
                {58752, 497, 6503},
                {58944, 249, 6628},
                {59008, 497, 6691},
                {59200, 249, 6816},
                {59264, 497, 6879},
                {59456, 249, 7004},
                {59520, 497, 7067},
                {59712, 249, 7192},
                {59776, 497, 7255},
                {59968, 249, 7380},
                {60032, 137, 7443},
                {60067, 5, 8284},
                {60736, 249, 8359},
                {60800, 205, 8422},
                {60852, 0, 1993},
                {60853, 285, 8474},
                {60992, 249, 8546},
                {61056, 433, 8609},
                {61167, 37, 8092},
                {61177, 0, 751},
                {61178, 9, 8005},
                {64064, 37, 8092},
                {64074, 37, 7575},
                {64084, 0, 751},
                {64085, 9, 8005},
                {64088, 14, 40},
                {64092, 137, 8359},
                {64128, 317, 8394},
                {64208, 0, 1993},
                {64209, 173, 8474},
                {64320, 249, 8518},
                {64384, 497, 8581},
                {64576, 45, 8706}
            };

            // The row count comes from the first dimension only, as in the other two presets.
            var rulesLength = fontTable.GetLength(0);
            for (int ruleIndex = 0; ruleIndex < rulesLength; ruleIndex++)
            {
                // The row {34704, 10, 37} gives start 34704, count 2, kind 2 and third 37, and
                // {64088, 14, 40} gives count 3 and kind 2. A packed 0 row such as {34664, 0,
                // 8044} yields count 0 and kind 0, with the third value still carried over.
                fontRules.SaveOutline.Add(new EmulatorStream(fontTable[ruleIndex, 0], (ushort)(fontTable[ruleIndex, 1] >> 2 & 0xFFFF), (StreamDesigner)(fontTable[ruleIndex, 1] & 0x03), fontTable[ruleIndex, 2]));
            }

            // This list is shorter than BatchBuildBuilder's. It keeps the same 32 values from 7479
            // to 7545 and ends with its own 12 values, from 8038 to 768.
            ushort[] boldFonts =
            {
                7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539,
                7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554,
                7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545,
                8038, 7588, 8040, 7590, 8042, 762, 761, 769, 7618, 7610, 8055, 768
            };

            fontRules.UncheckBookmark.AddRange(boldFonts);

            return fontRules;
        }

        /// <summary>
        /// Builds a preset identical to QuoteOptions apart from the SelectPage argument and the
        /// table's opening rows.
        /// </summary>
        private static ImageTable ChangeIcon()
        {
            var fontRules = new ImageTable();
            // The value 1360 goes to SelectPage; everything after this line repeats the sequence
            // of calls used by the other two presets.
            fontRules.HideStub = AspectStack.SelectPage(1360);
            fontRules.IncreasePackage = true;

            fontRules.SplitAspect.Add(new ComponentEditor(1, 0, 128));
            fontRules.SplitAspect.Add(new ComponentEditor(2, 33088, 40956));
            fontRules.SplitAspect.Add(new ComponentEditor(1, 160, 223));
            fontRules.SplitAspect.Add(new ComponentEditor(2, 57408, 64764));

            // The first row is {32, 377, 1}, which decodes to count 94 and kind 1, the same as
            // BatchBuildBuilder's first row. No row starts at 126, so this table has one row fewer
            // than QuoteOptions' table.
            ushort[,] fontTable =
            {
                {32, 377, 1},
                {160, 253, 326},
                {33088, 249, 633},
                {33152, 177, 696},
                {33208, 29, 741},
                {33224, 25, 749},
                {33242, 57, 756},
                {33264, 29, 771},
                {33276, 0, 779},
                {33359, 37, 780},
                {33376, 101, 790},
                {33409, 101, 816},
                {33439, 329, 842},
                {33600, 249, 925},
                {33664, 89, 988},
                {33695, 93, 1011},
                {33727, 93, 1035},
                {33856, 129, 1059},
                {33904, 57, 1092},
                {33920, 69, 1107},
                {33951, 126, 0},
                {34624, 117, 7555},
                {34655, 5, 7585},
                {34657, 18, 32},
                {34662, 5, 7592},
                {34664, 0, 8044},
                {34665, 5, 7595},
                {34667, 0, 8043},
                {34668, 5, 7598},
                {34670, 0, 8047},
                {34671, 25, 7601},
                {34686, 0, 8323},
                {34688, 13, 7608},
                {34692, 0, 8055},
                {34693, 41, 7613},
                {34704, 10, 37},
                {34707, 25, 7624},
                {34714, 0, 768},
                {34715, 5, 7631},
                {34975, 373, 1125},
                {35136, 249, 1219},
                {35200, 497, 1282},
                {35392, 249, 1407},
                {35456, 497, 1470},
                {35648, 249, 1595},
                {35712, 497, 1658},
                {35904, 249, 1783},
                {35968, 497, 1846},
                {36160, 249, 1971},
                {36224, 497, 2034},
                {36416, 249, 2159},
                {36480, 497, 2222},
                {36672, 249, 2347},
                {36736, 497, 2410},
                {36928, 249, 2535},
                {36992, 497, 2598},
                {37184, 249, 2723},
                {37248, 497, 2786},
                {37440, 249, 2911},
                {37504, 497, 2974},
                {37696, 249, 3099},
                {37760, 497, 3162},
                {37952, 249, 3287},
                {38016, 497, 3350},
                {38208, 249, 3475},
                {38272, 497, 3538},
                {38464, 249, 3663},
                {38528, 497, 3726},
                {38720, 249, 3851},
                {38784, 497, 3914},
                {38976, 201, 4039},
                {39071, 373, 4090},
                {39232, 249, 4184},
                {39296, 497, 4247},
                {39488, 249, 4372},
                {39552, 497, 4435},
                {39744, 249, 4560},
                {39808, 497, 4623},
                {40000, 249, 4748},
                {40064, 497, 4811},
                {40256, 249, 4936},
                {40320, 497, 4999},
                {40512, 249, 5124},
                {40576, 497, 5187},
                {40768, 249, 5312},
                {40832, 497, 5375},
                {57408, 249, 5500},
                {57472, 497, 5563},
                {57664, 249, 5688},
                {57728, 497, 5751},
                {57920, 249, 5876},
                {57984, 497, 5939},
                {58176, 249, 6064},
                {58240, 497, 6127},
                {58432, 249, 6252},
                {58496, 497, 6315},
                {58688, 249, 6440},
                {58752, 497, 6503},
                {58944, 249, 6628},
                {59008, 497, 6691},
                {59200, 249, 6816},
                {59264, 497, 6879},
                {59456, 249, 7004},
                {59520, 497, 7067},
                {59712, 249, 7192},
                {59776, 497, 7255},
                {59968, 249, 7380},
                {60032, 137, 7443},
                {60067, 5, 8284},
                {60736, 249, 8359},
                {60800, 205, 8422},
                {60852, 0, 1993},
                {60853, 285, 8474},
                {60992, 249, 8546},
                {61056, 433, 8609},
                {61167, 37, 8092},
                {61177, 0, 751},
                {61178, 9, 8005},
                {64064, 37, 8092},
                {64074, 37, 7575},
                {64084, 0, 751},
                {64085, 9, 8005},
                {64088, 14, 40},
                {64092, 137, 8359},
                {64128, 317, 8394},
                {64208, 0, 1993},
                {64209, 173, 8474},
                {64320, 249, 8518},
                {64384, 497, 8581},
                {64576, 45, 8706}
            };

            // GetLength(0) counts rows rather than the rows times 3 cells that Length would give.
            var rulesLength = fontTable.GetLength(0);
            for (int ruleIndex = 0; ruleIndex < rulesLength; ruleIndex++)
            {
                // Rows are added in table order, which is ascending by start value. For example,
                // {60853, 285, 8474} decodes to count 71, kind 1 and third 8474.
                fontRules.SaveOutline.Add(new EmulatorStream(fontTable[ruleIndex, 0], (ushort)(fontTable[ruleIndex, 1] >> 2 & 0xFFFF), (StreamDesigner)(fontTable[ruleIndex, 1] & 0x03), fontTable[ruleIndex, 2]));
            }

            // These are the same values, in the same order, as QuoteOptions' list.
            ushort[] boldFonts =
            {
                7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539,
                7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554,
                7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545,
                8038, 7588, 8040, 7590, 8042, 762, 761, 769, 7618, 7610, 8055, 768
            };

            // This list is appended after SaveOutline is filled and is the last step before the
            // preset is returned.
            fontRules.UncheckBookmark.AddRange(boldFonts);

            return fontRules;
        }
	}
}

#pragma warning restore 1591
