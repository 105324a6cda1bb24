/*
 * Builds three preconfigured TreeNodeList instances, each from hard-coded tables. Each private
 * static factory creates a fresh object and then fills it in four steps: a value from
 * IconProvider.ShowSelection goes into PublishDialog, InsertMenuItem is set, CommandSerializer
 * entries go into ExtractTeltanex, and DomainToken entries go into PrintControl. The DomainToken
 * entries come from a three-column ushort table whose middle column packs two fields. A flat
 * ushort list is appended to ConnectAssembly last. Nothing is shared between the factories or
 * between calls, so each call allocates its own tables and returns an independent instance.
 */
namespace MivaFen.Render.Win;

internal partial class TreeNodeList
{
    /// <summary>
    /// Differs from the other two factories in several ways: it passes 45534 to ShowSelection, adds
    /// a fifth CommandSerializer, has its own table rows (for example 128, 253 and the run from
    /// 60224 up), and uses a longer ConnectAssembly sequence.
    /// </summary>
    private static TreeNodeList JoinAddin()
    {
        // A new instance per call means callers can change the result without affecting later
        // calls.
        var treeNodeList = new TreeNodeList();

        // The numeric argument is the only thing here taken from outside this method; the other
        // two factories pass 45557 and 45580.
        treeNodeList.PublishDialog = IconProvider.ShowSelection(45534);
        // All three factories set this to true.
        treeNodeList.InsertMenuItem = true;

        // The first argument is 1 or 2 in every entry, and the other two values are given in
        // ascending order, for example 33088 then 40956.
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 0, 128));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(2, 33088, 40956));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 160, 223));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(2, 57408, 64764));
        // This entry, with 253 and 255, appears only in this factory; CopyProcess and
        // ExtractBitmap stop after the fourth entry.
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 253, 255));

        // Each row holds a first value, a packed value and a third value. The first column rises
        // from row to row throughout the table (32, 128, 160, 253, 33088, ... 61083). The loop
        // below keeps that order when it fills PrintControl, so new rows should go in at their
        // sorted position. The middle column is not a plain number: its upper bits and its low two
        // bits are split apart below.
        ushort[,] array =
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

        // For a rank-2 array, GetLength(0) is the number of rows; Length would count all cells,
        // three times as many.
        int length = array.GetLength(0);

        for (var i = 0; i < length; i++)
        {
            // Each row becomes one DomainToken: the first column is passed as is, the middle
            // column shifted right by 2 becomes the second argument, its low two bits become the
            // ConfigAttribute, and the third column is passed as is. Example: {33088, 249, 633}
            // gives 249 >> 2 = 62 and 249 & 3 = 1, so DomainToken(33088, 62, (ConfigAttribute)1,
            // 633). {253, 10, 0} gives 2 and (ConfigAttribute)2, and {128, 0, 97} gives 0 and
            // (ConfigAttribute)0. A ushort shifted right by 2 is at most 16383, so the cast back
            // to ushort never truncates.
            treeNodeList.PrintControl.Add(
                new DomainToken(array[i, 0], (ushort)((array[i, 1] >> 2) & 0xffff),
                    (ConfigAttribute)(array[i, 1] & 0x03), array[i, 2]));
        }

        // This sequence is neither sorted nor unique: 762, 761 and 769 occur twice, once after
        // 7545 and again at the end. Edit it entry by entry rather than re-sorting it.
        var array1 = new ushort[]
        {
            152, 228, 124, 7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494, 7498,
            7506, 7502, 7514,
            7530, 7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545, 762, 761, 769, 696,
            7917, 7918, 843,
            7919, 845, 7920, 847, 7921, 849, 7922, 7924, 909, 7925, 911, 7926, 7928, 926, 7929, 928, 7930, 930, 7931,
            932, 7932,
            7934, 992, 7935, 994, 7936, 762, 761, 769
        };

        // ConnectAssembly is filled only after PrintControl, as the last step before the object is
        // returned.
        treeNodeList.ConnectAssembly.AddRange(array1);

        // The instance is returned fully populated; nothing else in this method keeps a reference
        // to it.
        return treeNodeList;
    }

    /// <summary>
    /// Same four-step build as JoinAddin, but with argument 45557 and only four CommandSerializer
    /// entries. Its table has its own rows, for example {126, 0, 631} and the range from 60736 up
    /// to 64576, and it uses a shorter ConnectAssembly sequence.
    /// </summary>
    private static TreeNodeList CopyProcess()
    {
        var treeNodeList = new TreeNodeList();

        // Uses 45557, one of the three distinct arguments the factories pass.
        treeNodeList.PublishDialog = IconProvider.ShowSelection(45557);
        // Set to true here as well.
        treeNodeList.InsertMenuItem = true;

        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 0, 128));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(2, 33088, 40956));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 160, 223));
        // The list ends here with four entries; there is no fifth entry with 253 and 255 as in
        // JoinAddin.
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(2, 57408, 64764));

        // The first row packs 373, which splits into 93 and attribute 1. The second row packs 0,
        // which gives 0 and attribute 0. As in JoinAddin, the first column increases down the
        // table, here ending at 64576.
        ushort[,] array =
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

        // Row count of the rank-2 table, not its total cell count.
        int length = array.GetLength(0);

        for (var i = 0; i < length; i++)
        {
            // Decoding matches JoinAddin. Example: {34657, 18, 32} gives 18 >> 2 = 4 and 18 & 3 =
            // 2, so DomainToken(34657, 4, (ConfigAttribute)2, 32). {64088, 14, 40} gives 3 and
            // (ConfigAttribute)2.
            treeNodeList.PrintControl.Add(
                new DomainToken(array[i, 0], (ushort)((array[i, 1] >> 2) & 0xffff),
                    (ConfigAttribute)(array[i, 1] & 0x03), array[i, 2]));
        }

        // Unlike JoinAddin's sequence, this one starts directly at 7479 and ends with 7618, 7610,
        // 8055, 768. It is also kept in its written order rather than sorted.
        var array1 = new ushort[]
        {
            7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494, 7498, 7506, 7502, 7514,
            7530,
            7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545, 8038, 7588, 8040, 7590, 8042,
            762,
            761, 769, 7618, 7610, 8055, 768
        };

        // Appended after PrintControl is filled, matching the order used in the other factories.
        treeNodeList.ConnectAssembly.AddRange(array1);

        // Each call returns a separate instance built from freshly allocated tables.
        return treeNodeList;
    }

    /// <summary>
    /// Builds the same structure as CopyProcess, with argument 45580 instead. Its table starts with
    /// {32, 377, 1} in place of CopyProcess's {32, 373, 231} and has no row starting at 126. Its
    /// CommandSerializer entries and ConnectAssembly sequence match CopyProcess.
    /// </summary>
    private static TreeNodeList ExtractBitmap()
    {
        // No state is carried over from the other factories; each starts from an empty instance.
        var treeNodeList = new TreeNodeList();

        // 45580 is the only argument to ShowSelection that differs from CopyProcess.
        treeNodeList.PublishDialog = IconProvider.ShowSelection(45580);
        // Set to true, as in the other two factories.
        treeNodeList.InsertMenuItem = true;

        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 0, 128));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(2, 33088, 40956));
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(1, 160, 223));
        // The same four entries as CopyProcess, in the same order.
        treeNodeList.ExtractTeltanex.Add(new CommandSerializer(2, 57408, 64764));

        // The first row packs 377, which splits into 94 and attribute 1, with 1 as the third
        // value. The next row is {160, 253, 326}; there is no 126 row between them. From there
        // down to 64576 the rows match CopyProcess, so a change meant for both tables has to be
        // made in both places.
        ushort[,] array =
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

        // Row count of the rank-2 table, used as the loop bound.
        int length = array.GetLength(0);

        for (var i = 0; i < length; i++)
        {
            // Uses the same split as the other factories. Example: {32, 377, 1} gives 377 >> 2 =
            // 94 and 377 & 3 = 1, so DomainToken(32, 94, (ConfigAttribute)1, 1).
            treeNodeList.PrintControl.Add(
                new DomainToken(array[i, 0], (ushort)((array[i, 1] >> 2) & 0xffff),
                    (ConfigAttribute)(array[i, 1] & 0x03), array[i, 2]));
        }

        // This sequence matches CopyProcess exactly, so the two factories differ only in
        // ShowSelection's argument and the leading table rows.
        var array1 = new ushort[]
        {
            7479, 7481, 7491, 7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494, 7498, 7506, 7502, 7514,
            7530,
            7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516, 7535, 7545, 8038, 7588, 8040, 7590, 8042,
            762,
            761, 769, 7618, 7610, 8055, 768
        };

        // Last population step, as in the other factories.
        treeNodeList.ConnectAssembly.AddRange(array1);

        // Returns the newly built instance to the caller.
        return treeNodeList;
    }
}
