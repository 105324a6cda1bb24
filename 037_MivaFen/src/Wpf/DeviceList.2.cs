/*
 * Builds three preset DeviceList instances, one per private static factory method. Each method
 * fills a fresh list in the same sequence. It sets SearchAspect from CommanselneNoer.TestPartition
 * with its own constant and sets AllocateStub to true. It then adds ComponentStack ranges to
 * UncheckPlugin, turns a literal table of ushort triples into BookmarkTable entries in
 * QuoteMethod, and appends a literal ushort list to AllocateProject. The methods share no state,
 * so each call returns an independent list, and the three differ in the data they load.
 */
using System;
using System.Collections.Generic;
using System.Windows;


namespace MivaFen.Wpf
{
  /// <summary>
  /// A list of values which can be efficiently searched
  /// </summary>
  internal partial class DeviceList
  {
    /// <summary>
    /// Builds the variant with five UncheckPlugin ranges; it alone adds the 253 to 255 range and
    /// has table rows starting at 128 and 253 and running from 34112 through 34466, which the other
    /// two factories lack.
    /// </summary>
    private static DeviceList ExtractPlugin()
    {
      DeviceList ePlusEmbeddedSymbols = new DeviceList();
      // Each factory passes a different constant here, so the three lists get different
      // SearchAspect values; AllocateStub is set to true in all of them.
      ePlusEmbeddedSymbols.SearchAspect = CommanselneNoer.TestPartition(607591);
      ePlusEmbeddedSymbols.AllocateStub = true;
      // Each ComponentStack gets a first value of 1 or 2 and then a lower and upper bound; the
      // ranges are added in this order, which alternates between 1 and 2 instead of sorting by
      // bound.
      ePlusEmbeddedSymbols.UncheckPlugin.Add(new ComponentStack(1, 0, 128));
      ePlusEmbeddedSymbols.UncheckPlugin.Add(new ComponentStack(2, 33088, 40956));
      ePlusEmbeddedSymbols.UncheckPlugin.Add(new ComponentStack(1, 160, 223));
      ePlusEmbeddedSymbols.UncheckPlugin.Add(new ComponentStack(2, 57408, 64764));
      ePlusEmbeddedSymbols.UncheckPlugin.Add(new ComponentStack(1, 253, 255));
      // Each row is a triple: the first value is stored as is, the second packs two fields, and
      // the third is passed through unchanged. Rows are listed in ascending order of their first
      // value, and the loop below adds them in that order, so QuoteMethod receives them sorted.
      ushort[,] fEmbeddedSymbols = {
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
    {61083, 5, 7631},
};

      // GetLength(0) is the number of rows, not the element count, which would be three times
      // larger.
      Int32 j = fEmbeddedSymbols.GetLength(0);

      for (Int32 i = 0; i < j; i++)
      {
        // The second column is split in two: shifting right by two gives the stored number, and
        // the low two bits become a ProjectSettings value. For the row {32, 377, 1}, 377 >> 2 is
        // 94 and 377 & 3 is 1, so the entry is built from 32, 94, (ProjectSettings)1 and 1. For
        // {34704, 10, 35} the split gives 2 and (ProjectSettings)2. A 16-bit input shifted by two
        // is at most 16383, so the cast to UInt16 never truncates.
        ePlusEmbeddedSymbols.QuoteMethod.Add(new BookmarkTable((UInt16)fEmbeddedSymbols[i, 0],
            (UInt16)((fEmbeddedSymbols[i, 1] >> 2) & 65535), (ProjectSettings)(fEmbeddedSymbols[i, 1] & 3), fEmbeddedSymbols[i, 2]));
      }

      // AddRange appends these values in the given order and keeps repeats, so 762, 761 and 769,
      // which appear twice, are added twice.
      ushort[] fRoll = { 152, 228, 124, 7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545, 762, 761, 769, 696, 7917, 7918, 843, 7919, 845, 7920, 847, 7921, 849, 7922, 7924, 909, 7925, 911, 7926, 7928, 926, 7929, 928, 7930, 930, 7931, 932, 7932, 7934, 992, 7935, 994, 7936, 762, 761, 769 };

      ePlusEmbeddedSymbols.AllocateProject.AddRange(fRoll);

      // A new list is built and returned on every call; nothing is cached.
      return ePlusEmbeddedSymbols;
    }

