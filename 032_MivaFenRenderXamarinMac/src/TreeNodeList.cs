/*
 * Builds three fixed TreeNodeList instances from literal tables, each through a private static
 * factory that fills the same members in the same order. Each factory sets ToggleBuilder from
 * ComponentLoader.AttachToolbar with its own numeric id, sets SearchDeployment to true, and adds
 * ServerStream entries to ClonePackage through the object initializer. It then walks a table of
 * three-column ushort rows and turns each row into a FormManager that it appends to
 * DisconnectPartition. The middle column of each row is split into a shifted part and a two-bit
 * part. Last, each factory appends a flat ushort array to DisposeMenuItem and returns the
 * instance. The factories share no state, and every call builds a new object with new lists.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Holds one configuration made of a string, a flag and three lists. The lists start empty and
  /// are filled by the static factories below. The class has no constructor code of its own, so a
  /// plain new instance has a null string, a false flag and empty lists.
  /// </summary>
  internal class TreeNodeList
  {
    /// <summary>
    /// Each factory sets this to whatever ComponentLoader.AttachToolbar returns for that factory's
    /// id: 1314, 1337 or 1360.
    /// </summary>
    internal string ToggleBuilder { get; set; }
    /// <summary>
    /// All three factories set this to true; an instance created elsewhere with new starts at
    /// false, the bool default.
    /// </summary>
    internal bool SearchDeployment { get; set; }
    /// <summary>
    /// Get-only but initialized here, so it cannot be reassigned and is never null. The
    /// ClonePackage = { ... } collection initializer in each factory therefore calls Add on this
    /// same list instead of assigning a new one.
    /// </summary>
    internal List<ServerStream> ClonePackage { get; }
      = new List<ServerStream>();
    /// <summary>
    /// Gets one FormManager per table row, in table order. Like the other two lists it cannot be
    /// reassigned, so factories can only append to it.
    /// </summary>
    internal List<FormManager> DisconnectPartition { get; }
     = new List<FormManager>();
    /// <summary>
    /// Gets the factory's flat extras array as given: order is kept, and repeated values stay
    /// repeated because a List does not drop duplicates.
    /// </summary>
    internal List<ushort> DisposeMenuItem { get; }
       = new List<ushort>();

    /// <summary>
    /// Builds the variant for id 1314. It is the only factory with five ClonePackage entries. Its
    /// row table starts with rows for 32, 128, 160 and 253, and its extras list begins with 152,
    /// 228 and 124, which the other two lists lack.
    /// </summary>
    private static TreeNodeList ExitReference()
    {
      // The object initializer sets the two properties first and then adds the ServerStream
      // entries one by one, so ClonePackage keeps the listed order with (1, 253, 255) last.
      TreeNodeList xlate = new TreeNodeList
      {
        ToggleBuilder = ComponentLoader.AttachToolbar(1314),
        SearchDeployment = true,
        ClonePackage =
                {
                    new ServerStream(1, 0, 128),
                    new ServerStream(2, 33088, 40956),
                    new ServerStream(1, 160, 223),
                    new ServerStream(2, 57408, 64764),
                    new ServerStream(1, 253, 255)
                }
      };
      // Each row holds three ushorts. Columns 0 and 2 go to FormManager unchanged, while column 1
      // packs two values that the loop below splits apart. Rows are written in ascending order of
      // column 0, and the loop keeps that order.
      ushort[,] ranges = new ushort[,] {
              { 32, 377, 1 },
              { 128, 0, 97 },
              { 160, 253, 326 },
              { 253, 10, 0 },
              { 33088, 249, 633 },
              { 33152, 177, 696 },
              { 33208, 29, 741 },
              { 33224, 25, 749 },
              { 33242, 57, 756 },
              { 33264, 29, 771 },
              { 33276, 0, 779 },
              { 33359, 37, 780 },
              { 33376, 101, 790 },
              { 33409, 101, 816 },
              { 33439, 329, 842 },
              { 33600, 249, 925 },
              { 33664, 89, 988 },
              { 33695, 93, 1011 },
              { 33727, 93, 1035 },
              { 33856, 129, 1059 },
              { 33904, 57, 1092 },
              { 33920, 69, 1107 },
              { 33951, 126, 3 },
              { 34112, 249, 232 },
              { 34176, 0, 390 },
              { 34177, 117, 296 },
              { 34207, 249, 327 },
              { 34270, 121, 391 },
              { 34368, 249, 422 },
              { 34432, 69, 485 },
              { 34450, 0, 295 },
              { 34451, 45, 503 },
              { 34466, 301, 7479 },
              { 34624, 117, 7555 },
              { 34655, 89, 7585 },
              { 34688, 61, 7608 },
              { 34704, 10, 35 },
              { 34707, 25, 7624 },
              { 34714, 0, 768 },
              { 34715, 5, 7631 },
              { 34975, 373, 1125 },
              { 35136, 249, 1219 },
              { 35200, 497, 1282 },
              { 35392, 249, 1407 },
              { 35456, 497, 1470 },
              { 35648, 249, 1595 },
              { 35712, 497, 1658 },
              { 35904, 249, 1783 },
              { 35968, 497, 1846 },
              { 36160, 249, 1971 },
              { 36224, 497, 2034 },
              { 36416, 249, 2159 },
              { 36480, 497, 2222 },
              { 36672, 249, 2347 },
              { 36736, 497, 2410 },
              { 36928, 249, 2535 },
              { 36992, 497, 2598 },
              { 37184, 249, 2723 },
              { 37248, 497, 2786 },
              { 37440, 249, 2911 },
              { 37504, 497, 2974 },
              { 37696, 249, 3099 },
              { 37760, 497, 3162 },
              { 37952, 249, 3287 },
              { 38016, 497, 3350 },
              { 38208, 249, 3475 },
              { 38272, 497, 3538 },
              { 38464, 249, 3663 },
              { 38528, 497, 3726 },
              { 38720, 249, 3851 },
              { 38784, 497, 3914 },
              { 38976, 201, 4039 },
              { 39071, 373, 4090 },
              { 39232, 249, 4184 },
              { 39296, 497, 4247 },
              { 39488, 249, 4372 },
              { 39552, 497, 4435 },
              { 39744, 249, 4560 },
              { 39808, 497, 4623 },
              { 40000, 249, 4748 },
              { 40064, 497, 4811 },
              { 40256, 249, 4936 },
              { 40320, 497, 4999 },
              { 40512, 249, 5124 },
              { 40576, 497, 5187 },
              { 40768, 249, 5312 },
              { 40832, 497, 5375 },
              { 57408, 249, 5500 },
              { 57472, 497, 5563 },
              { 57664, 249, 5688 },
              { 57728, 497, 5751 },
              { 57920, 249, 5876 },
              { 57984, 497, 5939 },
              { 58176, 249, 6064 },
              { 58240, 497, 6127 },
              { 58432, 249, 6252 },
              { 58496, 497, 6315 },
              { 58688, 249, 6440 },
              { 58752, 497, 6503 },
              { 58944, 249, 6628 },
              { 59008, 497, 6691 },
              { 59200, 249, 6816 },
              { 59264, 497, 6879 },
              { 59456, 249, 7004 },
              { 59520, 497, 7067 },
              { 59712, 249, 7192 },
              { 59776, 497, 7255 },
              { 59968, 249, 7380 },
              { 60032, 137, 7443 },
              { 60067, 5, 8284 },
              { 60224, 0, 633 },
              { 60225, 5, 7887 },
              { 60227, 49, 636 },
              { 60240, 5, 7889 },
              { 60242, 33, 651 },
              { 60251, 9, 7891 },
              { 60254, 5, 663 },
              { 60256, 17, 7894 },
              { 60261, 13, 670 },
              { 60265, 69, 7899 },
              { 60283, 13, 692 },
              { 60288, 6, 38 },
              { 60290, 169, 698 },
              { 60344, 29, 741 },
              { 60360, 25, 749 },
              { 60378, 57, 756 },
              { 60400, 29, 771 },
              { 60412, 0, 779 },
              { 60495, 37, 780 },
              { 60512, 101, 790 },
              { 60545, 101, 816 },
              { 60575, 34, 40 },
              { 60584, 97, 851 },
              { 60609, 0, 7923 },
              { 60610, 121, 877 },
              { 60641, 18, 49 },
              { 60646, 21, 913 },
              { 60652, 0, 7927 },
              { 60653, 17, 920 },
              { 60736, 34, 54 },
              { 60745, 97, 934 },
              { 60770, 0, 7933 },
              { 60771, 109, 960 },
              { 60800, 9, 988 },
              { 60803, 18, 63 },
              { 60808, 21, 996 },
              { 60814, 0, 7937 },
              { 60815, 21, 1003 },
              { 60821, 5, 7938 },
              { 60831, 93, 1011 },
              { 60863, 93, 1035 },
              { 60992, 117, 7555 },
              { 61023, 61, 7940 },
              { 61039, 25, 7601 },
              { 61056, 5, 7956 },
              { 61058, 53, 7610 },
              { 61072, 10, 68 },
              { 61075, 25, 7624 },
              { 61082, 0, 768 },
              { 61083, 5, 7631 }
      };


      // GetLength(0) gives the number of rows. Length would give the total element count, three
      // times as many, and the loop would then index past the last row and throw.
      int rangeCount = ranges.GetLength(0);
      // Rows are read top to bottom, so DisconnectPartition ends up in the same ascending column-0
      // order as the table.
      for (int i = 0; i < rangeCount; i++)
      {
        // Column 1 is split by bit position: shifting right by two gives the upper part, and
        // masking with 3 gives the low two bits, which are cast to BookmarkDesigner. For the row
        // {32, 377, 1}, 377 >> 2 is 94 and 377 & 3 is 1. For {34704, 10, 35}, 10 >> 2 is 2 and 10
        // & 3 is 2. The shift binds tighter than &, so the 0xffff mask applies to the shifted
        // value. That value is at most 16383 and fits the ushort cast.
        xlate.DisconnectPartition.Add(new FormManager(ranges[i, 0],
             (ushort)(ranges[i, 1] >> 2 & 0xffff),
             (BookmarkDesigner)(ranges[i, 1] & 3),
             ranges[i, 2]));
      }

      // These values are appended after the rows have been turned into FormManager entries. They
      // are stored as given and are not checked against the row table.
      ushort[] extras = new ushort[] { 152, 228, 124, 7479, 7481, 7491,
                7495, 7503, 7499, 7507, 7523, 7515, 7531, 7539,
                7480, 7482, 7494, 7498, 7506, 7502, 7514, 7530,
                7522, 7538, 7554, 7511, 7526, 7519, 7534, 7542,
                7508, 7527, 7516, 7535, 7545, 762, 761, 769,
                696, 7917, 7918, 843, 7919, 845, 7920, 847, 7921,
                849, 7922, 7924, 909, 7925, 911, 7926, 7928,
                926, 7929, 928, 7930, 930, 7931, 932, 7932,
                7934, 992, 7935, 994, 7936, 762, 761, 769 };
      // DisposeMenuItem is still empty here, because nothing else in this method adds to it. After
      // AddRange it holds exactly this array, in array order.
      xlate.DisposeMenuItem.AddRange(extras);
      // A new instance is built on every call, so two calls never share lists and changes to one
      // result do not show in another.
      return xlate;
    }

    /// <summary>
    /// Builds the variant for id 1337 with four ClonePackage entries. Its table begins with {32,
    /// 373, 231} and {126, 0, 631}. From the row for 160 onward, the table and the extras list are
    /// the same as in SearchOutline.
    /// </summary>
    private static TreeNodeList OpenOutline()
    {
      // These are the first four ClonePackage entries of ExitReference, without the (1, 253, 255)
      // entry that ExitReference adds last.
      TreeNodeList xlate = new TreeNodeList
      {
        ToggleBuilder = ComponentLoader.AttachToolbar(1337),
        SearchDeployment = true,
        ClonePackage =
                {
                    new ServerStream(1, 0, 128),
                    new ServerStream(2, 33088, 40956),
                    new ServerStream(1, 160, 223),
                    new ServerStream(2, 57408, 64764)
                }
      };
      // The first row {32, 373, 231} unpacks to 93 with low bits 1, since 373 >> 2 is 93 and 373 &
      // 3 is 1. It differs from the 377 first row of the other two factories only in the shifted
      // part. The second row {126, 0, 631} unpacks to 0 for both parts.
      ushort[,] ranges = new ushort[,] {
                { 32, 373, 231 },
                { 126, 0, 631 },
                { 160, 253, 326 },
                { 33088, 249, 633 },
                { 33152, 177, 696 },
                { 33208, 29, 741 },
                { 33224, 25, 749 },
                { 33242, 57, 756 },
                { 33264, 29, 771 },
                { 33276, 0, 779 },
                { 33359, 37, 780 },
                { 33376, 101, 790 },
                { 33409, 101, 816 },
                { 33439, 329, 842 },
                { 33600, 249, 925 },
                { 33664, 89, 988 },
                { 33695, 93, 1011 },
                { 33727, 93, 1035 },
                { 33856, 129, 1059 },
                { 33904, 57, 1092 },
                { 33920, 69, 1107 },
                { 33951, 126, 0 },
                { 34624, 117, 7555 },
                { 34655, 5, 7585 },
                { 34657, 18, 32 },
                { 34662, 5, 7592 },
                { 34664, 0, 8044 },
                { 34665, 5, 7595 },
                { 34667, 0, 8043 },
                { 34668, 5, 7598 },
                { 34670, 0, 8047 },
                { 34671, 25, 7601 },
                { 34686, 0, 8323 },
                { 34688, 13, 7608 },
                { 34692, 0, 8055 },
                { 34693, 41, 7613 },
                { 34704, 10, 37 },
                { 34707, 25, 7624 },
                { 34714, 0, 768 },
                { 34715, 5, 7631 },
                { 34975, 373, 1125 },
                { 35136, 249, 1219 },
                { 35200, 497, 1282 },
                { 35392, 249, 1407 },
                { 35456, 497, 1470 },
                { 35648, 249, 1595 },
                { 35712, 497, 1658 },
                { 35904, 249, 1783 },
                { 35968, 497, 1846 },
                { 36160, 249, 1971 },
                { 36224, 497, 2034 },
                { 36416, 249, 2159 },
                { 36480, 497, 2222 },
                { 36672, 249, 2347 },
                { 36736, 497, 2410 },
                { 36928, 249, 2535 },
                { 36992, 497, 2598 },
                { 37184, 249, 2723 },
                { 37248, 497, 2786 },
                { 37440, 249, 2911 },
                { 37504, 497, 2974 },
                { 37696, 249, 3099 },
                { 37760, 497, 3162 },
                { 37952, 249, 3287 },
                { 38016, 497, 3350 },
                { 38208, 249, 3475 },
                { 38272, 497, 3538 },
                { 38464, 249, 3663 },
                { 38528, 497, 3726 },
                { 38720, 249, 3851 },
                { 38784, 497, 3914 },
                { 38976, 201, 4039 },
                { 39071, 373, 4090 },
                { 39232, 249, 4184 },
                { 39296, 497, 4247 },
                { 39488, 249, 4372 },
                { 39552, 497, 4435 },
                { 39744, 249, 4560 },
                { 39808, 497, 4623 },
                { 40000, 249, 4748 },
                { 40064, 497, 4811 },
                { 40256, 249, 4936 },
                { 40320, 497, 4999 },
                { 40512, 249, 5124 },
                { 40576, 497, 5187 },
                { 40768, 249, 5312 },
                { 40832, 497, 5375 },
                { 57408, 249, 5500 },
                { 57472, 497, 5563 },
                { 57664, 249, 5688 },
                { 57728, 497, 5751 },
                { 57920, 249, 5876 },
                { 57984, 497, 5939 },
                { 58176, 249, 6064 },
                { 58240, 497, 6127 },
                { 58432, 249, 6252 },
                { 58496, 497, 6315 },
                { 58688, 249, 6440 },
                { 58752, 497, 6503 },
                { 58944, 249, 6628 },
                { 59008, 497, 6691 },
                { 59200, 249, 6816 },
                { 59264, 497, 6879 },
                { 59456, 249, 7004 },
                { 59520, 497, 7067 },
                { 59712, 249, 7192 },
                { 59776, 497, 7255 },
                { 59968, 249, 7380 },
                { 60032, 137, 7443 },
                { 60067, 5, 8284 },
                { 60736, 249, 8359 },
                { 60800, 205, 8422 },
                { 60852, 0, 1993 },
                { 60853, 285, 8474 },
                { 60992, 249, 8546 },
                { 61056, 433, 8609 },
                { 61167, 37, 8092 },
                { 61177, 0, 751 },
                { 61178, 9, 8005 },
                { 64064, 37, 8092 },
                { 64074, 37, 7575 },
                { 64084, 0, 751 },
                { 64085, 9, 8005 },
                { 64088, 14, 40 },
                { 64092, 137, 8359 },
                { 64128, 317, 8394 },
                { 64208, 0, 1993 },
                { 64209, 173, 8474 },
                { 64320, 249, 8518 },
                { 64384, 497, 8581 },
                { 64576, 45, 8706 }
      };


      // Counts rows of three with GetLength(0), as in ExitReference, so each row is read exactly
      // once.
      int rangeCount = ranges.GetLength(0);
      // The loop runs in table order, so the FormManager list follows the ascending first column.
      for (int i = 0; i < rangeCount; i++)
      {
        // {34657, 18, 32} unpacks to 4 with low bits 2, because 18 >> 2 is 4 and 18 & 3 is 2.
        // {34664, 0, 8044} unpacks to 0 with low bits 0. A zero middle column always gives zero
        // for both parts.
        xlate.DisconnectPartition.Add(new FormManager(ranges[i, 0], (ushort)(ranges[i, 1] >> 2 & 0xffff),
            (BookmarkDesigner)(ranges[i, 1] & 3), ranges[i, 2]));
      }

      // Unlike ExitReference's list, this one has no leading 152, 228 and 124. It also holds 8038,
      // 7588, 8040, 7590, 8042, 7618, 7610, 8055 and 768, which ExitReference's list does not.
      ushort[] extras = new ushort[] { 7479, 7481, 7491, 7495, 7503, 7499,
            7507, 7523, 7515, 7531, 7539, 7480, 7482, 7494,
            7498, 7506, 7502, 7514, 7530, 7522, 7538, 7554,
            7511, 7526, 7519, 7534, 7542, 7508, 7527, 7516,
            7535, 7545, 8038, 7588, 8040, 7590, 8042, 762,
            761, 769, 7618, 7610, 8055, 768 };
      // DisposeMenuItem is empty before this call, so afterwards it holds exactly these 44 values
      // in this order.
      xlate.DisposeMenuItem.AddRange(extras);
      return xlate;
    }

    /// <summary>
    /// Builds the variant for id 1360. Apart from the id, it differs from OpenOutline only at the
    /// start of its table, which begins with {32, 377, 1} and has no row for 126.
    /// </summary>
    private static TreeNodeList SearchOutline()
    {
      // Same four ClonePackage entries, in the same order, as in OpenOutline.
      TreeNodeList xlate = new TreeNodeList
      {
        ToggleBuilder = ComponentLoader.AttachToolbar(1360),
        SearchDeployment = true,
        ClonePackage =
                {
                    new ServerStream(1, 0, 128),
                    new ServerStream(2, 33088, 40956),
                    new ServerStream(1, 160, 223),
                    new ServerStream(2, 57408, 64764)
                }
      };
      // The first row {32, 377, 1} is also ExitReference's first row: 377 unpacks to 94 with low
      // bits 1.
      ushort[,] ranges = new ushort[,] {
                { 32, 377, 1 },
                { 160, 253, 326 },
                { 33088, 249, 633 },
                { 33152, 177, 696 },
                { 33208, 29, 741 },
                { 33224, 25, 749 },
                { 33242, 57, 756 },
                { 33264, 29, 771 },
                { 33276, 0, 779 },
                { 33359, 37, 780 },
                { 33376, 101, 790 },
                { 33409, 101, 816 },
                { 33439, 329, 842 },
                { 33600, 249, 925 },
                { 33664, 89, 988 },
                { 33695, 93, 1011 },
                { 33727, 93, 1035 },
                { 33856, 129, 1059 },
                { 33904, 57, 1092 },
                { 33920, 69, 1107 },
                { 33951, 126, 0 },
                { 34624, 117, 7555 },
                { 34655, 5, 7585 },
                { 34657, 18, 32 },
                { 34662, 5, 7592 },
                { 34664, 0, 8044 },
                { 34665, 5, 7595 },
                { 34667, 0, 8043 },
                { 34668, 5, 7598 },
                { 34670, 0, 8047 },
                { 34671, 25, 7601 },
                { 34686, 0, 8323 },
                { 34688, 13, 7608 },
                { 34692, 0, 8055 },
                { 34693, 41, 7613 },
                { 34704, 10, 37 },
                { 34707, 25, 7624 },
                { 34714, 0, 768 },
                { 34715, 5, 7631 },
                { 34975, 373, 1125 },
                { 35136, 249, 1219 },
                { 35200, 497, 1282 },
                { 35392, 249, 1407 },
                { 35456, 497, 1470 },
                { 35648, 249, 1595 },
                { 35712, 497, 1658 },
                { 35904, 249, 1783 },
                { 35968, 497, 1846 },
                { 36160, 249, 1971 },
                { 36224, 497, 2034 },
                { 36416, 249, 2159 },
                { 36480, 497, 2222 },
                { 36672, 249, 2347 },
                { 36736, 497, 2410 },
                { 36928, 249, 2535 },
                { 36992, 497, 2598 },
                { 37184, 249, 2723 },
                { 37248, 497, 2786 },
                { 37440, 249, 2911 },
                { 37504, 497, 2974 },
                { 37696, 249, 3099 },
                { 37760, 497, 3162 },
                { 37952, 249, 3287 },
                { 38016, 497, 3350 },
                { 38208, 249, 3475 },
                { 38272, 497, 3538 },
                { 38464, 249, 3663 },
                { 38528, 497, 3726 },
                { 38720, 249, 3851 },
                { 38784, 497, 3914 },
                { 38976, 201, 4039 },
                { 39071, 373, 4090 },
                { 39232, 249, 4184 },
                { 39296, 497, 4247 },
                { 39488, 249, 4372 },
                { 39552, 497, 4435 },
                { 39744, 249, 4560 },
                { 39808, 497, 4623 },
                { 40000, 249, 4748 },
                { 40064, 497, 4811 },
                { 40256, 249, 4936 },
                { 40320, 497, 4999 },
                { 40512, 249, 5124 },
                { 40576, 497, 5187 },
                { 40768, 249, 5312 },
                { 40832, 497, 5375 },
                { 57408, 249, 5500 },
                { 57472, 497, 5563 },
                { 57664, 249, 5688 },
                { 57728, 497, 5751 },
                { 57920, 249, 5876 },
                { 57984, 497, 5939 },
                { 58176, 249, 6064 },
                { 58240, 497, 6127 },
                { 58432, 249, 6252 },
                { 58496, 497, 6315 },
                { 58688, 249, 6440 },
                { 58752, 497, 6503 },
                { 58944, 249, 6628 },
                { 59008, 497, 6691 },
                { 59200, 249, 6816 },
                { 59264, 497, 6879 },
                { 59456, 249, 7004 },
                { 59520, 497, 7067 },
                { 59712, 249, 7192 },
                { 59776, 497, 7255 },
                { 59968, 249, 7380 },
                { 60032, 137, 7443 },
                { 60067, 5, 8284 },
                { 60736, 249, 8359 },
                { 60800, 205, 8422 },
                { 60852, 0, 1993 },
                { 60853, 285, 8474 },
                { 60992, 249, 8546 },
                { 61056, 433, 8609 },
                { 61167, 37, 8092 },
                { 61177, 0, 751 },
                { 61178, 9, 8005 },
                { 64064, 37, 8092 },
                { 64074, 37, 7575 },
                { 64084, 0, 751 },
                { 64085, 9, 8005 },
                { 64088, 14, 40 },
                { 64092, 137, 8359 },
                { 64128, 317, 8394 },
                { 64208, 0, 1993 },
                { 64209, 173, 8474 },
                { 64320, 249, 8518 },
                { 64384, 497, 8581 },
                { 64576, 45, 8706 }
      };


      int rangeCount = ranges.GetLength(0);
      // Each pass reads one row, builds one FormManager from it and appends it, so
      // DisconnectPartition ends with one entry per row.
      for (int i = 0; i < rangeCount; i++)
      {
        // {64088, 14, 40} unpacks to 3 with low bits 2. Rows whose middle column is 249 unpack to
        // 62 with low bits 1, and rows with 497 unpack to 124 with low bits 1.
        xlate.DisconnectPartition.Add(new FormManager(ranges[i, 0], (ushort)(ranges[i, 1] >> 2 & 0xffff),
            (BookmarkDesigner)(ranges[i, 1] & 3), ranges[i, 2]));
      }
      // Identical in content and order to OpenOutline's extras array.
      ushort[] extras = new ushort[] { 7479, 7481, 7491, 7495, 7503,
            7499, 7507, 7523, 7515, 7531, 7539, 7480,
            7482, 7494, 7498, 7506, 7502, 7514, 7530,
            7522, 7538, 7554, 7511, 7526, 7519, 7534,
            7542, 7508, 7527, 7516, 7535, 7545, 8038,
            7588, 8040, 7590, 8042, 762, 761, 769,
            7618, 7610, 8055, 768 };
      // Appended to a list that is still empty here, so the list matches the array exactly.
      xlate.DisposeMenuItem.AddRange(extras);

      // Like the other factories, this returns a newly built instance whose lists the caller can
      // go on changing without affecting later calls.
      return xlate;
    }
  }
}
