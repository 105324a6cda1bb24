/*
 * Fills the static table pathToken, which maps strings returned by SelectionType.CopyPackage to
 * integer codes from 0 to 222. DisconnectMenu creates a new Dictionary, stores it in the field
 * first, and then adds one entry per line through the indexer, so the table is complete only when
 * the method returns. Most codes get two keys, each made from a different CopyPackage argument. A
 * run of codes from 110 to 127, and codes 0, 95, 207 and 222, get a single key. Every write uses
 * the indexer, so a key that shows up more than once keeps the value of its last write.
 */
namespace MivaFen.Render.Xamarin.Android {
    using System.Collections.Generic;

    internal partial class SolutionAttribute : PackageDictionary {

        /// <summary>
        /// Rebuilds the lookup from scratch on every call and returns nothing; its only effect is
        /// the new dictionary left in pathToken. It takes no parameters, so the table's content is
        /// fixed entirely by the literal CopyPackage arguments and integer values written below. To
        /// change a mapping, edit the line or pair of lines that carries that value. Code that
        /// reads pathToken before this method has run sees whatever the field held before.
        /// </summary>
        private static void DisconnectMenu() {
            // The dictionary is stored in the field before any entry is added, so code that reads
            // pathToken while this method is still running would see a partial table. No comparer
            // is passed, so keys match by ordinal, case-sensitive string equality. Replacing the
            // field also means a caller that kept a reference to the previous dictionary keeps
            // that old object and never sees these new entries.
            pathToken = new Dictionary<string, int>();
            // Each line calls CopyPackage with an integer argument and uses the returned string as
            // the key. Code 0 gets only this one key, whereas most codes after it come in pairs.
            // The indexer setter is used instead of Add, so writing an equal key twice does not
            // throw; the later value silently replaces the earlier one. A null string from
            // CopyPackage would make the setter throw ArgumentNullException and stop the fill
            // partway, leaving a partial table in the field.
            pathToken[SelectionType.CopyPackage(30750)] = 0;
            // From here on, most codes are written twice in a row: first with a key from an
            // argument in the 40000 range, then with a key from a different argument. For example,
            // a lookup of CopyPackage(40067) or of CopyPackage(30761) yields 1, and a lookup of
            // CopyPackage(40072) or of CopyPackage(30774) yields 2. Keeping each pair on adjacent
            // lines shows at a glance which keys share a code.
            pathToken[SelectionType.CopyPackage(40067)] = 1;
            pathToken[SelectionType.CopyPackage(30761)] = 1;
            // Nothing here requires values to be unique. Several keys per value is the normal
            // case, so code that reads the table cannot invert it into a one-to-one map from code
            // back to string. Only the keys must be distinct, and the indexer enforces that by
            // overwriting, not by failing.
            pathToken[SelectionType.CopyPackage(40072)] = 2;
            pathToken[SelectionType.CopyPackage(30774)] = 2;
            pathToken[SelectionType.CopyPackage(40077)] = 3;
            pathToken[SelectionType.CopyPackage(30791)] = 3;
            pathToken[SelectionType.CopyPackage(40086)] = 4;
            pathToken[SelectionType.CopyPackage(30812)] = 4;
            pathToken[SelectionType.CopyPackage(40091)] = 5;
            pathToken[SelectionType.CopyPackage(30825)] = 5;
            pathToken[SelectionType.CopyPackage(40096)] = 6;
            pathToken[SelectionType.CopyPackage(30840)] = 6;
            pathToken[SelectionType.CopyPackage(40101)] = 7;
            pathToken[SelectionType.CopyPackage(31614)] = 7;
            pathToken[SelectionType.CopyPackage(40110)] = 8;
            pathToken[SelectionType.CopyPackage(30880)] = 8;
            pathToken[SelectionType.CopyPackage(40119)] = 9;
            pathToken[SelectionType.CopyPackage(30899)] = 9;
            pathToken[SelectionType.CopyPackage(40128)] = 10;
            pathToken[SelectionType.CopyPackage(30920)] = 10;
            pathToken[SelectionType.CopyPackage(40135)] = 11;
            pathToken[SelectionType.CopyPackage(30937)] = 11;
            pathToken[SelectionType.CopyPackage(40142)] = 12;
            pathToken[SelectionType.CopyPackage(30946)] = 12;
            pathToken[SelectionType.CopyPackage(40149)] = 13;
            // CopyPackage(30957) is used here for code 13 and again much further down for code
            // 141; see the note at that later line for which value the key keeps.
            pathToken[SelectionType.CopyPackage(30957)] = 13;
            pathToken[SelectionType.CopyPackage(40156)] = 14;
            pathToken[SelectionType.CopyPackage(30970)] = 14;
            pathToken[SelectionType.CopyPackage(40163)] = 15;
            pathToken[SelectionType.CopyPackage(30983)] = 15;
            pathToken[SelectionType.CopyPackage(40170)] = 16;
            pathToken[SelectionType.CopyPackage(30994)] = 16;
            pathToken[SelectionType.CopyPackage(40179)] = 17;
            pathToken[SelectionType.CopyPackage(31003)] = 17;
            pathToken[SelectionType.CopyPackage(40186)] = 18;
            pathToken[SelectionType.CopyPackage(31010)] = 18;
            pathToken[SelectionType.CopyPackage(40193)] = 19;
            pathToken[SelectionType.CopyPackage(31017)] = 19;
            // To add a code, append a line or a pair of lines with the new value. The table is
            // keyed by the returned string, not by the argument. Two different arguments that make
            // CopyPackage return equal strings would therefore collide just as a repeated argument
            // does, with the later line winning.
            pathToken[SelectionType.CopyPackage(40200)] = 20;
            pathToken[SelectionType.CopyPackage(31028)] = 20;
            pathToken[SelectionType.CopyPackage(40207)] = 21;
            pathToken[SelectionType.CopyPackage(31037)] = 21;
            pathToken[SelectionType.CopyPackage(40214)] = 22;
            pathToken[SelectionType.CopyPackage(31046)] = 22;
            pathToken[SelectionType.CopyPackage(40221)] = 23;
            pathToken[SelectionType.CopyPackage(31053)] = 23;
            pathToken[SelectionType.CopyPackage(40228)] = 24;
            pathToken[SelectionType.CopyPackage(31064)] = 24;
            pathToken[SelectionType.CopyPackage(40235)] = 25;
            pathToken[SelectionType.CopyPackage(31075)] = 25;
            pathToken[SelectionType.CopyPackage(40242)] = 26;
            pathToken[SelectionType.CopyPackage(31084)] = 26;
            pathToken[SelectionType.CopyPackage(40249)] = 27;
            pathToken[SelectionType.CopyPackage(31095)] = 27;
            pathToken[SelectionType.CopyPackage(40256)] = 28;
            pathToken[SelectionType.CopyPackage(31114)] = 28;
            pathToken[SelectionType.CopyPackage(40263)] = 29;
            pathToken[SelectionType.CopyPackage(31123)] = 29;
            pathToken[SelectionType.CopyPackage(40268)] = 30;
            pathToken[SelectionType.CopyPackage(31134)] = 30;
            pathToken[SelectionType.CopyPackage(40273)] = 31;
            pathToken[SelectionType.CopyPackage(31149)] = 31;
            pathToken[SelectionType.CopyPackage(40278)] = 32;
            pathToken[SelectionType.CopyPackage(31166)] = 32;
            pathToken[SelectionType.CopyPackage(40283)] = 33;
            pathToken[SelectionType.CopyPackage(31171)] = 33;
            pathToken[SelectionType.CopyPackage(40290)] = 34;
            pathToken[SelectionType.CopyPackage(31174)] = 34;
            pathToken[SelectionType.CopyPackage(40297)] = 35;
            pathToken[SelectionType.CopyPackage(31177)] = 35;
            pathToken[SelectionType.CopyPackage(40304)] = 36;
            pathToken[SelectionType.CopyPackage(31180)] = 36;
            pathToken[SelectionType.CopyPackage(40311)] = 37;
            pathToken[SelectionType.CopyPackage(31183)] = 37;
            pathToken[SelectionType.CopyPackage(40318)] = 38;
            pathToken[SelectionType.CopyPackage(31186)] = 38;
            pathToken[SelectionType.CopyPackage(40325)] = 39;
            pathToken[SelectionType.CopyPackage(31189)] = 39;
            pathToken[SelectionType.CopyPackage(40332)] = 40;
            // The arguments in the second line of each pair are not in ascending order, and some
            // are small, such as 166 here. They are passed to CopyPackage verbatim, and nothing in
            // this method depends on their order or size.
            pathToken[SelectionType.CopyPackage(166)] = 40;
            pathToken[SelectionType.CopyPackage(40339)] = 41;
            pathToken[SelectionType.CopyPackage(31192)] = 41;
            pathToken[SelectionType.CopyPackage(40346)] = 42;
            pathToken[SelectionType.CopyPackage(31195)] = 42;
            pathToken[SelectionType.CopyPackage(40353)] = 43;
            pathToken[SelectionType.CopyPackage(31198)] = 43;
            pathToken[SelectionType.CopyPackage(40360)] = 44;
            pathToken[SelectionType.CopyPackage(31201)] = 44;
            pathToken[SelectionType.CopyPackage(40367)] = 45;
            pathToken[SelectionType.CopyPackage(31204)] = 45;
            pathToken[SelectionType.CopyPackage(40374)] = 46;
            pathToken[SelectionType.CopyPackage(31207)] = 46;
            pathToken[SelectionType.CopyPackage(40381)] = 47;
            pathToken[SelectionType.CopyPackage(31210)] = 47;
            pathToken[SelectionType.CopyPackage(40388)] = 48;
            pathToken[SelectionType.CopyPackage(31213)] = 48;
            pathToken[SelectionType.CopyPackage(40395)] = 49;
            pathToken[SelectionType.CopyPackage(31216)] = 49;
            pathToken[SelectionType.CopyPackage(40402)] = 50;
            pathToken[SelectionType.CopyPackage(31219)] = 50;
            pathToken[SelectionType.CopyPackage(40409)] = 51;
            pathToken[SelectionType.CopyPackage(31222)] = 51;
            pathToken[SelectionType.CopyPackage(40416)] = 52;
            pathToken[SelectionType.CopyPackage(31225)] = 52;
            pathToken[SelectionType.CopyPackage(40423)] = 53;
            pathToken[SelectionType.CopyPackage(31228)] = 53;
            pathToken[SelectionType.CopyPackage(40430)] = 54;
            pathToken[SelectionType.CopyPackage(163)] = 54;
            pathToken[SelectionType.CopyPackage(40437)] = 55;
            pathToken[SelectionType.CopyPackage(31231)] = 55;
            pathToken[SelectionType.CopyPackage(40444)] = 56;
            pathToken[SelectionType.CopyPackage(30680)] = 56;
            pathToken[SelectionType.CopyPackage(40451)] = 57;
            pathToken[SelectionType.CopyPackage(31234)] = 57;
            pathToken[SelectionType.CopyPackage(40458)] = 58;
            pathToken[SelectionType.CopyPackage(31237)] = 58;
            pathToken[SelectionType.CopyPackage(40465)] = 59;
            pathToken[SelectionType.CopyPackage(31240)] = 59;
            pathToken[SelectionType.CopyPackage(40472)] = 60;
            pathToken[SelectionType.CopyPackage(31263)] = 60;
            pathToken[SelectionType.CopyPackage(40479)] = 61;
            pathToken[SelectionType.CopyPackage(31282)] = 61;
            pathToken[SelectionType.CopyPackage(40486)] = 62;
            pathToken[SelectionType.CopyPackage(31307)] = 62;
            pathToken[SelectionType.CopyPackage(40493)] = 63;
            pathToken[SelectionType.CopyPackage(31330)] = 63;
            pathToken[SelectionType.CopyPackage(40500)] = 64;
            pathToken[SelectionType.CopyPackage(32036)] = 64;
            pathToken[SelectionType.CopyPackage(40507)] = 65;
            pathToken[SelectionType.CopyPackage(31370)] = 65;
            pathToken[SelectionType.CopyPackage(40514)] = 66;
            pathToken[SelectionType.CopyPackage(31373)] = 66;
            pathToken[SelectionType.CopyPackage(40521)] = 67;
            pathToken[SelectionType.CopyPackage(30689)] = 67;
            pathToken[SelectionType.CopyPackage(40528)] = 68;
            pathToken[SelectionType.CopyPackage(31376)] = 68;
            pathToken[SelectionType.CopyPackage(40535)] = 69;
            pathToken[SelectionType.CopyPackage(31379)] = 69;
            pathToken[SelectionType.CopyPackage(40542)] = 70;
            pathToken[SelectionType.CopyPackage(31382)] = 70;
            pathToken[SelectionType.CopyPackage(40549)] = 71;
            pathToken[SelectionType.CopyPackage(31385)] = 71;
            pathToken[SelectionType.CopyPackage(40556)] = 72;
            pathToken[SelectionType.CopyPackage(30698)] = 72;
            pathToken[SelectionType.CopyPackage(40563)] = 73;
            pathToken[SelectionType.CopyPackage(31388)] = 73;
            pathToken[SelectionType.CopyPackage(40570)] = 74;
            pathToken[SelectionType.CopyPackage(31391)] = 74;
            pathToken[SelectionType.CopyPackage(40577)] = 75;
            pathToken[SelectionType.CopyPackage(31394)] = 75;
            pathToken[SelectionType.CopyPackage(40584)] = 76;
            pathToken[SelectionType.CopyPackage(30686)] = 76;
            pathToken[SelectionType.CopyPackage(40591)] = 77;
            pathToken[SelectionType.CopyPackage(30683)] = 77;
            pathToken[SelectionType.CopyPackage(40598)] = 78;
            pathToken[SelectionType.CopyPackage(31397)] = 78;
            pathToken[SelectionType.CopyPackage(40605)] = 79;
            pathToken[SelectionType.CopyPackage(31400)] = 79;
            pathToken[SelectionType.CopyPackage(40612)] = 80;
            pathToken[SelectionType.CopyPackage(31403)] = 80;
            pathToken[SelectionType.CopyPackage(40621)] = 81;
            pathToken[SelectionType.CopyPackage(31406)] = 81;
            pathToken[SelectionType.CopyPackage(40628)] = 82;
            pathToken[SelectionType.CopyPackage(31409)] = 82;
            pathToken[SelectionType.CopyPackage(40637)] = 83;
            pathToken[SelectionType.CopyPackage(31412)] = 83;
            pathToken[SelectionType.CopyPackage(40644)] = 84;
            pathToken[SelectionType.CopyPackage(31415)] = 84;
            pathToken[SelectionType.CopyPackage(40651)] = 85;
            pathToken[SelectionType.CopyPackage(31418)] = 85;
            pathToken[SelectionType.CopyPackage(40658)] = 86;
            pathToken[SelectionType.CopyPackage(30692)] = 86;
            pathToken[SelectionType.CopyPackage(40665)] = 87;
            pathToken[SelectionType.CopyPackage(31421)] = 87;
            pathToken[SelectionType.CopyPackage(40672)] = 88;
            pathToken[SelectionType.CopyPackage(31424)] = 88;
            pathToken[SelectionType.CopyPackage(40679)] = 89;
            pathToken[SelectionType.CopyPackage(30695)] = 89;
            pathToken[SelectionType.CopyPackage(40686)] = 90;
            pathToken[SelectionType.CopyPackage(31427)] = 90;
            pathToken[SelectionType.CopyPackage(40693)] = 91;
            pathToken[SelectionType.CopyPackage(31430)] = 91;
            pathToken[SelectionType.CopyPackage(40700)] = 92;
            pathToken[SelectionType.CopyPackage(31449)] = 92;
            pathToken[SelectionType.CopyPackage(40707)] = 93;
            pathToken[SelectionType.CopyPackage(31456)] = 93;
            pathToken[SelectionType.CopyPackage(40714)] = 94;
            pathToken[SelectionType.CopyPackage(31477)] = 94;
            // Code 95 has only one key, CopyPackage(31848), with no partner from the 40000 range.
            // The same argument is written again for codes 97, 109, 111, 112, 117 and 125. If
            // CopyPackage returns the same string for the same argument, each of those writes
            // replaces the previous one. The sequence 95, 97, 109, 111, 112, 117, 125 then ends
            // with that key mapped to 125.
            pathToken[SelectionType.CopyPackage(31848)] = 95;
            pathToken[SelectionType.CopyPackage(40723)] = 96;
            pathToken[SelectionType.CopyPackage(37822)] = 96;
            pathToken[SelectionType.CopyPackage(40730)] = 97;
            // Code 97 pairs CopyPackage(40730) with the repeated CopyPackage(31848) argument.
            // Under the overwrite rule, once the method completes, only the CopyPackage(40730) key
            // still reads back as 97.
            pathToken[SelectionType.CopyPackage(31848)] = 97;
            pathToken[SelectionType.CopyPackage(40737)] = 98;
            pathToken[SelectionType.CopyPackage(31861)] = 98;
            pathToken[SelectionType.CopyPackage(40744)] = 99;
            pathToken[SelectionType.CopyPackage(31569)] = 99;
            pathToken[SelectionType.CopyPackage(40751)] = 100;
            pathToken[SelectionType.CopyPackage(31890)] = 100;
            pathToken[SelectionType.CopyPackage(40758)] = 101;
            pathToken[SelectionType.CopyPackage(31971)] = 101;
            pathToken[SelectionType.CopyPackage(40765)] = 102;
            pathToken[SelectionType.CopyPackage(31768)] = 102;
            pathToken[SelectionType.CopyPackage(40774)] = 103;
            pathToken[SelectionType.CopyPackage(31781)] = 103;
            pathToken[SelectionType.CopyPackage(40781)] = 104;
            pathToken[SelectionType.CopyPackage(32058)] = 104;
            pathToken[SelectionType.CopyPackage(40790)] = 105;
            pathToken[SelectionType.CopyPackage(31988)] = 105;
            pathToken[SelectionType.CopyPackage(40797)] = 106;
            pathToken[SelectionType.CopyPackage(33082)] = 106;
            pathToken[SelectionType.CopyPackage(40804)] = 107;
            pathToken[SelectionType.CopyPackage(31689)] = 107;
            pathToken[SelectionType.CopyPackage(40811)] = 108;
            pathToken[SelectionType.CopyPackage(32290)] = 108;
            pathToken[SelectionType.CopyPackage(40818)] = 109;
            // Code 109 likewise pairs CopyPackage(40818) with CopyPackage(31848). The first key
            // keeps 109, while the shared key moves on to later values.
            pathToken[SelectionType.CopyPackage(31848)] = 109;
            // Codes 110 through 127 each get a single key and no partner from the 40000 range, one
            // line per code in ascending order. Several of these lines reuse CopyPackage(31848),
            // for codes 111, 112, 117 and 125. The dictionary can therefore end up with fewer
            // entries than there are assignment lines, and its Count is not the number of lines.
            pathToken[SelectionType.CopyPackage(33195)] = 110;
            // Codes 111 and 112 both use CopyPackage(31848) as their only key. With equal return
            // strings, the line for 112 immediately replaces 111, and later writes replace 112 in
            // turn, so neither value survives.
            pathToken[SelectionType.CopyPackage(31848)] = 111;
            pathToken[SelectionType.CopyPackage(31848)] = 112;
            pathToken[SelectionType.CopyPackage(31351)] = 113;
            pathToken[SelectionType.CopyPackage(30859)] = 114;
            pathToken[SelectionType.CopyPackage(31637)] = 115;
            pathToken[SelectionType.CopyPackage(31915)] = 116;
            // Code 117 again uses CopyPackage(31848) as its only key, so this write is also
            // replaced later, by the one for 125.
            pathToken[SelectionType.CopyPackage(31848)] = 117;
            pathToken[SelectionType.CopyPackage(31755)] = 118;
            pathToken[SelectionType.CopyPackage(32223)] = 119;
            pathToken[SelectionType.CopyPackage(32079)] = 120;
            pathToken[SelectionType.CopyPackage(32443)] = 121;
            pathToken[SelectionType.CopyPackage(33547)] = 122;
            pathToken[SelectionType.CopyPackage(31716)] = 123;
            pathToken[SelectionType.CopyPackage(32368)] = 124;
            // This is the last write with argument 31848 in the method, so it sets that key's
            // final value. Adding another line with the same argument further down would move the
            // key to that line's value, and code 125 would have no key of its own.
            pathToken[SelectionType.CopyPackage(31848)] = 125;
            pathToken[SelectionType.CopyPackage(33660)] = 126;
            pathToken[SelectionType.CopyPackage(33176)] = 127;
            // Code 128 is never assigned, so no key maps to it. The paired layout resumes at 129,
            // with a key from the 40000 range followed by a second key, and continues that way
            // through code 206.
            pathToken[SelectionType.CopyPackage(40825)] = 129;
            pathToken[SelectionType.CopyPackage(31498)] = 129;
            pathToken[SelectionType.CopyPackage(40834)] = 130;
            pathToken[SelectionType.CopyPackage(31519)] = 130;
            pathToken[SelectionType.CopyPackage(40843)] = 131;
            pathToken[SelectionType.CopyPackage(31528)] = 131;
            pathToken[SelectionType.CopyPackage(40852)] = 132;
            pathToken[SelectionType.CopyPackage(31597)] = 132;
            pathToken[SelectionType.CopyPackage(40861)] = 133;
            pathToken[SelectionType.CopyPackage(31562)] = 133;
            pathToken[SelectionType.CopyPackage(40870)] = 134;
            pathToken[SelectionType.CopyPackage(32548)] = 134;
            pathToken[SelectionType.CopyPackage(40879)] = 135;
            pathToken[SelectionType.CopyPackage(31582)] = 135;
            pathToken[SelectionType.CopyPackage(40888)] = 136;
            pathToken[SelectionType.CopyPackage(32133)] = 136;
            pathToken[SelectionType.CopyPackage(40897)] = 137;
            pathToken[SelectionType.CopyPackage(32724)] = 137;
            pathToken[SelectionType.CopyPackage(40906)] = 138;
            pathToken[SelectionType.CopyPackage(32241)] = 138;
            pathToken[SelectionType.CopyPackage(40915)] = 139;
            pathToken[SelectionType.CopyPackage(31662)] = 139;
            pathToken[SelectionType.CopyPackage(40924)] = 140;
            pathToken[SelectionType.CopyPackage(32417)] = 140;
            pathToken[SelectionType.CopyPackage(40933)] = 141;
            // This is the second use of CopyPackage(30957), first written for code 13. Because
            // this is the later write, the key ends up at 141 when both calls return equal
            // strings, and code 13 is then reachable only through CopyPackage(40149). Moving this
            // line above the earlier one would reverse that outcome.
            pathToken[SelectionType.CopyPackage(30957)] = 141;
            pathToken[SelectionType.CopyPackage(40942)] = 142;
            pathToken[SelectionType.CopyPackage(32641)] = 142;
            pathToken[SelectionType.CopyPackage(40951)] = 143;
            pathToken[SelectionType.CopyPackage(32090)] = 143;
            pathToken[SelectionType.CopyPackage(40960)] = 144;
            pathToken[SelectionType.CopyPackage(32567)] = 144;
            pathToken[SelectionType.CopyPackage(40969)] = 145;
            pathToken[SelectionType.CopyPackage(32484)] = 145;
            pathToken[SelectionType.CopyPackage(40978)] = 146;
            pathToken[SelectionType.CopyPackage(32618)] = 146;
            pathToken[SelectionType.CopyPackage(40987)] = 147;
            pathToken[SelectionType.CopyPackage(32697)] = 147;
            pathToken[SelectionType.CopyPackage(40996)] = 148;
            pathToken[SelectionType.CopyPackage(32047)] = 148;
            pathToken[SelectionType.CopyPackage(41005)] = 149;
            pathToken[SelectionType.CopyPackage(32438)] = 149;
            pathToken[SelectionType.CopyPackage(41014)] = 150;
            pathToken[SelectionType.CopyPackage(31829)] = 150;
            pathToken[SelectionType.CopyPackage(41023)] = 151;
            pathToken[SelectionType.CopyPackage(31800)] = 151;
            pathToken[SelectionType.CopyPackage(41032)] = 152;
            pathToken[SelectionType.CopyPackage(32159)] = 152;
            pathToken[SelectionType.CopyPackage(41041)] = 153;
            pathToken[SelectionType.CopyPackage(32394)] = 153;
            pathToken[SelectionType.CopyPackage(41050)] = 154;
            pathToken[SelectionType.CopyPackage(32295)] = 154;
            pathToken[SelectionType.CopyPackage(41059)] = 155;
            pathToken[SelectionType.CopyPackage(31942)] = 155;
            pathToken[SelectionType.CopyPackage(41068)] = 156;
            pathToken[SelectionType.CopyPackage(32514)] = 156;
            pathToken[SelectionType.CopyPackage(41077)] = 157;
            pathToken[SelectionType.CopyPackage(32469)] = 157;
            pathToken[SelectionType.CopyPackage(41086)] = 158;
            pathToken[SelectionType.CopyPackage(32591)] = 158;
            pathToken[SelectionType.CopyPackage(41095)] = 159;
            pathToken[SelectionType.CopyPackage(32011)] = 159;
            pathToken[SelectionType.CopyPackage(41104)] = 160;
            pathToken[SelectionType.CopyPackage(32798)] = 160;
            pathToken[SelectionType.CopyPackage(41122)] = 161;
            pathToken[SelectionType.CopyPackage(32756)] = 161;
            pathToken[SelectionType.CopyPackage(41131)] = 162;
            pathToken[SelectionType.CopyPackage(32822)] = 162;
            pathToken[SelectionType.CopyPackage(41140)] = 163;
            pathToken[SelectionType.CopyPackage(32779)] = 163;
            pathToken[SelectionType.CopyPackage(41149)] = 164;
            pathToken[SelectionType.CopyPackage(32811)] = 164;
            pathToken[SelectionType.CopyPackage(41158)] = 165;
            pathToken[SelectionType.CopyPackage(32236)] = 165;
            pathToken[SelectionType.CopyPackage(41167)] = 166;
            pathToken[SelectionType.CopyPackage(32835)] = 166;
            pathToken[SelectionType.CopyPackage(41176)] = 167;
            pathToken[SelectionType.CopyPackage(32907)] = 167;
            pathToken[SelectionType.CopyPackage(41185)] = 168;
            pathToken[SelectionType.CopyPackage(32852)] = 168;
            pathToken[SelectionType.CopyPackage(41194)] = 169;
            pathToken[SelectionType.CopyPackage(32865)] = 169;
            pathToken[SelectionType.CopyPackage(41203)] = 170;
            pathToken[SelectionType.CopyPackage(32888)] = 170;
            pathToken[SelectionType.CopyPackage(41212)] = 171;
            pathToken[SelectionType.CopyPackage(32975)] = 171;
            pathToken[SelectionType.CopyPackage(41221)] = 172;
            pathToken[SelectionType.CopyPackage(32920)] = 172;
            pathToken[SelectionType.CopyPackage(41230)] = 173;
            pathToken[SelectionType.CopyPackage(32933)] = 173;
            pathToken[SelectionType.CopyPackage(41239)] = 174;
            pathToken[SelectionType.CopyPackage(32956)] = 174;
            pathToken[SelectionType.CopyPackage(41248)] = 175;
            pathToken[SelectionType.CopyPackage(32462)] = 175;
            pathToken[SelectionType.CopyPackage(41257)] = 176;
            pathToken[SelectionType.CopyPackage(32988)] = 176;
            pathToken[SelectionType.CopyPackage(41266)] = 177;
            pathToken[SelectionType.CopyPackage(33056)] = 177;
            pathToken[SelectionType.CopyPackage(41275)] = 178;
            pathToken[SelectionType.CopyPackage(33001)] = 178;
            pathToken[SelectionType.CopyPackage(41284)] = 179;
            pathToken[SelectionType.CopyPackage(33014)] = 179;
            pathToken[SelectionType.CopyPackage(41293)] = 180;
            pathToken[SelectionType.CopyPackage(33069)] = 180;
            pathToken[SelectionType.CopyPackage(41302)] = 181;
            pathToken[SelectionType.CopyPackage(33037)] = 181;
            pathToken[SelectionType.CopyPackage(41311)] = 182;
            pathToken[SelectionType.CopyPackage(32680)] = 182;
            pathToken[SelectionType.CopyPackage(41320)] = 183;
            pathToken[SelectionType.CopyPackage(32277)] = 183;
            pathToken[SelectionType.CopyPackage(41329)] = 184;
            pathToken[SelectionType.CopyPackage(33150)] = 184;
            pathToken[SelectionType.CopyPackage(41338)] = 185;
            pathToken[SelectionType.CopyPackage(33095)] = 185;
            pathToken[SelectionType.CopyPackage(41347)] = 186;
            pathToken[SelectionType.CopyPackage(33108)] = 186;
            pathToken[SelectionType.CopyPackage(41356)] = 187;
            pathToken[SelectionType.CopyPackage(33131)] = 187;
            pathToken[SelectionType.CopyPackage(41365)] = 188;
            pathToken[SelectionType.CopyPackage(33163)] = 188;
            pathToken[SelectionType.CopyPackage(41374)] = 189;
            pathToken[SelectionType.CopyPackage(32503)] = 189;
            pathToken[SelectionType.CopyPackage(41383)] = 190;
            pathToken[SelectionType.CopyPackage(32373)] = 190;
            pathToken[SelectionType.CopyPackage(41392)] = 191;
            pathToken[SelectionType.CopyPackage(33263)] = 191;
            pathToken[SelectionType.CopyPackage(41401)] = 192;
            pathToken[SelectionType.CopyPackage(33208)] = 192;
            pathToken[SelectionType.CopyPackage(41410)] = 193;
            pathToken[SelectionType.CopyPackage(33221)] = 193;
            pathToken[SelectionType.CopyPackage(41419)] = 194;
            pathToken[SelectionType.CopyPackage(33287)] = 194;
            pathToken[SelectionType.CopyPackage(41428)] = 195;
            pathToken[SelectionType.CopyPackage(33244)] = 195;
            pathToken[SelectionType.CopyPackage(41437)] = 196;
            pathToken[SelectionType.CopyPackage(33276)] = 196;
            pathToken[SelectionType.CopyPackage(41446)] = 197;
            pathToken[SelectionType.CopyPackage(32320)] = 197;
            pathToken[SelectionType.CopyPackage(41455)] = 198;
            pathToken[SelectionType.CopyPackage(33300)] = 198;
            pathToken[SelectionType.CopyPackage(41464)] = 199;
            pathToken[SelectionType.CopyPackage(33372)] = 199;
            pathToken[SelectionType.CopyPackage(41473)] = 200;
            pathToken[SelectionType.CopyPackage(33317)] = 200;
            pathToken[SelectionType.CopyPackage(41482)] = 201;
            pathToken[SelectionType.CopyPackage(33330)] = 201;
            pathToken[SelectionType.CopyPackage(41491)] = 202;
            pathToken[SelectionType.CopyPackage(33353)] = 202;
            pathToken[SelectionType.CopyPackage(41500)] = 203;
            pathToken[SelectionType.CopyPackage(33440)] = 203;
            pathToken[SelectionType.CopyPackage(41509)] = 204;
            pathToken[SelectionType.CopyPackage(33385)] = 204;
            pathToken[SelectionType.CopyPackage(41518)] = 205;
            pathToken[SelectionType.CopyPackage(33398)] = 205;
            pathToken[SelectionType.CopyPackage(41527)] = 206;
            pathToken[SelectionType.CopyPackage(33421)] = 206;
            // Code 207 has a single key, CopyPackage(32673), with no partner from the 40000 range.
            // The paired pattern picks up again at 208 and runs through 221.
            pathToken[SelectionType.CopyPackage(32673)] = 207;
            pathToken[SelectionType.CopyPackage(41536)] = 208;
            pathToken[SelectionType.CopyPackage(33453)] = 208;
            pathToken[SelectionType.CopyPackage(41545)] = 209;
            pathToken[SelectionType.CopyPackage(33521)] = 209;
            pathToken[SelectionType.CopyPackage(41554)] = 210;
            pathToken[SelectionType.CopyPackage(33466)] = 210;
            pathToken[SelectionType.CopyPackage(41563)] = 211;
            pathToken[SelectionType.CopyPackage(33479)] = 211;
            pathToken[SelectionType.CopyPackage(41572)] = 212;
            pathToken[SelectionType.CopyPackage(33534)] = 212;
            pathToken[SelectionType.CopyPackage(41581)] = 213;
            pathToken[SelectionType.CopyPackage(33502)] = 213;
            pathToken[SelectionType.CopyPackage(41590)] = 214;
            pathToken[SelectionType.CopyPackage(32535)] = 214;
            pathToken[SelectionType.CopyPackage(41599)] = 215;
            pathToken[SelectionType.CopyPackage(32355)] = 215;
            pathToken[SelectionType.CopyPackage(41608)] = 216;
            pathToken[SelectionType.CopyPackage(33615)] = 216;
            pathToken[SelectionType.CopyPackage(41617)] = 217;
            pathToken[SelectionType.CopyPackage(33560)] = 217;
            pathToken[SelectionType.CopyPackage(41626)] = 218;
            pathToken[SelectionType.CopyPackage(33573)] = 218;
            pathToken[SelectionType.CopyPackage(41635)] = 219;
            pathToken[SelectionType.CopyPackage(33596)] = 219;
            pathToken[SelectionType.CopyPackage(41644)] = 220;
            pathToken[SelectionType.CopyPackage(33628)] = 220;
            pathToken[SelectionType.CopyPackage(41653)] = 221;
            pathToken[SelectionType.CopyPackage(32580)] = 221;
            // The final entry, code 222, is the highest value in the table and has a single key.
            // After this line the dictionary holds every mapping above, with each repeated key
            // resolved to its last value. A string not produced by any argument here is absent
            // from the table. A reader using the indexer would get KeyNotFoundException for it,
            // and one using TryGetValue would get false.
            pathToken[SelectionType.CopyPackage(33641)] = 222;
        }
    }
}
