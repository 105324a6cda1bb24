/*
 * Fills the static field namesCache with a table that maps strings to small integer codes,
 * replacing any table it held before. Each key is the string returned by
 * DiskCollection.ToggleOptions for an integer argument. Most codes from 1 to 221 are stored under
 * two different keys, so either string of such a pair resolves to the same number. The codes run
 * from 0 to 222, and no line stores 128. Entries are written with the indexer in source order, so
 * when two calls yield an equal string, the code on the later line is the one kept.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PluginService : DirectoryResolver
    {
        /// <summary>
        /// ViewToolbox takes no input and returns nothing. Its whole effect is the new dictionary
        /// assigned to namesCache, so calling it again discards the previous dictionary, including
        /// any entries added to it elsewhere, and rebuilds the same assignments from scratch. Each
        /// run calls DiskCollection.ToggleOptions once per assignment, 422 times in all, so the
        /// cost of a rebuild is tied to those calls.
        /// </summary>
        private static void ViewToolbox()
        {
            // The new dictionary is stored in namesCache before any entry is added. From this
            // point until the method returns, the field points at a partly filled table, so a
            // lookup made in that window can miss keys that are assigned further down. The
            // dictionary uses the default string comparer, which compares ordinally and
            // case-sensitively, so a lookup string that differs from a key only in letter case
            // does not match.
            namesCache = new Dictionary<string, int>();

            // Each line passes an integer to DiskCollection.ToggleOptions and uses the returned
            // string as the key. The indexer setter adds the key if it is absent and replaces its
            // value if it is present, and it throws ArgumentNullException for a null key, which
            // would stop the fill partway. Code 0 is the only value below 1, and it has a single
            // key, unlike the pairs that follow.
            namesCache[DiskCollection.ToggleOptions(30750)] = 0;
            // Codes now come in pairs: the calls with 40067 and with 30761 both store 1, so a
            // later lookup with either returned string yields 1. Likewise, 40072 and 30774 both
            // yield 2. Nothing links the two lines of a pair except the literal value they share,
            // so a changed code has to be changed on both lines.
            namesCache[DiskCollection.ToggleOptions(40067)] = 1;
            namesCache[DiskCollection.ToggleOptions(30761)] = 1;
            namesCache[DiskCollection.ToggleOptions(40072)] = 2;
            namesCache[DiskCollection.ToggleOptions(30774)] = 2;
            namesCache[DiskCollection.ToggleOptions(40077)] = 3;
            namesCache[DiskCollection.ToggleOptions(30791)] = 3;
            namesCache[DiskCollection.ToggleOptions(40086)] = 4;
            namesCache[DiskCollection.ToggleOptions(30812)] = 4;
            namesCache[DiskCollection.ToggleOptions(40091)] = 5;
            namesCache[DiskCollection.ToggleOptions(30825)] = 5;
            namesCache[DiskCollection.ToggleOptions(40096)] = 6;
            namesCache[DiskCollection.ToggleOptions(30840)] = 6;
            namesCache[DiskCollection.ToggleOptions(40101)] = 7;
            namesCache[DiskCollection.ToggleOptions(31614)] = 7;
            namesCache[DiskCollection.ToggleOptions(40110)] = 8;
            namesCache[DiskCollection.ToggleOptions(30880)] = 8;
            namesCache[DiskCollection.ToggleOptions(40119)] = 9;
            namesCache[DiskCollection.ToggleOptions(30899)] = 9;
            namesCache[DiskCollection.ToggleOptions(40128)] = 10;
            namesCache[DiskCollection.ToggleOptions(30920)] = 10;
            namesCache[DiskCollection.ToggleOptions(40135)] = 11;
            namesCache[DiskCollection.ToggleOptions(30937)] = 11;
            namesCache[DiskCollection.ToggleOptions(40142)] = 12;
            namesCache[DiskCollection.ToggleOptions(30946)] = 12;
            namesCache[DiskCollection.ToggleOptions(40149)] = 13;
            namesCache[DiskCollection.ToggleOptions(30957)] = 13;
            namesCache[DiskCollection.ToggleOptions(40156)] = 14;
            namesCache[DiskCollection.ToggleOptions(30970)] = 14;
            namesCache[DiskCollection.ToggleOptions(40163)] = 15;
            namesCache[DiskCollection.ToggleOptions(30983)] = 15;
            namesCache[DiskCollection.ToggleOptions(40170)] = 16;
            namesCache[DiskCollection.ToggleOptions(30994)] = 16;
            namesCache[DiskCollection.ToggleOptions(40179)] = 17;
            namesCache[DiskCollection.ToggleOptions(31003)] = 17;
            namesCache[DiskCollection.ToggleOptions(40186)] = 18;
            namesCache[DiskCollection.ToggleOptions(31010)] = 18;
            namesCache[DiskCollection.ToggleOptions(40193)] = 19;
            namesCache[DiskCollection.ToggleOptions(31017)] = 19;
            namesCache[DiskCollection.ToggleOptions(40200)] = 20;
            namesCache[DiskCollection.ToggleOptions(31028)] = 20;
            namesCache[DiskCollection.ToggleOptions(40207)] = 21;
            namesCache[DiskCollection.ToggleOptions(31037)] = 21;
            namesCache[DiskCollection.ToggleOptions(40214)] = 22;
            namesCache[DiskCollection.ToggleOptions(31046)] = 22;
            namesCache[DiskCollection.ToggleOptions(40221)] = 23;
            namesCache[DiskCollection.ToggleOptions(31053)] = 23;
            namesCache[DiskCollection.ToggleOptions(40228)] = 24;
            namesCache[DiskCollection.ToggleOptions(31064)] = 24;
            namesCache[DiskCollection.ToggleOptions(40235)] = 25;
            namesCache[DiskCollection.ToggleOptions(31075)] = 25;
            namesCache[DiskCollection.ToggleOptions(40242)] = 26;
            namesCache[DiskCollection.ToggleOptions(31084)] = 26;
            namesCache[DiskCollection.ToggleOptions(40249)] = 27;
            namesCache[DiskCollection.ToggleOptions(31095)] = 27;
            namesCache[DiskCollection.ToggleOptions(40256)] = 28;
            namesCache[DiskCollection.ToggleOptions(31114)] = 28;
            namesCache[DiskCollection.ToggleOptions(40263)] = 29;
            namesCache[DiskCollection.ToggleOptions(31123)] = 29;
            namesCache[DiskCollection.ToggleOptions(40268)] = 30;
            namesCache[DiskCollection.ToggleOptions(31134)] = 30;
            namesCache[DiskCollection.ToggleOptions(40273)] = 31;
            namesCache[DiskCollection.ToggleOptions(31149)] = 31;
            namesCache[DiskCollection.ToggleOptions(40278)] = 32;
            namesCache[DiskCollection.ToggleOptions(31166)] = 32;
            namesCache[DiskCollection.ToggleOptions(40283)] = 33;
            namesCache[DiskCollection.ToggleOptions(31171)] = 33;
            namesCache[DiskCollection.ToggleOptions(40290)] = 34;
            namesCache[DiskCollection.ToggleOptions(31174)] = 34;
            namesCache[DiskCollection.ToggleOptions(40297)] = 35;
            namesCache[DiskCollection.ToggleOptions(31177)] = 35;
            namesCache[DiskCollection.ToggleOptions(40304)] = 36;
            namesCache[DiskCollection.ToggleOptions(31180)] = 36;
            namesCache[DiskCollection.ToggleOptions(40311)] = 37;
            namesCache[DiskCollection.ToggleOptions(31183)] = 37;
            namesCache[DiskCollection.ToggleOptions(40318)] = 38;
            namesCache[DiskCollection.ToggleOptions(31186)] = 38;
            namesCache[DiskCollection.ToggleOptions(40325)] = 39;
            namesCache[DiskCollection.ToggleOptions(31189)] = 39;
            // The stored code never depends on the argument. 40332 and 166 both store 40, so the
            // argument only selects which string becomes the key, and the number on the right is
            // written literally on every line.
            namesCache[DiskCollection.ToggleOptions(40332)] = 40;
            namesCache[DiskCollection.ToggleOptions(166)] = 40;
            namesCache[DiskCollection.ToggleOptions(40339)] = 41;
            namesCache[DiskCollection.ToggleOptions(31192)] = 41;
            namesCache[DiskCollection.ToggleOptions(40346)] = 42;
            namesCache[DiskCollection.ToggleOptions(31195)] = 42;
            namesCache[DiskCollection.ToggleOptions(40353)] = 43;
            namesCache[DiskCollection.ToggleOptions(31198)] = 43;
            namesCache[DiskCollection.ToggleOptions(40360)] = 44;
            namesCache[DiskCollection.ToggleOptions(31201)] = 44;
            namesCache[DiskCollection.ToggleOptions(40367)] = 45;
            namesCache[DiskCollection.ToggleOptions(31204)] = 45;
            namesCache[DiskCollection.ToggleOptions(40374)] = 46;
            namesCache[DiskCollection.ToggleOptions(31207)] = 46;
            namesCache[DiskCollection.ToggleOptions(40381)] = 47;
            namesCache[DiskCollection.ToggleOptions(31210)] = 47;
            namesCache[DiskCollection.ToggleOptions(40388)] = 48;
            namesCache[DiskCollection.ToggleOptions(31213)] = 48;
            namesCache[DiskCollection.ToggleOptions(40395)] = 49;
            namesCache[DiskCollection.ToggleOptions(31216)] = 49;
            // The codes in this stretch keep rising by one per pair (50, 51, 52 and so on). A new
            // entry placed among them changes nothing for existing keys, unless its string equals
            // one already assigned. In that case, whichever line runs later decides the value.
            namesCache[DiskCollection.ToggleOptions(40402)] = 50;
            namesCache[DiskCollection.ToggleOptions(31219)] = 50;
            namesCache[DiskCollection.ToggleOptions(40409)] = 51;
            namesCache[DiskCollection.ToggleOptions(31222)] = 51;
            namesCache[DiskCollection.ToggleOptions(40416)] = 52;
            namesCache[DiskCollection.ToggleOptions(31225)] = 52;
            namesCache[DiskCollection.ToggleOptions(40423)] = 53;
            namesCache[DiskCollection.ToggleOptions(31228)] = 53;
            namesCache[DiskCollection.ToggleOptions(40430)] = 54;
            namesCache[DiskCollection.ToggleOptions(163)] = 54;
            namesCache[DiskCollection.ToggleOptions(40437)] = 55;
            namesCache[DiskCollection.ToggleOptions(31231)] = 55;
            namesCache[DiskCollection.ToggleOptions(40444)] = 56;
            namesCache[DiskCollection.ToggleOptions(30680)] = 56;
            namesCache[DiskCollection.ToggleOptions(40451)] = 57;
            namesCache[DiskCollection.ToggleOptions(31234)] = 57;
            namesCache[DiskCollection.ToggleOptions(40458)] = 58;
            namesCache[DiskCollection.ToggleOptions(31237)] = 58;
            namesCache[DiskCollection.ToggleOptions(40465)] = 59;
            namesCache[DiskCollection.ToggleOptions(31240)] = 59;
            namesCache[DiskCollection.ToggleOptions(40472)] = 60;
            namesCache[DiskCollection.ToggleOptions(31263)] = 60;
            namesCache[DiskCollection.ToggleOptions(40479)] = 61;
            namesCache[DiskCollection.ToggleOptions(31282)] = 61;
            namesCache[DiskCollection.ToggleOptions(40486)] = 62;
            namesCache[DiskCollection.ToggleOptions(31307)] = 62;
            namesCache[DiskCollection.ToggleOptions(40493)] = 63;
            namesCache[DiskCollection.ToggleOptions(31330)] = 63;
            namesCache[DiskCollection.ToggleOptions(40500)] = 64;
            namesCache[DiskCollection.ToggleOptions(32036)] = 64;
            namesCache[DiskCollection.ToggleOptions(40507)] = 65;
            namesCache[DiskCollection.ToggleOptions(31370)] = 65;
            namesCache[DiskCollection.ToggleOptions(40514)] = 66;
            namesCache[DiskCollection.ToggleOptions(31373)] = 66;
            namesCache[DiskCollection.ToggleOptions(40521)] = 67;
            namesCache[DiskCollection.ToggleOptions(30689)] = 67;
            namesCache[DiskCollection.ToggleOptions(40528)] = 68;
            namesCache[DiskCollection.ToggleOptions(31376)] = 68;
            namesCache[DiskCollection.ToggleOptions(40535)] = 69;
            namesCache[DiskCollection.ToggleOptions(31379)] = 69;
            namesCache[DiskCollection.ToggleOptions(40542)] = 70;
            namesCache[DiskCollection.ToggleOptions(31382)] = 70;
            namesCache[DiskCollection.ToggleOptions(40549)] = 71;
            namesCache[DiskCollection.ToggleOptions(31385)] = 71;
            namesCache[DiskCollection.ToggleOptions(40556)] = 72;
            namesCache[DiskCollection.ToggleOptions(30698)] = 72;
            namesCache[DiskCollection.ToggleOptions(40563)] = 73;
            namesCache[DiskCollection.ToggleOptions(31388)] = 73;
            namesCache[DiskCollection.ToggleOptions(40570)] = 74;
            namesCache[DiskCollection.ToggleOptions(31391)] = 74;
            namesCache[DiskCollection.ToggleOptions(40577)] = 75;
            namesCache[DiskCollection.ToggleOptions(31394)] = 75;
            namesCache[DiskCollection.ToggleOptions(40584)] = 76;
            namesCache[DiskCollection.ToggleOptions(30686)] = 76;
            namesCache[DiskCollection.ToggleOptions(40591)] = 77;
            namesCache[DiskCollection.ToggleOptions(30683)] = 77;
            namesCache[DiskCollection.ToggleOptions(40598)] = 78;
            namesCache[DiskCollection.ToggleOptions(31397)] = 78;
            namesCache[DiskCollection.ToggleOptions(40605)] = 79;
            namesCache[DiskCollection.ToggleOptions(31400)] = 79;
            namesCache[DiskCollection.ToggleOptions(40612)] = 80;
            namesCache[DiskCollection.ToggleOptions(31403)] = 80;
            namesCache[DiskCollection.ToggleOptions(40621)] = 81;
            namesCache[DiskCollection.ToggleOptions(31406)] = 81;
            namesCache[DiskCollection.ToggleOptions(40628)] = 82;
            namesCache[DiskCollection.ToggleOptions(31409)] = 82;
            namesCache[DiskCollection.ToggleOptions(40637)] = 83;
            namesCache[DiskCollection.ToggleOptions(31412)] = 83;
            namesCache[DiskCollection.ToggleOptions(40644)] = 84;
            namesCache[DiskCollection.ToggleOptions(31415)] = 84;
            namesCache[DiskCollection.ToggleOptions(40651)] = 85;
            namesCache[DiskCollection.ToggleOptions(31418)] = 85;
            namesCache[DiskCollection.ToggleOptions(40658)] = 86;
            namesCache[DiskCollection.ToggleOptions(30692)] = 86;
            namesCache[DiskCollection.ToggleOptions(40665)] = 87;
            namesCache[DiskCollection.ToggleOptions(31421)] = 87;
            namesCache[DiskCollection.ToggleOptions(40672)] = 88;
            namesCache[DiskCollection.ToggleOptions(31424)] = 88;
            namesCache[DiskCollection.ToggleOptions(40679)] = 89;
            namesCache[DiskCollection.ToggleOptions(30695)] = 89;
            namesCache[DiskCollection.ToggleOptions(40686)] = 90;
            namesCache[DiskCollection.ToggleOptions(31427)] = 90;
            namesCache[DiskCollection.ToggleOptions(40693)] = 91;
            namesCache[DiskCollection.ToggleOptions(31430)] = 91;
            namesCache[DiskCollection.ToggleOptions(40700)] = 92;
            namesCache[DiskCollection.ToggleOptions(31449)] = 92;
            namesCache[DiskCollection.ToggleOptions(40707)] = 93;
            namesCache[DiskCollection.ToggleOptions(31456)] = 93;
            namesCache[DiskCollection.ToggleOptions(40714)] = 94;
            namesCache[DiskCollection.ToggleOptions(31477)] = 94;
            // Code 95 gets one key, the string for argument 31848. The same argument is passed
            // again below for 97, 109, 111, 112, 117 and 125. Whenever those calls return the
            // string produced here, each later assignment replaces the previous value, and the key
            // ends with 125, the last of them.
            namesCache[DiskCollection.ToggleOptions(31848)] = 95;
            namesCache[DiskCollection.ToggleOptions(40723)] = 96;
            namesCache[DiskCollection.ToggleOptions(37822)] = 96;
            namesCache[DiskCollection.ToggleOptions(40730)] = 97;
            // 40730 stores 97, and 31848 then stores 97 as well. When its string matches the one
            // from the line for 95, this write replaces 95 with 97 for that key.
            namesCache[DiskCollection.ToggleOptions(31848)] = 97;
            namesCache[DiskCollection.ToggleOptions(40737)] = 98;
            namesCache[DiskCollection.ToggleOptions(31861)] = 98;
            namesCache[DiskCollection.ToggleOptions(40744)] = 99;
            namesCache[DiskCollection.ToggleOptions(31569)] = 99;
            namesCache[DiskCollection.ToggleOptions(40751)] = 100;
            namesCache[DiskCollection.ToggleOptions(31890)] = 100;
            namesCache[DiskCollection.ToggleOptions(40758)] = 101;
            namesCache[DiskCollection.ToggleOptions(31971)] = 101;
            namesCache[DiskCollection.ToggleOptions(40765)] = 102;
            namesCache[DiskCollection.ToggleOptions(31768)] = 102;
            namesCache[DiskCollection.ToggleOptions(40774)] = 103;
            namesCache[DiskCollection.ToggleOptions(31781)] = 103;
            namesCache[DiskCollection.ToggleOptions(40781)] = 104;
            namesCache[DiskCollection.ToggleOptions(32058)] = 104;
            namesCache[DiskCollection.ToggleOptions(40790)] = 105;
            namesCache[DiskCollection.ToggleOptions(31988)] = 105;
            namesCache[DiskCollection.ToggleOptions(40797)] = 106;
            namesCache[DiskCollection.ToggleOptions(33082)] = 106;
            namesCache[DiskCollection.ToggleOptions(40804)] = 107;
            namesCache[DiskCollection.ToggleOptions(31689)] = 107;
            namesCache[DiskCollection.ToggleOptions(40811)] = 108;
            namesCache[DiskCollection.ToggleOptions(32290)] = 108;
            namesCache[DiskCollection.ToggleOptions(40818)] = 109;
            // 40818 and 31848 both store 109. For the string shared with 31848, 109 lasts only
            // until the assignment two lines further down writes 111, if the returned strings
            // agree.
            namesCache[DiskCollection.ToggleOptions(31848)] = 109;
            // Codes 110 through 127 are each assigned by a single call rather than a pair, so each
            // of them can be reached through at most one key. Codes 111, 112, 117 and 125 all
            // reuse argument 31848, so they compete for one key whenever those calls return equal
            // strings.
            namesCache[DiskCollection.ToggleOptions(33195)] = 110;
            // The next line repeats this argument at once. If both calls return the same string,
            // 111 survives only until 112 is written over it.
            namesCache[DiskCollection.ToggleOptions(31848)] = 111;
            namesCache[DiskCollection.ToggleOptions(31848)] = 112;
            namesCache[DiskCollection.ToggleOptions(31351)] = 113;
            namesCache[DiskCollection.ToggleOptions(30859)] = 114;
            namesCache[DiskCollection.ToggleOptions(31637)] = 115;
            namesCache[DiskCollection.ToggleOptions(31915)] = 116;
            namesCache[DiskCollection.ToggleOptions(31848)] = 117;
            namesCache[DiskCollection.ToggleOptions(31755)] = 118;
            namesCache[DiskCollection.ToggleOptions(32223)] = 119;
            namesCache[DiskCollection.ToggleOptions(32079)] = 120;
            namesCache[DiskCollection.ToggleOptions(32443)] = 121;
            namesCache[DiskCollection.ToggleOptions(33547)] = 122;
            namesCache[DiskCollection.ToggleOptions(31716)] = 123;
            namesCache[DiskCollection.ToggleOptions(32368)] = 124;
            // This is the final assignment with argument 31848. If every call with it returns the
            // same string, that key holds 125 once the method finishes, and 95, 97, 109, 111, 112
            // and 117 cannot be reached through it.
            namesCache[DiskCollection.ToggleOptions(31848)] = 125;
            namesCache[DiskCollection.ToggleOptions(33660)] = 126;
            namesCache[DiskCollection.ToggleOptions(33176)] = 127;
            // Pairs resume here at 129. No line in this method stores 128, so after ViewToolbox
            // runs no key maps to 128 unless other code adds one.
            namesCache[DiskCollection.ToggleOptions(40825)] = 129;
            // 40825 and 31498 both store 129, the same two-key pattern used before the single-key
            // run, so either returned string looks up 129.
            namesCache[DiskCollection.ToggleOptions(31498)] = 129;
            namesCache[DiskCollection.ToggleOptions(40834)] = 130;
            namesCache[DiskCollection.ToggleOptions(31519)] = 130;
            namesCache[DiskCollection.ToggleOptions(40843)] = 131;
            namesCache[DiskCollection.ToggleOptions(31528)] = 131;
            namesCache[DiskCollection.ToggleOptions(40852)] = 132;
            namesCache[DiskCollection.ToggleOptions(31597)] = 132;
            namesCache[DiskCollection.ToggleOptions(40861)] = 133;
            namesCache[DiskCollection.ToggleOptions(31562)] = 133;
            namesCache[DiskCollection.ToggleOptions(40870)] = 134;
            namesCache[DiskCollection.ToggleOptions(32548)] = 134;
            namesCache[DiskCollection.ToggleOptions(40879)] = 135;
            namesCache[DiskCollection.ToggleOptions(31582)] = 135;
            namesCache[DiskCollection.ToggleOptions(40888)] = 136;
            namesCache[DiskCollection.ToggleOptions(32133)] = 136;
            namesCache[DiskCollection.ToggleOptions(40897)] = 137;
            namesCache[DiskCollection.ToggleOptions(32724)] = 137;
            namesCache[DiskCollection.ToggleOptions(40906)] = 138;
            namesCache[DiskCollection.ToggleOptions(32241)] = 138;
            namesCache[DiskCollection.ToggleOptions(40915)] = 139;
            namesCache[DiskCollection.ToggleOptions(31662)] = 139;
            namesCache[DiskCollection.ToggleOptions(40924)] = 140;
            namesCache[DiskCollection.ToggleOptions(32417)] = 140;
            namesCache[DiskCollection.ToggleOptions(40933)] = 141;
            // Argument 30957 was also passed for code 13 near the top. If ToggleOptions returns
            // the same string for it here, this line replaces 13 with 141 for that key, because
            // the indexer keeps only the last write. Moving this line above that earlier one would
            // leave 13 in place.
            namesCache[DiskCollection.ToggleOptions(30957)] = 141;
            namesCache[DiskCollection.ToggleOptions(40942)] = 142;
            namesCache[DiskCollection.ToggleOptions(32641)] = 142;
            namesCache[DiskCollection.ToggleOptions(40951)] = 143;
            namesCache[DiskCollection.ToggleOptions(32090)] = 143;
            namesCache[DiskCollection.ToggleOptions(40960)] = 144;
            namesCache[DiskCollection.ToggleOptions(32567)] = 144;
            namesCache[DiskCollection.ToggleOptions(40969)] = 145;
            namesCache[DiskCollection.ToggleOptions(32484)] = 145;
            namesCache[DiskCollection.ToggleOptions(40978)] = 146;
            namesCache[DiskCollection.ToggleOptions(32618)] = 146;
            namesCache[DiskCollection.ToggleOptions(40987)] = 147;
            namesCache[DiskCollection.ToggleOptions(32697)] = 147;
            namesCache[DiskCollection.ToggleOptions(40996)] = 148;
            namesCache[DiskCollection.ToggleOptions(32047)] = 148;
            namesCache[DiskCollection.ToggleOptions(41005)] = 149;
            namesCache[DiskCollection.ToggleOptions(32438)] = 149;
            namesCache[DiskCollection.ToggleOptions(41014)] = 150;
            namesCache[DiskCollection.ToggleOptions(31829)] = 150;
            namesCache[DiskCollection.ToggleOptions(41023)] = 151;
            namesCache[DiskCollection.ToggleOptions(31800)] = 151;
            namesCache[DiskCollection.ToggleOptions(41032)] = 152;
            namesCache[DiskCollection.ToggleOptions(32159)] = 152;
            namesCache[DiskCollection.ToggleOptions(41041)] = 153;
            namesCache[DiskCollection.ToggleOptions(32394)] = 153;
            namesCache[DiskCollection.ToggleOptions(41050)] = 154;
            namesCache[DiskCollection.ToggleOptions(32295)] = 154;
            // The second arguments in this stretch are not in ascending order. Reordering lines
            // leaves the final table unchanged only for keys that no other line produces; for any
            // string returned by more than one call, the order decides which code is stored.
            namesCache[DiskCollection.ToggleOptions(41059)] = 155;
            namesCache[DiskCollection.ToggleOptions(31942)] = 155;
            namesCache[DiskCollection.ToggleOptions(41068)] = 156;
            namesCache[DiskCollection.ToggleOptions(32514)] = 156;
            namesCache[DiskCollection.ToggleOptions(41077)] = 157;
            namesCache[DiskCollection.ToggleOptions(32469)] = 157;
            namesCache[DiskCollection.ToggleOptions(41086)] = 158;
            namesCache[DiskCollection.ToggleOptions(32591)] = 158;
            namesCache[DiskCollection.ToggleOptions(41095)] = 159;
            namesCache[DiskCollection.ToggleOptions(32011)] = 159;
            namesCache[DiskCollection.ToggleOptions(41104)] = 160;
            namesCache[DiskCollection.ToggleOptions(32798)] = 160;
            namesCache[DiskCollection.ToggleOptions(41122)] = 161;
            namesCache[DiskCollection.ToggleOptions(32756)] = 161;
            namesCache[DiskCollection.ToggleOptions(41131)] = 162;
            namesCache[DiskCollection.ToggleOptions(32822)] = 162;
            namesCache[DiskCollection.ToggleOptions(41140)] = 163;
            namesCache[DiskCollection.ToggleOptions(32779)] = 163;
            namesCache[DiskCollection.ToggleOptions(41149)] = 164;
            namesCache[DiskCollection.ToggleOptions(32811)] = 164;
            namesCache[DiskCollection.ToggleOptions(41158)] = 165;
            namesCache[DiskCollection.ToggleOptions(32236)] = 165;
            namesCache[DiskCollection.ToggleOptions(41167)] = 166;
            namesCache[DiskCollection.ToggleOptions(32835)] = 166;
            namesCache[DiskCollection.ToggleOptions(41176)] = 167;
            namesCache[DiskCollection.ToggleOptions(32907)] = 167;
            namesCache[DiskCollection.ToggleOptions(41185)] = 168;
            namesCache[DiskCollection.ToggleOptions(32852)] = 168;
            namesCache[DiskCollection.ToggleOptions(41194)] = 169;
            namesCache[DiskCollection.ToggleOptions(32865)] = 169;
            namesCache[DiskCollection.ToggleOptions(41203)] = 170;
            namesCache[DiskCollection.ToggleOptions(32888)] = 170;
            namesCache[DiskCollection.ToggleOptions(41212)] = 171;
            namesCache[DiskCollection.ToggleOptions(32975)] = 171;
            namesCache[DiskCollection.ToggleOptions(41221)] = 172;
            namesCache[DiskCollection.ToggleOptions(32920)] = 172;
            namesCache[DiskCollection.ToggleOptions(41230)] = 173;
            namesCache[DiskCollection.ToggleOptions(32933)] = 173;
            namesCache[DiskCollection.ToggleOptions(41239)] = 174;
            namesCache[DiskCollection.ToggleOptions(32956)] = 174;
            // 41248 and 32462 both store 175. As in every pair, looking up either string gives the
            // same code, so callers cannot tell from the code which of the two strings was
            // matched.
            namesCache[DiskCollection.ToggleOptions(41248)] = 175;
            namesCache[DiskCollection.ToggleOptions(32462)] = 175;
            namesCache[DiskCollection.ToggleOptions(41257)] = 176;
            namesCache[DiskCollection.ToggleOptions(32988)] = 176;
            namesCache[DiskCollection.ToggleOptions(41266)] = 177;
            namesCache[DiskCollection.ToggleOptions(33056)] = 177;
            namesCache[DiskCollection.ToggleOptions(41275)] = 178;
            namesCache[DiskCollection.ToggleOptions(33001)] = 178;
            namesCache[DiskCollection.ToggleOptions(41284)] = 179;
            namesCache[DiskCollection.ToggleOptions(33014)] = 179;
            namesCache[DiskCollection.ToggleOptions(41293)] = 180;
            namesCache[DiskCollection.ToggleOptions(33069)] = 180;
            namesCache[DiskCollection.ToggleOptions(41302)] = 181;
            namesCache[DiskCollection.ToggleOptions(33037)] = 181;
            namesCache[DiskCollection.ToggleOptions(41311)] = 182;
            namesCache[DiskCollection.ToggleOptions(32680)] = 182;
            namesCache[DiskCollection.ToggleOptions(41320)] = 183;
            namesCache[DiskCollection.ToggleOptions(32277)] = 183;
            namesCache[DiskCollection.ToggleOptions(41329)] = 184;
            namesCache[DiskCollection.ToggleOptions(33150)] = 184;
            namesCache[DiskCollection.ToggleOptions(41338)] = 185;
            namesCache[DiskCollection.ToggleOptions(33095)] = 185;
            namesCache[DiskCollection.ToggleOptions(41347)] = 186;
            namesCache[DiskCollection.ToggleOptions(33108)] = 186;
            namesCache[DiskCollection.ToggleOptions(41356)] = 187;
            namesCache[DiskCollection.ToggleOptions(33131)] = 187;
            namesCache[DiskCollection.ToggleOptions(41365)] = 188;
            namesCache[DiskCollection.ToggleOptions(33163)] = 188;
            namesCache[DiskCollection.ToggleOptions(41374)] = 189;
            namesCache[DiskCollection.ToggleOptions(32503)] = 189;
            namesCache[DiskCollection.ToggleOptions(41383)] = 190;
            namesCache[DiskCollection.ToggleOptions(32373)] = 190;
            namesCache[DiskCollection.ToggleOptions(41392)] = 191;
            namesCache[DiskCollection.ToggleOptions(33263)] = 191;
            namesCache[DiskCollection.ToggleOptions(41401)] = 192;
            namesCache[DiskCollection.ToggleOptions(33208)] = 192;
            namesCache[DiskCollection.ToggleOptions(41410)] = 193;
            namesCache[DiskCollection.ToggleOptions(33221)] = 193;
            namesCache[DiskCollection.ToggleOptions(41419)] = 194;
            namesCache[DiskCollection.ToggleOptions(33287)] = 194;
            namesCache[DiskCollection.ToggleOptions(41428)] = 195;
            namesCache[DiskCollection.ToggleOptions(33244)] = 195;
            namesCache[DiskCollection.ToggleOptions(41437)] = 196;
            namesCache[DiskCollection.ToggleOptions(33276)] = 196;
            namesCache[DiskCollection.ToggleOptions(41446)] = 197;
            namesCache[DiskCollection.ToggleOptions(32320)] = 197;
            namesCache[DiskCollection.ToggleOptions(41455)] = 198;
            namesCache[DiskCollection.ToggleOptions(33300)] = 198;
            namesCache[DiskCollection.ToggleOptions(41464)] = 199;
            namesCache[DiskCollection.ToggleOptions(33372)] = 199;
            namesCache[DiskCollection.ToggleOptions(41473)] = 200;
            namesCache[DiskCollection.ToggleOptions(33317)] = 200;
            namesCache[DiskCollection.ToggleOptions(41482)] = 201;
            namesCache[DiskCollection.ToggleOptions(33330)] = 201;
            namesCache[DiskCollection.ToggleOptions(41491)] = 202;
            namesCache[DiskCollection.ToggleOptions(33353)] = 202;
            namesCache[DiskCollection.ToggleOptions(41500)] = 203;
            namesCache[DiskCollection.ToggleOptions(33440)] = 203;
            namesCache[DiskCollection.ToggleOptions(41509)] = 204;
            namesCache[DiskCollection.ToggleOptions(33385)] = 204;
            namesCache[DiskCollection.ToggleOptions(41518)] = 205;
            namesCache[DiskCollection.ToggleOptions(33398)] = 205;
            namesCache[DiskCollection.ToggleOptions(41527)] = 206;
            namesCache[DiskCollection.ToggleOptions(33421)] = 206;
            // Code 207 is stored under a single key, the string for 32673, whereas the codes on
            // either side each get two keys. A lookup reaches 207 only through that one string.
            namesCache[DiskCollection.ToggleOptions(32673)] = 207;
            // Pairs continue from 208 with the same layout, one call with a 41xxx argument and one
            // with a 32xxx or 33xxx argument per code.
            namesCache[DiskCollection.ToggleOptions(41536)] = 208;
            namesCache[DiskCollection.ToggleOptions(33453)] = 208;
            namesCache[DiskCollection.ToggleOptions(41545)] = 209;
            namesCache[DiskCollection.ToggleOptions(33521)] = 209;
            namesCache[DiskCollection.ToggleOptions(41554)] = 210;
            namesCache[DiskCollection.ToggleOptions(33466)] = 210;
            namesCache[DiskCollection.ToggleOptions(41563)] = 211;
            namesCache[DiskCollection.ToggleOptions(33479)] = 211;
            namesCache[DiskCollection.ToggleOptions(41572)] = 212;
            namesCache[DiskCollection.ToggleOptions(33534)] = 212;
            namesCache[DiskCollection.ToggleOptions(41581)] = 213;
            namesCache[DiskCollection.ToggleOptions(33502)] = 213;
            namesCache[DiskCollection.ToggleOptions(41590)] = 214;
            namesCache[DiskCollection.ToggleOptions(32535)] = 214;
            namesCache[DiskCollection.ToggleOptions(41599)] = 215;
            namesCache[DiskCollection.ToggleOptions(32355)] = 215;
            namesCache[DiskCollection.ToggleOptions(41608)] = 216;
            namesCache[DiskCollection.ToggleOptions(33615)] = 216;
            namesCache[DiskCollection.ToggleOptions(41617)] = 217;
            namesCache[DiskCollection.ToggleOptions(33560)] = 217;
            namesCache[DiskCollection.ToggleOptions(41626)] = 218;
            namesCache[DiskCollection.ToggleOptions(33573)] = 218;
            namesCache[DiskCollection.ToggleOptions(41635)] = 219;
            namesCache[DiskCollection.ToggleOptions(33596)] = 219;
            namesCache[DiskCollection.ToggleOptions(41644)] = 220;
            namesCache[DiskCollection.ToggleOptions(33628)] = 220;
            namesCache[DiskCollection.ToggleOptions(41653)] = 221;
            namesCache[DiskCollection.ToggleOptions(32580)] = 221;
            // The last entry stores 222 under the string for 33641 alone, which makes 222 the
            // largest code in the table. When the method returns, the dictionary holds at most 422
            // entries, one per assignment, and fewer wherever two calls returned equal strings.
            namesCache[DiskCollection.ToggleOptions(33641)] = 222;
        }
    }
}
