/*
 * Builds two static lookup tables that map strings to small integer indices. Each method gets
 * every key from SelectionType.CopyPackage, called with a fixed integer argument, and pairs it
 * with an index from 0 to 222 in call order. ClearXmlFile fills valuesInstance and BuildPane fills
 * variableList, and the two use the same list of calls in the same order. Each method replaces its
 * field with a new dictionary rather than clearing the old one. Whoever reads either table must
 * call the matching method first, because neither method runs the other.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Android
{
    internal partial class SolutionAttribute : PackageDictionary
    {
        /// <summary>
        /// Rebuilds valuesInstance from scratch with 223 indexer assignments whose values run from
        /// 0 to 222 in the order written. Because it assigns through the indexer and not Add, a key
        /// that comes back a second time does not throw; its later value replaces the earlier one.
        /// So the finished table can hold fewer than 223 entries, and some indices in 0–222 may not
        /// appear among its values.
        /// </summary>
        private static void ClearXmlFile()
        {
            // A fresh dictionary goes into the field on every call, so entries from an earlier
            // call are dropped rather than merged. Any code still holding a reference to the old
            // dictionary keeps reading the old contents. The default string comparer for
            // Dictionary<string, int> is ordinal and case-sensitive, so keys that differ only in
            // case stay separate entries.
            valuesInstance = new Dictionary<string, int>();
            // Each line stores the string returned by CopyPackage for one argument as a key, with
            // the line's index as the value. If CopyPackage returns null, the Dictionary indexer
            // throws ArgumentNullException, and the table is left partly filled in the field,
            // because the dictionary was assigned before filling began.
            valuesInstance[SelectionType.CopyPackage(30750)] = 0;
            valuesInstance[SelectionType.CopyPackage(30761)] = 1;
            valuesInstance[SelectionType.CopyPackage(30774)] = 2;
            valuesInstance[SelectionType.CopyPackage(30791)] = 3;
            valuesInstance[SelectionType.CopyPackage(30812)] = 4;
            valuesInstance[SelectionType.CopyPackage(30825)] = 5;
            valuesInstance[SelectionType.CopyPackage(30840)] = 6;
            valuesInstance[SelectionType.CopyPackage(31614)] = 7;
            valuesInstance[SelectionType.CopyPackage(30880)] = 8;
            valuesInstance[SelectionType.CopyPackage(30899)] = 9;
            valuesInstance[SelectionType.CopyPackage(30920)] = 10;
            valuesInstance[SelectionType.CopyPackage(30937)] = 11;
            valuesInstance[SelectionType.CopyPackage(30946)] = 12;
            // Argument 30957 is passed here with index 13 and again further down with index 140.
            // If both calls return equal strings, the later assignment wins and the key ends with
            // value 140, so 13 would not be among the table's values.
            valuesInstance[SelectionType.CopyPackage(30957)] = 13;
            valuesInstance[SelectionType.CopyPackage(30970)] = 14;
            valuesInstance[SelectionType.CopyPackage(30983)] = 15;
            valuesInstance[SelectionType.CopyPackage(30994)] = 16;
            valuesInstance[SelectionType.CopyPackage(31003)] = 17;
            valuesInstance[SelectionType.CopyPackage(31010)] = 18;
            valuesInstance[SelectionType.CopyPackage(31017)] = 19;
            valuesInstance[SelectionType.CopyPackage(31028)] = 20;
            valuesInstance[SelectionType.CopyPackage(31037)] = 21;
            valuesInstance[SelectionType.CopyPackage(31046)] = 22;
            valuesInstance[SelectionType.CopyPackage(31053)] = 23;
            valuesInstance[SelectionType.CopyPackage(31064)] = 24;
            valuesInstance[SelectionType.CopyPackage(31075)] = 25;
            valuesInstance[SelectionType.CopyPackage(31084)] = 26;
            valuesInstance[SelectionType.CopyPackage(31095)] = 27;
            valuesInstance[SelectionType.CopyPackage(31114)] = 28;
            valuesInstance[SelectionType.CopyPackage(31123)] = 29;
            valuesInstance[SelectionType.CopyPackage(31134)] = 30;
            valuesInstance[SelectionType.CopyPackage(31149)] = 31;
            valuesInstance[SelectionType.CopyPackage(31166)] = 32;
            valuesInstance[SelectionType.CopyPackage(31171)] = 33;
            valuesInstance[SelectionType.CopyPackage(31174)] = 34;
            valuesInstance[SelectionType.CopyPackage(31177)] = 35;
            valuesInstance[SelectionType.CopyPackage(31180)] = 36;
            valuesInstance[SelectionType.CopyPackage(31183)] = 37;
            valuesInstance[SelectionType.CopyPackage(31186)] = 38;
            valuesInstance[SelectionType.CopyPackage(31189)] = 39;
            // Arguments 166 here and 163 further down are far below the surrounding range of
            // roughly 30680–37822. They are still passed to CopyPackage and stored the same way as
            // every other entry. Nothing in this method checks or orders the argument values; only
            // the index on the right-hand side is sequential.
            valuesInstance[SelectionType.CopyPackage(166)] = 40;
            valuesInstance[SelectionType.CopyPackage(31192)] = 41;
            valuesInstance[SelectionType.CopyPackage(31195)] = 42;
            valuesInstance[SelectionType.CopyPackage(31198)] = 43;
            valuesInstance[SelectionType.CopyPackage(31201)] = 44;
            valuesInstance[SelectionType.CopyPackage(31204)] = 45;
            valuesInstance[SelectionType.CopyPackage(31207)] = 46;
            valuesInstance[SelectionType.CopyPackage(31210)] = 47;
            valuesInstance[SelectionType.CopyPackage(31213)] = 48;
            valuesInstance[SelectionType.CopyPackage(31216)] = 49;
            valuesInstance[SelectionType.CopyPackage(31219)] = 50;
            valuesInstance[SelectionType.CopyPackage(31222)] = 51;
            valuesInstance[SelectionType.CopyPackage(31225)] = 52;
            valuesInstance[SelectionType.CopyPackage(31228)] = 53;
            // Index 54 continues the unbroken count. Each line's value is one more than the line
            // above it, from 0 at the first assignment to 222 at the last.
            valuesInstance[SelectionType.CopyPackage(163)] = 54;
            valuesInstance[SelectionType.CopyPackage(31231)] = 55;
            // Arguments 30680, 30683, 30686, 30689, 30692, 30695 and 30698 appear scattered among
            // indices 56 to 89, not in ascending order. The index each key receives depends only
            // on where its line sits in this method, not on the size of the argument.
            valuesInstance[SelectionType.CopyPackage(30680)] = 56;
            valuesInstance[SelectionType.CopyPackage(31234)] = 57;
            valuesInstance[SelectionType.CopyPackage(31237)] = 58;
            valuesInstance[SelectionType.CopyPackage(31240)] = 59;
            valuesInstance[SelectionType.CopyPackage(31263)] = 60;
            valuesInstance[SelectionType.CopyPackage(31282)] = 61;
            valuesInstance[SelectionType.CopyPackage(31307)] = 62;
            valuesInstance[SelectionType.CopyPackage(31330)] = 63;
            valuesInstance[SelectionType.CopyPackage(32036)] = 64;
            valuesInstance[SelectionType.CopyPackage(31370)] = 65;
            valuesInstance[SelectionType.CopyPackage(31373)] = 66;
            valuesInstance[SelectionType.CopyPackage(30689)] = 67;
            valuesInstance[SelectionType.CopyPackage(31376)] = 68;
            valuesInstance[SelectionType.CopyPackage(31379)] = 69;
            valuesInstance[SelectionType.CopyPackage(31382)] = 70;
            valuesInstance[SelectionType.CopyPackage(31385)] = 71;
            valuesInstance[SelectionType.CopyPackage(30698)] = 72;
            valuesInstance[SelectionType.CopyPackage(31388)] = 73;
            valuesInstance[SelectionType.CopyPackage(31391)] = 74;
            valuesInstance[SelectionType.CopyPackage(31394)] = 75;
            valuesInstance[SelectionType.CopyPackage(30686)] = 76;
            valuesInstance[SelectionType.CopyPackage(30683)] = 77;
            valuesInstance[SelectionType.CopyPackage(31397)] = 78;
            valuesInstance[SelectionType.CopyPackage(31400)] = 79;
            valuesInstance[SelectionType.CopyPackage(31403)] = 80;
            valuesInstance[SelectionType.CopyPackage(31406)] = 81;
            valuesInstance[SelectionType.CopyPackage(31409)] = 82;
            valuesInstance[SelectionType.CopyPackage(31412)] = 83;
            valuesInstance[SelectionType.CopyPackage(31415)] = 84;
            valuesInstance[SelectionType.CopyPackage(31418)] = 85;
            valuesInstance[SelectionType.CopyPackage(30692)] = 86;
            valuesInstance[SelectionType.CopyPackage(31421)] = 87;
            valuesInstance[SelectionType.CopyPackage(31424)] = 88;
            valuesInstance[SelectionType.CopyPackage(30695)] = 89;
            valuesInstance[SelectionType.CopyPackage(31427)] = 90;
            valuesInstance[SelectionType.CopyPackage(31430)] = 91;
            valuesInstance[SelectionType.CopyPackage(31449)] = 92;
            valuesInstance[SelectionType.CopyPackage(31456)] = 93;
            valuesInstance[SelectionType.CopyPackage(31477)] = 94;
            // Argument 31848 first appears here with index 95. It is passed again with indices 97,
            // 109, 111, 112, 117 and 125. If every call with 31848 returns equal strings, each
            // later line overwrites the value set before it, and the key ends at 125.
            valuesInstance[SelectionType.CopyPackage(31848)] = 95;
            // Argument 37822 is the largest in the list. It gets index 96 like any other entry,
            // since no range check is applied to the arguments.
            valuesInstance[SelectionType.CopyPackage(37822)] = 96;
            // Worked trace for the repeated argument: after this line, the key from 31848 would
            // map to 97, replacing the 95 stored two lines earlier. It then becomes 109, 111, 112,
            // 117 and finally 125 as the later lines run. Under that assumption, indices 95, 97,
            // 109, 111, 112 and 117 are not left as values anywhere in the table.
            valuesInstance[SelectionType.CopyPackage(31848)] = 97;
            valuesInstance[SelectionType.CopyPackage(31861)] = 98;
            valuesInstance[SelectionType.CopyPackage(31569)] = 99;
            valuesInstance[SelectionType.CopyPackage(31890)] = 100;
            valuesInstance[SelectionType.CopyPackage(31971)] = 101;
            valuesInstance[SelectionType.CopyPackage(31768)] = 102;
            valuesInstance[SelectionType.CopyPackage(31781)] = 103;
            valuesInstance[SelectionType.CopyPackage(32058)] = 104;
            valuesInstance[SelectionType.CopyPackage(31988)] = 105;
            valuesInstance[SelectionType.CopyPackage(33082)] = 106;
            valuesInstance[SelectionType.CopyPackage(31689)] = 107;
            valuesInstance[SelectionType.CopyPackage(32290)] = 108;
            // This line reassigns the key from 31848, under the same assumption of equal return
            // strings, so at this point it maps to 109. The key count does not grow here, because
            // the indexer updates the existing entry.
            valuesInstance[SelectionType.CopyPackage(31848)] = 109;
            valuesInstance[SelectionType.CopyPackage(33195)] = 110;
            valuesInstance[SelectionType.CopyPackage(31848)] = 111;
            valuesInstance[SelectionType.CopyPackage(31848)] = 112;
            valuesInstance[SelectionType.CopyPackage(31351)] = 113;
            valuesInstance[SelectionType.CopyPackage(30859)] = 114;
            valuesInstance[SelectionType.CopyPackage(31637)] = 115;
            valuesInstance[SelectionType.CopyPackage(31915)] = 116;
            // Another reassignment of the 31848 key, now to 117. Only the last such line, at index
            // 125, decides the value that remains once the method finishes.
            valuesInstance[SelectionType.CopyPackage(31848)] = 117;
            valuesInstance[SelectionType.CopyPackage(31755)] = 118;
            valuesInstance[SelectionType.CopyPackage(32223)] = 119;
            valuesInstance[SelectionType.CopyPackage(32079)] = 120;
            valuesInstance[SelectionType.CopyPackage(32443)] = 121;
            valuesInstance[SelectionType.CopyPackage(33547)] = 122;
            valuesInstance[SelectionType.CopyPackage(31716)] = 123;
            valuesInstance[SelectionType.CopyPackage(32368)] = 124;
            // This is the last line that passes 31848, so if all its calls return equal strings,
            // the key keeps the value 125. Counting the six overwrites for 31848 and the one for
            // 30957, the table would hold at most 216 distinct keys, not 223. Any other coinciding
            // return values would lower that further.
            valuesInstance[SelectionType.CopyPackage(31848)] = 125;
            valuesInstance[SelectionType.CopyPackage(33660)] = 126;
            valuesInstance[SelectionType.CopyPackage(33176)] = 127;
            valuesInstance[SelectionType.CopyPackage(31498)] = 128;
            valuesInstance[SelectionType.CopyPackage(31519)] = 129;
            valuesInstance[SelectionType.CopyPackage(31528)] = 130;
            valuesInstance[SelectionType.CopyPackage(31597)] = 131;
            valuesInstance[SelectionType.CopyPackage(31562)] = 132;
            valuesInstance[SelectionType.CopyPackage(32548)] = 133;
            valuesInstance[SelectionType.CopyPackage(31582)] = 134;
            valuesInstance[SelectionType.CopyPackage(32133)] = 135;
            valuesInstance[SelectionType.CopyPackage(32724)] = 136;
            valuesInstance[SelectionType.CopyPackage(32241)] = 137;
            valuesInstance[SelectionType.CopyPackage(31662)] = 138;
            valuesInstance[SelectionType.CopyPackage(32417)] = 139;
            // Second use of argument 30957, which first appeared with index 13. Under equal return
            // strings, the key now ends at 140, and looking up that key gives 140, not 13.
            valuesInstance[SelectionType.CopyPackage(30957)] = 140;
            valuesInstance[SelectionType.CopyPackage(32641)] = 141;
            valuesInstance[SelectionType.CopyPackage(32090)] = 142;
            valuesInstance[SelectionType.CopyPackage(32567)] = 143;
            valuesInstance[SelectionType.CopyPackage(32484)] = 144;
            valuesInstance[SelectionType.CopyPackage(32618)] = 145;
            valuesInstance[SelectionType.CopyPackage(32697)] = 146;
            valuesInstance[SelectionType.CopyPackage(32047)] = 147;
            valuesInstance[SelectionType.CopyPackage(32438)] = 148;
            valuesInstance[SelectionType.CopyPackage(31829)] = 149;
            valuesInstance[SelectionType.CopyPackage(31800)] = 150;
            valuesInstance[SelectionType.CopyPackage(32159)] = 151;
            valuesInstance[SelectionType.CopyPackage(32394)] = 152;
            valuesInstance[SelectionType.CopyPackage(32295)] = 153;
            valuesInstance[SelectionType.CopyPackage(31942)] = 154;
            valuesInstance[SelectionType.CopyPackage(32514)] = 155;
            valuesInstance[SelectionType.CopyPackage(32469)] = 156;
            valuesInstance[SelectionType.CopyPackage(32591)] = 157;
            valuesInstance[SelectionType.CopyPackage(32011)] = 158;
            valuesInstance[SelectionType.CopyPackage(32798)] = 159;
            valuesInstance[SelectionType.CopyPackage(32743)] = 160;
            valuesInstance[SelectionType.CopyPackage(32756)] = 161;
            valuesInstance[SelectionType.CopyPackage(32822)] = 162;
            valuesInstance[SelectionType.CopyPackage(32779)] = 163;
            valuesInstance[SelectionType.CopyPackage(32811)] = 164;
            valuesInstance[SelectionType.CopyPackage(32236)] = 165;
            valuesInstance[SelectionType.CopyPackage(32835)] = 166;
            valuesInstance[SelectionType.CopyPackage(32907)] = 167;
            valuesInstance[SelectionType.CopyPackage(32852)] = 168;
            valuesInstance[SelectionType.CopyPackage(32865)] = 169;
            valuesInstance[SelectionType.CopyPackage(32888)] = 170;
            valuesInstance[SelectionType.CopyPackage(32975)] = 171;
            valuesInstance[SelectionType.CopyPackage(32920)] = 172;
            valuesInstance[SelectionType.CopyPackage(32933)] = 173;
            valuesInstance[SelectionType.CopyPackage(32956)] = 174;
            valuesInstance[SelectionType.CopyPackage(32462)] = 175;
            valuesInstance[SelectionType.CopyPackage(32988)] = 176;
            valuesInstance[SelectionType.CopyPackage(33056)] = 177;
            valuesInstance[SelectionType.CopyPackage(33001)] = 178;
            valuesInstance[SelectionType.CopyPackage(33014)] = 179;
            valuesInstance[SelectionType.CopyPackage(33069)] = 180;
            valuesInstance[SelectionType.CopyPackage(33037)] = 181;
            valuesInstance[SelectionType.CopyPackage(32680)] = 182;
            valuesInstance[SelectionType.CopyPackage(32277)] = 183;
            valuesInstance[SelectionType.CopyPackage(33150)] = 184;
            valuesInstance[SelectionType.CopyPackage(33095)] = 185;
            valuesInstance[SelectionType.CopyPackage(33108)] = 186;
            valuesInstance[SelectionType.CopyPackage(33131)] = 187;
            valuesInstance[SelectionType.CopyPackage(33163)] = 188;
            valuesInstance[SelectionType.CopyPackage(32503)] = 189;
            valuesInstance[SelectionType.CopyPackage(32373)] = 190;
            valuesInstance[SelectionType.CopyPackage(33263)] = 191;
            valuesInstance[SelectionType.CopyPackage(33208)] = 192;
            valuesInstance[SelectionType.CopyPackage(33221)] = 193;
            valuesInstance[SelectionType.CopyPackage(33287)] = 194;
            valuesInstance[SelectionType.CopyPackage(33244)] = 195;
            valuesInstance[SelectionType.CopyPackage(33276)] = 196;
            valuesInstance[SelectionType.CopyPackage(32320)] = 197;
            valuesInstance[SelectionType.CopyPackage(33300)] = 198;
            valuesInstance[SelectionType.CopyPackage(33372)] = 199;
            valuesInstance[SelectionType.CopyPackage(33317)] = 200;
            valuesInstance[SelectionType.CopyPackage(33330)] = 201;
            valuesInstance[SelectionType.CopyPackage(33353)] = 202;
            valuesInstance[SelectionType.CopyPackage(33440)] = 203;
            valuesInstance[SelectionType.CopyPackage(33385)] = 204;
            valuesInstance[SelectionType.CopyPackage(33398)] = 205;
            valuesInstance[SelectionType.CopyPackage(33421)] = 206;
            valuesInstance[SelectionType.CopyPackage(32673)] = 207;
            valuesInstance[SelectionType.CopyPackage(33453)] = 208;
            valuesInstance[SelectionType.CopyPackage(33521)] = 209;
            valuesInstance[SelectionType.CopyPackage(33466)] = 210;
            valuesInstance[SelectionType.CopyPackage(33479)] = 211;
            valuesInstance[SelectionType.CopyPackage(33534)] = 212;
            valuesInstance[SelectionType.CopyPackage(33502)] = 213;
            valuesInstance[SelectionType.CopyPackage(32535)] = 214;
            valuesInstance[SelectionType.CopyPackage(32355)] = 215;
            valuesInstance[SelectionType.CopyPackage(33615)] = 216;
            valuesInstance[SelectionType.CopyPackage(33560)] = 217;
            valuesInstance[SelectionType.CopyPackage(33573)] = 218;
            valuesInstance[SelectionType.CopyPackage(33596)] = 219;
            valuesInstance[SelectionType.CopyPackage(33628)] = 220;
            valuesInstance[SelectionType.CopyPackage(32580)] = 221;
            // Final entry, index 222. The largest value stored is therefore 222, whatever the
            // number of distinct keys, because values are assigned in strictly increasing order.
            valuesInstance[SelectionType.CopyPackage(33641)] = 222;
        }


        /// <summary>
        /// Rebuilds variableList in the same way ClearXmlFile rebuilds valuesInstance, with the
        /// same arguments in the same order and the same indices. The two dictionaries are separate
        /// objects, so changing one does not affect the other. The overwrite behaviour for repeated
        /// keys and the possible drop below 223 entries apply here as well.
        /// </summary>
        private static void BuildPane()
        {
            // Replaces the field with a new dictionary on every call. Anything that cached the
            // previous dictionary keeps its old contents, and the new table is visible through the
            // field while it is still being filled.
            variableList = new Dictionary<string, int>();
            // Keys and values here match the first line of ClearXmlFile, so a key looked up in
            // both tables yields the same index, provided CopyPackage returns equal strings for
            // equal arguments.
            variableList[SelectionType.CopyPackage(30750)] = 0;
            variableList[SelectionType.CopyPackage(30761)] = 1;
            variableList[SelectionType.CopyPackage(30774)] = 2;
            variableList[SelectionType.CopyPackage(30791)] = 3;
            variableList[SelectionType.CopyPackage(30812)] = 4;
            variableList[SelectionType.CopyPackage(30825)] = 5;
            variableList[SelectionType.CopyPackage(30840)] = 6;
            variableList[SelectionType.CopyPackage(31614)] = 7;
            variableList[SelectionType.CopyPackage(30880)] = 8;
            variableList[SelectionType.CopyPackage(30899)] = 9;
            variableList[SelectionType.CopyPackage(30920)] = 10;
            variableList[SelectionType.CopyPackage(30937)] = 11;
            variableList[SelectionType.CopyPackage(30946)] = 12;
            // Argument 30957 with index 13. Its later repeat, with index 140, overwrites this
            // value when both calls return equal strings, just as in valuesInstance.
            variableList[SelectionType.CopyPackage(30957)] = 13;
            variableList[SelectionType.CopyPackage(30970)] = 14;
            variableList[SelectionType.CopyPackage(30983)] = 15;
            variableList[SelectionType.CopyPackage(30994)] = 16;
            variableList[SelectionType.CopyPackage(31003)] = 17;
            variableList[SelectionType.CopyPackage(31010)] = 18;
            variableList[SelectionType.CopyPackage(31017)] = 19;
            variableList[SelectionType.CopyPackage(31028)] = 20;
            variableList[SelectionType.CopyPackage(31037)] = 21;
            variableList[SelectionType.CopyPackage(31046)] = 22;
            variableList[SelectionType.CopyPackage(31053)] = 23;
            variableList[SelectionType.CopyPackage(31064)] = 24;
            variableList[SelectionType.CopyPackage(31075)] = 25;
            variableList[SelectionType.CopyPackage(31084)] = 26;
            variableList[SelectionType.CopyPackage(31095)] = 27;
            variableList[SelectionType.CopyPackage(31114)] = 28;
            variableList[SelectionType.CopyPackage(31123)] = 29;
            variableList[SelectionType.CopyPackage(31134)] = 30;
            variableList[SelectionType.CopyPackage(31149)] = 31;
            variableList[SelectionType.CopyPackage(31166)] = 32;
            variableList[SelectionType.CopyPackage(31171)] = 33;
            variableList[SelectionType.CopyPackage(31174)] = 34;
            variableList[SelectionType.CopyPackage(31177)] = 35;
            variableList[SelectionType.CopyPackage(31180)] = 36;
            variableList[SelectionType.CopyPackage(31183)] = 37;
            variableList[SelectionType.CopyPackage(31186)] = 38;
            variableList[SelectionType.CopyPackage(31189)] = 39;
            variableList[SelectionType.CopyPackage(166)] = 40;
            variableList[SelectionType.CopyPackage(31192)] = 41;
            variableList[SelectionType.CopyPackage(31195)] = 42;
            variableList[SelectionType.CopyPackage(31198)] = 43;
            variableList[SelectionType.CopyPackage(31201)] = 44;
            variableList[SelectionType.CopyPackage(31204)] = 45;
            variableList[SelectionType.CopyPackage(31207)] = 46;
            variableList[SelectionType.CopyPackage(31210)] = 47;
            variableList[SelectionType.CopyPackage(31213)] = 48;
            variableList[SelectionType.CopyPackage(31216)] = 49;
            variableList[SelectionType.CopyPackage(31219)] = 50;
            variableList[SelectionType.CopyPackage(31222)] = 51;
            variableList[SelectionType.CopyPackage(31225)] = 52;
            variableList[SelectionType.CopyPackage(31228)] = 53;
            variableList[SelectionType.CopyPackage(163)] = 54;
            variableList[SelectionType.CopyPackage(31231)] = 55;
            variableList[SelectionType.CopyPackage(30680)] = 56;
            variableList[SelectionType.CopyPackage(31234)] = 57;
            variableList[SelectionType.CopyPackage(31237)] = 58;
            variableList[SelectionType.CopyPackage(31240)] = 59;
            variableList[SelectionType.CopyPackage(31263)] = 60;
            variableList[SelectionType.CopyPackage(31282)] = 61;
            variableList[SelectionType.CopyPackage(31307)] = 62;
            variableList[SelectionType.CopyPackage(31330)] = 63;
            variableList[SelectionType.CopyPackage(32036)] = 64;
            variableList[SelectionType.CopyPackage(31370)] = 65;
            variableList[SelectionType.CopyPackage(31373)] = 66;
            variableList[SelectionType.CopyPackage(30689)] = 67;
            variableList[SelectionType.CopyPackage(31376)] = 68;
            variableList[SelectionType.CopyPackage(31379)] = 69;
            variableList[SelectionType.CopyPackage(31382)] = 70;
            variableList[SelectionType.CopyPackage(31385)] = 71;
            variableList[SelectionType.CopyPackage(30698)] = 72;
            variableList[SelectionType.CopyPackage(31388)] = 73;
            variableList[SelectionType.CopyPackage(31391)] = 74;
            variableList[SelectionType.CopyPackage(31394)] = 75;
            variableList[SelectionType.CopyPackage(30686)] = 76;
            variableList[SelectionType.CopyPackage(30683)] = 77;
            variableList[SelectionType.CopyPackage(31397)] = 78;
            variableList[SelectionType.CopyPackage(31400)] = 79;
            variableList[SelectionType.CopyPackage(31403)] = 80;
            variableList[SelectionType.CopyPackage(31406)] = 81;
            variableList[SelectionType.CopyPackage(31409)] = 82;
            variableList[SelectionType.CopyPackage(31412)] = 83;
            variableList[SelectionType.CopyPackage(31415)] = 84;
            variableList[SelectionType.CopyPackage(31418)] = 85;
            variableList[SelectionType.CopyPackage(30692)] = 86;
            variableList[SelectionType.CopyPackage(31421)] = 87;
            variableList[SelectionType.CopyPackage(31424)] = 88;
            variableList[SelectionType.CopyPackage(30695)] = 89;
            variableList[SelectionType.CopyPackage(31427)] = 90;
            variableList[SelectionType.CopyPackage(31430)] = 91;
            variableList[SelectionType.CopyPackage(31449)] = 92;
            variableList[SelectionType.CopyPackage(31456)] = 93;
            variableList[SelectionType.CopyPackage(31477)] = 94;
            // First use here of 31848, with index 95. Its later repeats set 97, 109, 111, 112, 117
            // and 125 in turn, so 125 is what remains if the returned strings are equal.
            variableList[SelectionType.CopyPackage(31848)] = 95;
            variableList[SelectionType.CopyPackage(37822)] = 96;
            variableList[SelectionType.CopyPackage(31848)] = 97;
            variableList[SelectionType.CopyPackage(31861)] = 98;
            variableList[SelectionType.CopyPackage(31569)] = 99;
            variableList[SelectionType.CopyPackage(31890)] = 100;
            variableList[SelectionType.CopyPackage(31971)] = 101;
            variableList[SelectionType.CopyPackage(31768)] = 102;
            variableList[SelectionType.CopyPackage(31781)] = 103;
            variableList[SelectionType.CopyPackage(32058)] = 104;
            variableList[SelectionType.CopyPackage(31988)] = 105;
            variableList[SelectionType.CopyPackage(33082)] = 106;
            variableList[SelectionType.CopyPackage(31689)] = 107;
            variableList[SelectionType.CopyPackage(32290)] = 108;
            variableList[SelectionType.CopyPackage(31848)] = 109;
            variableList[SelectionType.CopyPackage(33195)] = 110;
            variableList[SelectionType.CopyPackage(31848)] = 111;
            variableList[SelectionType.CopyPackage(31848)] = 112;
            variableList[SelectionType.CopyPackage(31351)] = 113;
            variableList[SelectionType.CopyPackage(30859)] = 114;
            variableList[SelectionType.CopyPackage(31637)] = 115;
            variableList[SelectionType.CopyPackage(31915)] = 116;
            variableList[SelectionType.CopyPackage(31848)] = 117;
            variableList[SelectionType.CopyPackage(31755)] = 118;
            variableList[SelectionType.CopyPackage(32223)] = 119;
            variableList[SelectionType.CopyPackage(32079)] = 120;
            variableList[SelectionType.CopyPackage(32443)] = 121;
            variableList[SelectionType.CopyPackage(33547)] = 122;
            variableList[SelectionType.CopyPackage(31716)] = 123;
            variableList[SelectionType.CopyPackage(32368)] = 124;
            // Last use of 31848, setting its final value to 125. Any code that keeps variableList
            // and valuesInstance in step depends on both methods keeping these repeated lines in
            // the same positions.
            variableList[SelectionType.CopyPackage(31848)] = 125;
            variableList[SelectionType.CopyPackage(33660)] = 126;
            variableList[SelectionType.CopyPackage(33176)] = 127;
            variableList[SelectionType.CopyPackage(31498)] = 128;
            variableList[SelectionType.CopyPackage(31519)] = 129;
            variableList[SelectionType.CopyPackage(31528)] = 130;
            variableList[SelectionType.CopyPackage(31597)] = 131;
            variableList[SelectionType.CopyPackage(31562)] = 132;
            variableList[SelectionType.CopyPackage(32548)] = 133;
            variableList[SelectionType.CopyPackage(31582)] = 134;
            variableList[SelectionType.CopyPackage(32133)] = 135;
            variableList[SelectionType.CopyPackage(32724)] = 136;
            variableList[SelectionType.CopyPackage(32241)] = 137;
            variableList[SelectionType.CopyPackage(31662)] = 138;
            variableList[SelectionType.CopyPackage(32417)] = 139;
            // Second use of 30957, so its key ends with value 140 here, matching valuesInstance.
            variableList[SelectionType.CopyPackage(30957)] = 140;
            variableList[SelectionType.CopyPackage(32641)] = 141;
            variableList[SelectionType.CopyPackage(32090)] = 142;
            variableList[SelectionType.CopyPackage(32567)] = 143;
            variableList[SelectionType.CopyPackage(32484)] = 144;
            variableList[SelectionType.CopyPackage(32618)] = 145;
            variableList[SelectionType.CopyPackage(32697)] = 146;
            variableList[SelectionType.CopyPackage(32047)] = 147;
            variableList[SelectionType.CopyPackage(32438)] = 148;
            variableList[SelectionType.CopyPackage(31829)] = 149;
            variableList[SelectionType.CopyPackage(31800)] = 150;
            variableList[SelectionType.CopyPackage(32159)] = 151;
            variableList[SelectionType.CopyPackage(32394)] = 152;
            variableList[SelectionType.CopyPackage(32295)] = 153;
            variableList[SelectionType.CopyPackage(31942)] = 154;
            variableList[SelectionType.CopyPackage(32514)] = 155;
            variableList[SelectionType.CopyPackage(32469)] = 156;
            variableList[SelectionType.CopyPackage(32591)] = 157;
            variableList[SelectionType.CopyPackage(32011)] = 158;
            variableList[SelectionType.CopyPackage(32798)] = 159;
            variableList[SelectionType.CopyPackage(32743)] = 160;
            variableList[SelectionType.CopyPackage(32756)] = 161;
            variableList[SelectionType.CopyPackage(32822)] = 162;
            variableList[SelectionType.CopyPackage(32779)] = 163;
            variableList[SelectionType.CopyPackage(32811)] = 164;
            variableList[SelectionType.CopyPackage(32236)] = 165;
            variableList[SelectionType.CopyPackage(32835)] = 166;
            variableList[SelectionType.CopyPackage(32907)] = 167;
            variableList[SelectionType.CopyPackage(32852)] = 168;
            variableList[SelectionType.CopyPackage(32865)] = 169;
            variableList[SelectionType.CopyPackage(32888)] = 170;
            variableList[SelectionType.CopyPackage(32975)] = 171;
            variableList[SelectionType.CopyPackage(32920)] = 172;
            variableList[SelectionType.CopyPackage(32933)] = 173;
            variableList[SelectionType.CopyPackage(32956)] = 174;
            variableList[SelectionType.CopyPackage(32462)] = 175;
            variableList[SelectionType.CopyPackage(32988)] = 176;
            variableList[SelectionType.CopyPackage(33056)] = 177;
            variableList[SelectionType.CopyPackage(33001)] = 178;
            variableList[SelectionType.CopyPackage(33014)] = 179;
            variableList[SelectionType.CopyPackage(33069)] = 180;
            variableList[SelectionType.CopyPackage(33037)] = 181;
            variableList[SelectionType.CopyPackage(32680)] = 182;
            variableList[SelectionType.CopyPackage(32277)] = 183;
            variableList[SelectionType.CopyPackage(33150)] = 184;
            variableList[SelectionType.CopyPackage(33095)] = 185;
            variableList[SelectionType.CopyPackage(33108)] = 186;
            variableList[SelectionType.CopyPackage(33131)] = 187;
            variableList[SelectionType.CopyPackage(33163)] = 188;
            variableList[SelectionType.CopyPackage(32503)] = 189;
            variableList[SelectionType.CopyPackage(32373)] = 190;
            variableList[SelectionType.CopyPackage(33263)] = 191;
            variableList[SelectionType.CopyPackage(33208)] = 192;
            variableList[SelectionType.CopyPackage(33221)] = 193;
            variableList[SelectionType.CopyPackage(33287)] = 194;
            variableList[SelectionType.CopyPackage(33244)] = 195;
            variableList[SelectionType.CopyPackage(33276)] = 196;
            variableList[SelectionType.CopyPackage(32320)] = 197;
            variableList[SelectionType.CopyPackage(33300)] = 198;
            variableList[SelectionType.CopyPackage(33372)] = 199;
            variableList[SelectionType.CopyPackage(33317)] = 200;
            variableList[SelectionType.CopyPackage(33330)] = 201;
            variableList[SelectionType.CopyPackage(33353)] = 202;
            variableList[SelectionType.CopyPackage(33440)] = 203;
            variableList[SelectionType.CopyPackage(33385)] = 204;
            variableList[SelectionType.CopyPackage(33398)] = 205;
            variableList[SelectionType.CopyPackage(33421)] = 206;
            variableList[SelectionType.CopyPackage(32673)] = 207;
            variableList[SelectionType.CopyPackage(33453)] = 208;
            variableList[SelectionType.CopyPackage(33521)] = 209;
            variableList[SelectionType.CopyPackage(33466)] = 210;
            variableList[SelectionType.CopyPackage(33479)] = 211;
            variableList[SelectionType.CopyPackage(33534)] = 212;
            variableList[SelectionType.CopyPackage(33502)] = 213;
            variableList[SelectionType.CopyPackage(32535)] = 214;
            variableList[SelectionType.CopyPackage(32355)] = 215;
            variableList[SelectionType.CopyPackage(33615)] = 216;
            variableList[SelectionType.CopyPackage(33560)] = 217;
            variableList[SelectionType.CopyPackage(33573)] = 218;
            variableList[SelectionType.CopyPackage(33596)] = 219;
            variableList[SelectionType.CopyPackage(33628)] = 220;
            variableList[SelectionType.CopyPackage(32580)] = 221;
            // Last entry, index 222, the same as the final entry of ClearXmlFile. Adding a line to
            // only one of the two methods would make the tables disagree for that key.
            variableList[SelectionType.CopyPackage(33641)] = 222;
        }
    }
}