    /// <summary>
    /// Builds a four-range variant with no 253 to 255 range. Its table has no rows from 34112
    /// through 34466, and it splits the 34655 to 34693 region into many small rows where
    /// ExtractPlugin uses two.
    /// </summary>
    private static DeviceList FreeAssistant()
    {
      DeviceList dashHyphen = new DeviceList();
      dashHyphen.SearchAspect = CommanselneNoer.TestPartition(607614);
      dashHyphen.AllocateStub = true;
      dashHyphen.UncheckPlugin.Add(new ComponentStack(1, 0, 128));
      dashHyphen.UncheckPlugin.Add(new ComponentStack(2, 33088, 40956));
      dashHyphen.UncheckPlugin.Add(new ComponentStack(1, 160, 223));
      dashHyphen.UncheckPlugin.Add(new ComponentStack(2, 57408, 64764));

      // The first row gives 373 >> 2 = 93 with ProjectSettings 1, one less than the 94 the other
      // factories derive from 377, and its third value is 231 rather than 1. The row {126, 0, 631}
      // has a zero second column, so it yields a stored number of 0 and ProjectSettings 0;
      // FormatStub's table has no such row.
      ushort[,] quickDashDictionary = {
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
    {64576, 45, 8706},
};

      Int32 j = quickDashDictionary.GetLength(0);

      for (Int32 i = 0; i < j; i++)
      {
        // This is the same split as in ExtractPlugin. For {34657, 18, 32}, 18 >> 2 is 4 and 18 & 3
        // is 2, and for {34664, 0, 8044} both fields are 0.
        dashHyphen.QuoteMethod.Add(new BookmarkTable((UInt16)quickDashDictionary[i, 0],
            (UInt16)((quickDashDictionary[i, 1] >> 2) & 65535), (ProjectSettings)(quickDashDictionary[i, 1] & 3), quickDashDictionary[i, 2]));
      }

      // This list is identical to the one in FormatStub. It contains values that do not appear in
      // ExtractPlugin's list, such as 8038, 8040, 8042 and 8055, and it lacks that list's leading
      // 152, 228 and 124.
      ushort[] fRoll = { 7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545, 8038, 7588, 8040, 7590, 8042, 762, 761, 769, 7618, 7610, 8055, 768 };

      dashHyphen.AllocateProject.AddRange(fRoll);

      return dashHyphen;
    }

    /// <summary>
    /// Builds a list with the same four ranges and the same trailing list as FreeAssistant. Its
    /// table starts with {32, 377, 1} like ExtractPlugin's and goes straight from 32 to 160 with no
    /// row for 126.
    /// </summary>
    private static DeviceList FormatStub()
    {
      DeviceList dashHyphen = new DeviceList();
      dashHyphen.SearchAspect = CommanselneNoer.TestPartition(607637);
      dashHyphen.AllocateStub = true;
      dashHyphen.UncheckPlugin.Add(new ComponentStack(1, 0, 128));
      dashHyphen.UncheckPlugin.Add(new ComponentStack(2, 33088, 40956));
      dashHyphen.UncheckPlugin.Add(new ComponentStack(1, 160, 223));
      dashHyphen.UncheckPlugin.Add(new ComponentStack(2, 57408, 64764));

      // From the row for 160 onward this table matches FreeAssistant's row for row, including the
      // fine split between 34655 and 34693 and the rows from 60736 to 64576.
      ushort[,] quickDashDictionary = {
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
    {64576, 45, 8706},
};

      Int32 j = quickDashDictionary.GetLength(0);

      for (Int32 i = 0; i < j; i++)
      {
        // For {32, 377, 1} this yields 32, 94, (ProjectSettings)1 and 1. For {64088, 14, 40}, 14
        // >> 2 is 3 and 14 & 3 is 2.
        dashHyphen.QuoteMethod.Add(new BookmarkTable((UInt16)quickDashDictionary[i, 0],
            (UInt16)((quickDashDictionary[i, 1] >> 2) & 65535), (ProjectSettings)(quickDashDictionary[i, 1] & 3), quickDashDictionary[i, 2]));
      }

      // The values are appended after QuoteMethod is filled, in the given order and with no
      // deduplication.
      ushort[] fRoll = { 7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545, 8038, 7588, 8040, 7590, 8042, 762, 761, 769, 7618, 7610, 8055, 768 };

      dashHyphen.AllocateProject.AddRange(fRoll);

      // The caller gets a new list with its own collections, so changes to one returned list do
      // not affect a later call's result.
      return dashHyphen;
    }
  }
}
