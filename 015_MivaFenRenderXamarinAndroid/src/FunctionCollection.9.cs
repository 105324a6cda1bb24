/*
 * Builds a static lookup from strings, each produced by ConfigSerializer.FormatMethod from an
 * integer argument, to consecutive integer codes from 0 to 222. The single method runs in
 * statement order, so when two statements yield the same key, the later value is the one that
 * stays. Nothing is returned: the filled dictionary is left in the static reasonHandle field of
 * the partial FunctionCollection class. The file has no other members.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class FunctionCollection : XmlFileSerializer
    {
        /// <summary>
        /// Fills reasonHandle with a fresh table. Each statement calls FormatMethod once with its
        /// literal argument and stores the literal code beside it, so a later read such as
        /// reasonHandle[FormatMethod(30812)] gives 2. Nothing is returned, so the table is only
        /// reachable through the field. Running it again builds the same table over again from
        /// scratch.
        /// </summary>
        static void  LoadActivator()
        {
            // A new dictionary replaces whatever the field held before, so entries from an earlier
            // call don't carry over. Keys use the default string comparer, which is ordinal and
            // case-sensitive: two strings that differ only in letter case count as separate keys.
            reasonHandle = new Dictionary<string, int>();
            // The indexer setter adds a missing key or overwrites an existing one, so repeated
            // keys never throw here as Add would. A null string from FormatMethod would make the
            // setter throw ArgumentNullException and leave the table partly filled. Each value is
            // a hand-written literal, one more than the statement before. Adding a statement means
            // choosing its number by hand, and reusing a number gives two keys the same code.
            reasonHandle[ConfigSerializer.FormatMethod(30788)] = 0;
            reasonHandle[ConfigSerializer.FormatMethod(30799)] = 1;
            reasonHandle[ConfigSerializer.FormatMethod(30812)] = 2;
            reasonHandle[ConfigSerializer.FormatMethod(30829)] = 3;
            reasonHandle[ConfigSerializer.FormatMethod(30850)] = 4;
            reasonHandle[ConfigSerializer.FormatMethod(30863)] = 5;
            reasonHandle[ConfigSerializer.FormatMethod(30878)] = 6;
            // Codes follow statement order, not the size of the argument. Here 31673 gets 7, while
            // the smaller 30918 on the next statement gets 8, and 30897 only gets its code at 114.
            reasonHandle[ConfigSerializer.FormatMethod(31673)] = 7;
            reasonHandle[ConfigSerializer.FormatMethod(30918)] = 8;
            reasonHandle[ConfigSerializer.FormatMethod(30937)] = 9;
            reasonHandle[ConfigSerializer.FormatMethod(30958)] = 10;
            reasonHandle[ConfigSerializer.FormatMethod(30975)] = 11;
            reasonHandle[ConfigSerializer.FormatMethod(30984)] = 12;
            reasonHandle[ConfigSerializer.FormatMethod(30995)] = 13;
            reasonHandle[ConfigSerializer.FormatMethod(31008)] = 14;
            reasonHandle[ConfigSerializer.FormatMethod(31021)] = 15;
            reasonHandle[ConfigSerializer.FormatMethod(31032)] = 16;
            reasonHandle[ConfigSerializer.FormatMethod(31041)] = 17;
            reasonHandle[ConfigSerializer.FormatMethod(31048)] = 18;
            reasonHandle[ConfigSerializer.FormatMethod(31055)] = 19;
            reasonHandle[ConfigSerializer.FormatMethod(31066)] = 20;
            reasonHandle[ConfigSerializer.FormatMethod(31075)] = 21;
            reasonHandle[ConfigSerializer.FormatMethod(31084)] = 22;
            reasonHandle[ConfigSerializer.FormatMethod(31091)] = 23;
            reasonHandle[ConfigSerializer.FormatMethod(31102)] = 24;
            reasonHandle[ConfigSerializer.FormatMethod(31113)] = 25;
            reasonHandle[ConfigSerializer.FormatMethod(31122)] = 26;
            reasonHandle[ConfigSerializer.FormatMethod(31133)] = 27;
            reasonHandle[ConfigSerializer.FormatMethod(31152)] = 28;
            reasonHandle[ConfigSerializer.FormatMethod(31161)] = 29;
            reasonHandle[ConfigSerializer.FormatMethod(31172)] = 30;
            reasonHandle[ConfigSerializer.FormatMethod(31187)] = 31;
            reasonHandle[ConfigSerializer.FormatMethod(31204)] = 32;
            // From here through 31281, most arguments step by 3 (31209, 31212, 31215, ...), and
            // their codes step by 1, from 33 upward.
            reasonHandle[ConfigSerializer.FormatMethod(31209)] = 33;
            reasonHandle[ConfigSerializer.FormatMethod(31212)] = 34;
            reasonHandle[ConfigSerializer.FormatMethod(31215)] = 35;
            reasonHandle[ConfigSerializer.FormatMethod(31218)] = 36;
            reasonHandle[ConfigSerializer.FormatMethod(31221)] = 37;
            reasonHandle[ConfigSerializer.FormatMethod(31224)] = 38;
            reasonHandle[ConfigSerializer.FormatMethod(31227)] = 39;
            // The argument 166 sits far below its neighbours, but it is handled like any other
            // statement and gets code 40. Its place in the sequence alone decides the code.
            reasonHandle[ConfigSerializer.FormatMethod(166)] = 40;
            reasonHandle[ConfigSerializer.FormatMethod(31230)] = 41;
            reasonHandle[ConfigSerializer.FormatMethod(31233)] = 42;
            reasonHandle[ConfigSerializer.FormatMethod(31236)] = 43;
            reasonHandle[ConfigSerializer.FormatMethod(31239)] = 44;
            reasonHandle[ConfigSerializer.FormatMethod(31242)] = 45;
            reasonHandle[ConfigSerializer.FormatMethod(31245)] = 46;
            reasonHandle[ConfigSerializer.FormatMethod(31248)] = 47;
            reasonHandle[ConfigSerializer.FormatMethod(31251)] = 48;
            reasonHandle[ConfigSerializer.FormatMethod(31254)] = 49;
            reasonHandle[ConfigSerializer.FormatMethod(31257)] = 50;
            reasonHandle[ConfigSerializer.FormatMethod(31260)] = 51;
            reasonHandle[ConfigSerializer.FormatMethod(31263)] = 52;
            reasonHandle[ConfigSerializer.FormatMethod(31266)] = 53;
            // Like 166 above, the small argument 163 gets its code, 54, from its position alone.
            reasonHandle[ConfigSerializer.FormatMethod(163)] = 54;
            reasonHandle[ConfigSerializer.FormatMethod(31269)] = 55;
            reasonHandle[ConfigSerializer.FormatMethod(31272)] = 56;
            reasonHandle[ConfigSerializer.FormatMethod(31275)] = 57;
            reasonHandle[ConfigSerializer.FormatMethod(31278)] = 58;
            reasonHandle[ConfigSerializer.FormatMethod(31281)] = 59;
            reasonHandle[ConfigSerializer.FormatMethod(31304)] = 60;
            reasonHandle[ConfigSerializer.FormatMethod(31323)] = 61;
            reasonHandle[ConfigSerializer.FormatMethod(31348)] = 62;
            reasonHandle[ConfigSerializer.FormatMethod(31371)] = 63;
            // 32095 falls between 31371 and 31411 in statement order, so it receives 64 even
            // though its argument is larger than many later ones.
            reasonHandle[ConfigSerializer.FormatMethod(32095)] = 64;
            reasonHandle[ConfigSerializer.FormatMethod(31411)] = 65;
            reasonHandle[ConfigSerializer.FormatMethod(31414)] = 66;
            reasonHandle[ConfigSerializer.FormatMethod(31417)] = 67;
            reasonHandle[ConfigSerializer.FormatMethod(31420)] = 68;
            reasonHandle[ConfigSerializer.FormatMethod(31423)] = 69;
            reasonHandle[ConfigSerializer.FormatMethod(31426)] = 70;
            reasonHandle[ConfigSerializer.FormatMethod(31429)] = 71;
            reasonHandle[ConfigSerializer.FormatMethod(31432)] = 72;
            reasonHandle[ConfigSerializer.FormatMethod(31435)] = 73;
            reasonHandle[ConfigSerializer.FormatMethod(31438)] = 74;
            reasonHandle[ConfigSerializer.FormatMethod(31441)] = 75;
            reasonHandle[ConfigSerializer.FormatMethod(31444)] = 76;
            reasonHandle[ConfigSerializer.FormatMethod(31447)] = 77;
            reasonHandle[ConfigSerializer.FormatMethod(31450)] = 78;
            reasonHandle[ConfigSerializer.FormatMethod(31453)] = 79;
            reasonHandle[ConfigSerializer.FormatMethod(31456)] = 80;
            reasonHandle[ConfigSerializer.FormatMethod(31459)] = 81;
            reasonHandle[ConfigSerializer.FormatMethod(31462)] = 82;
            reasonHandle[ConfigSerializer.FormatMethod(31465)] = 83;
            reasonHandle[ConfigSerializer.FormatMethod(31468)] = 84;
            reasonHandle[ConfigSerializer.FormatMethod(31471)] = 85;
            reasonHandle[ConfigSerializer.FormatMethod(31474)] = 86;
            reasonHandle[ConfigSerializer.FormatMethod(31477)] = 87;
            reasonHandle[ConfigSerializer.FormatMethod(31480)] = 88;
            reasonHandle[ConfigSerializer.FormatMethod(31483)] = 89;
            reasonHandle[ConfigSerializer.FormatMethod(31486)] = 90;
            reasonHandle[ConfigSerializer.FormatMethod(31489)] = 91;
            reasonHandle[ConfigSerializer.FormatMethod(31508)] = 92;
            reasonHandle[ConfigSerializer.FormatMethod(31515)] = 93;
            reasonHandle[ConfigSerializer.FormatMethod(31536)] = 94;
            // First of seven statements that pass 31907. If FormatMethod gives the same string for
            // the same argument, each later one overwrites this value. The key then goes 95, 97,
            // 109, 111, 112, 117 and finally 125, so a lookup on it returns 125.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 95;
            // 37881 is the largest argument in the table. Its code, 96, comes from its position,
            // the same as for every other entry.
            reasonHandle[ConfigSerializer.FormatMethod(37881)] = 96;
            // Second use of 31907. Under the same-string condition above, this overwrites 95 with
            // 97, and no key is left holding 95.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 97;
            reasonHandle[ConfigSerializer.FormatMethod(31920)] = 98;
            reasonHandle[ConfigSerializer.FormatMethod(31628)] = 99;
            reasonHandle[ConfigSerializer.FormatMethod(31949)] = 100;
            reasonHandle[ConfigSerializer.FormatMethod(32030)] = 101;
            reasonHandle[ConfigSerializer.FormatMethod(31827)] = 102;
            reasonHandle[ConfigSerializer.FormatMethod(31840)] = 103;
            reasonHandle[ConfigSerializer.FormatMethod(32117)] = 104;
            reasonHandle[ConfigSerializer.FormatMethod(32047)] = 105;
            reasonHandle[ConfigSerializer.FormatMethod(33141)] = 106;
            reasonHandle[ConfigSerializer.FormatMethod(31748)] = 107;
            reasonHandle[ConfigSerializer.FormatMethod(32349)] = 108;
            // Third use of 31907. Under that condition, 97 gives way to 109 here.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 109;
            reasonHandle[ConfigSerializer.FormatMethod(33254)] = 110;
            // Fourth use of 31907, which sets 111.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 111;
            // Fifth use of 31907, directly after the fourth. 111 is replaced by 112 before any
            // other statement runs.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 112;
            // 31392 gets 113 here, well after its numeric neighbours 31371 and 31411, which hold
            // 63 and 65.
            reasonHandle[ConfigSerializer.FormatMethod(31392)] = 113;
            reasonHandle[ConfigSerializer.FormatMethod(30897)] = 114;
            reasonHandle[ConfigSerializer.FormatMethod(31696)] = 115;
            reasonHandle[ConfigSerializer.FormatMethod(31974)] = 116;
            // Sixth use of 31907, which sets 117.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 117;
            reasonHandle[ConfigSerializer.FormatMethod(31814)] = 118;
            reasonHandle[ConfigSerializer.FormatMethod(32282)] = 119;
            reasonHandle[ConfigSerializer.FormatMethod(32138)] = 120;
            reasonHandle[ConfigSerializer.FormatMethod(32502)] = 121;
            reasonHandle[ConfigSerializer.FormatMethod(33606)] = 122;
            reasonHandle[ConfigSerializer.FormatMethod(31775)] = 123;
            reasonHandle[ConfigSerializer.FormatMethod(32427)] = 124;
            // Last use of 31907. Under the same-string condition, its key ends with 125, and the
            // codes 95, 97, 109, 111, 112 and 117 belong to no key once the method finishes.
            reasonHandle[ConfigSerializer.FormatMethod(31907)] = 125;
            reasonHandle[ConfigSerializer.FormatMethod(33719)] = 126;
            reasonHandle[ConfigSerializer.FormatMethod(33235)] = 127;
            // From here on, the arguments jump back and forth through the 31500 to 33700 span.
            // This order sets the codes: for example, 31656 gets 131 and 31621 gets 132.
            reasonHandle[ConfigSerializer.FormatMethod(31557)] = 128;
            reasonHandle[ConfigSerializer.FormatMethod(31578)] = 129;
            reasonHandle[ConfigSerializer.FormatMethod(31587)] = 130;
            reasonHandle[ConfigSerializer.FormatMethod(31656)] = 131;
            reasonHandle[ConfigSerializer.FormatMethod(31621)] = 132;
            reasonHandle[ConfigSerializer.FormatMethod(32607)] = 133;
            reasonHandle[ConfigSerializer.FormatMethod(31641)] = 134;
            reasonHandle[ConfigSerializer.FormatMethod(32192)] = 135;
            reasonHandle[ConfigSerializer.FormatMethod(32783)] = 136;
            reasonHandle[ConfigSerializer.FormatMethod(32300)] = 137;
            reasonHandle[ConfigSerializer.FormatMethod(31721)] = 138;
            reasonHandle[ConfigSerializer.FormatMethod(32476)] = 139;
            reasonHandle[ConfigSerializer.FormatMethod(32721)] = 140;
            reasonHandle[ConfigSerializer.FormatMethod(32700)] = 141;
            reasonHandle[ConfigSerializer.FormatMethod(32149)] = 142;
            reasonHandle[ConfigSerializer.FormatMethod(32626)] = 143;
            reasonHandle[ConfigSerializer.FormatMethod(32543)] = 144;
            reasonHandle[ConfigSerializer.FormatMethod(32677)] = 145;
            reasonHandle[ConfigSerializer.FormatMethod(32756)] = 146;
            reasonHandle[ConfigSerializer.FormatMethod(32106)] = 147;
            reasonHandle[ConfigSerializer.FormatMethod(32497)] = 148;
            reasonHandle[ConfigSerializer.FormatMethod(31888)] = 149;
            reasonHandle[ConfigSerializer.FormatMethod(31859)] = 150;
            reasonHandle[ConfigSerializer.FormatMethod(32218)] = 151;
            reasonHandle[ConfigSerializer.FormatMethod(32453)] = 152;
            reasonHandle[ConfigSerializer.FormatMethod(32354)] = 153;
            reasonHandle[ConfigSerializer.FormatMethod(32001)] = 154;
            reasonHandle[ConfigSerializer.FormatMethod(32573)] = 155;
            reasonHandle[ConfigSerializer.FormatMethod(32528)] = 156;
            reasonHandle[ConfigSerializer.FormatMethod(32650)] = 157;
            reasonHandle[ConfigSerializer.FormatMethod(32070)] = 158;
            reasonHandle[ConfigSerializer.FormatMethod(32857)] = 159;
            reasonHandle[ConfigSerializer.FormatMethod(32802)] = 160;
            reasonHandle[ConfigSerializer.FormatMethod(32815)] = 161;
            reasonHandle[ConfigSerializer.FormatMethod(32881)] = 162;
            reasonHandle[ConfigSerializer.FormatMethod(32838)] = 163;
            reasonHandle[ConfigSerializer.FormatMethod(32870)] = 164;
            // 32295 gets 165 here, next to arguments in the 32800 to 32900 range. Its neighbour in
            // value, 32300, was given 137 earlier.
            reasonHandle[ConfigSerializer.FormatMethod(32295)] = 165;
            reasonHandle[ConfigSerializer.FormatMethod(32894)] = 166;
            reasonHandle[ConfigSerializer.FormatMethod(32966)] = 167;
            reasonHandle[ConfigSerializer.FormatMethod(32911)] = 168;
            reasonHandle[ConfigSerializer.FormatMethod(32924)] = 169;
            reasonHandle[ConfigSerializer.FormatMethod(32947)] = 170;
            reasonHandle[ConfigSerializer.FormatMethod(33034)] = 171;
            reasonHandle[ConfigSerializer.FormatMethod(32979)] = 172;
            reasonHandle[ConfigSerializer.FormatMethod(32992)] = 173;
            reasonHandle[ConfigSerializer.FormatMethod(33015)] = 174;
            reasonHandle[ConfigSerializer.FormatMethod(32521)] = 175;
            reasonHandle[ConfigSerializer.FormatMethod(33047)] = 176;
            reasonHandle[ConfigSerializer.FormatMethod(33115)] = 177;
            reasonHandle[ConfigSerializer.FormatMethod(33060)] = 178;
            reasonHandle[ConfigSerializer.FormatMethod(33073)] = 179;
            reasonHandle[ConfigSerializer.FormatMethod(33128)] = 180;
            reasonHandle[ConfigSerializer.FormatMethod(33096)] = 181;
            reasonHandle[ConfigSerializer.FormatMethod(32739)] = 182;
            reasonHandle[ConfigSerializer.FormatMethod(32336)] = 183;
            reasonHandle[ConfigSerializer.FormatMethod(33209)] = 184;
            reasonHandle[ConfigSerializer.FormatMethod(33154)] = 185;
            reasonHandle[ConfigSerializer.FormatMethod(33167)] = 186;
            reasonHandle[ConfigSerializer.FormatMethod(33190)] = 187;
            // Statements in this stretch often come in groups whose arguments differ by 13, such
            // as 33154, 33167 and 33222. Whatever the arguments, each still gets the next code in
            // statement order.
            reasonHandle[ConfigSerializer.FormatMethod(33222)] = 188;
            reasonHandle[ConfigSerializer.FormatMethod(32562)] = 189;
            reasonHandle[ConfigSerializer.FormatMethod(32432)] = 190;
            reasonHandle[ConfigSerializer.FormatMethod(33322)] = 191;
            reasonHandle[ConfigSerializer.FormatMethod(33267)] = 192;
            reasonHandle[ConfigSerializer.FormatMethod(33280)] = 193;
            reasonHandle[ConfigSerializer.FormatMethod(33346)] = 194;
            reasonHandle[ConfigSerializer.FormatMethod(33303)] = 195;
            reasonHandle[ConfigSerializer.FormatMethod(33335)] = 196;
            reasonHandle[ConfigSerializer.FormatMethod(32379)] = 197;
            reasonHandle[ConfigSerializer.FormatMethod(33359)] = 198;
            reasonHandle[ConfigSerializer.FormatMethod(33431)] = 199;
            reasonHandle[ConfigSerializer.FormatMethod(33376)] = 200;
            reasonHandle[ConfigSerializer.FormatMethod(33389)] = 201;
            reasonHandle[ConfigSerializer.FormatMethod(33412)] = 202;
            reasonHandle[ConfigSerializer.FormatMethod(33499)] = 203;
            reasonHandle[ConfigSerializer.FormatMethod(33444)] = 204;
            reasonHandle[ConfigSerializer.FormatMethod(33457)] = 205;
            reasonHandle[ConfigSerializer.FormatMethod(33480)] = 206;
            // 32732 gets 207, although the close argument 32739 was given 182 earlier. Nearby
            // arguments don't share or neighbour codes.
            reasonHandle[ConfigSerializer.FormatMethod(32732)] = 207;
            reasonHandle[ConfigSerializer.FormatMethod(33512)] = 208;
            reasonHandle[ConfigSerializer.FormatMethod(33580)] = 209;
            reasonHandle[ConfigSerializer.FormatMethod(33525)] = 210;
            reasonHandle[ConfigSerializer.FormatMethod(33538)] = 211;
            reasonHandle[ConfigSerializer.FormatMethod(33593)] = 212;
            reasonHandle[ConfigSerializer.FormatMethod(33561)] = 213;
            reasonHandle[ConfigSerializer.FormatMethod(32594)] = 214;
            reasonHandle[ConfigSerializer.FormatMethod(32414)] = 215;
            reasonHandle[ConfigSerializer.FormatMethod(33674)] = 216;
            reasonHandle[ConfigSerializer.FormatMethod(33619)] = 217;
            reasonHandle[ConfigSerializer.FormatMethod(33632)] = 218;
            reasonHandle[ConfigSerializer.FormatMethod(33655)] = 219;
            reasonHandle[ConfigSerializer.FormatMethod(33687)] = 220;
            reasonHandle[ConfigSerializer.FormatMethod(32639)] = 221;
            // Last entry, with the highest code, 222. The method makes 223 assignments. At most
            // 217 distinct keys remain if FormatMethod gives the same string for the same
            // argument, because of the six overwrites of the 31907 key. There can be fewer if
            // different arguments produce equal strings, since later statements win.
            reasonHandle[ConfigSerializer.FormatMethod(33700)] = 222;
        }
    }
}
