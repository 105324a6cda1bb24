/*
 * Fills the shared static table queryHeader, mapping strings from
 * ComponentDictionary.IncreaseVector to the integers 0 through 222. JoinProcess creates a new
 * Dictionary<string, int> and stores it in the field before adding anything, so the field points
 * at the new table while it is still being filled. Each line computes a key by calling
 * IncreaseVector with an integer argument and stores the next value in sequence. Entries are
 * written through the indexer, so a key produced twice keeps only its last value and the table can
 * end with fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ActivatorToken : TextFileQueue
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is to replace what queryHeader
        /// refers to. Each call builds a whole new dictionary rather than editing the current one.
        /// Code that took a reference to the earlier dictionary keeps seeing the old contents,
        /// while later reads of the field see the new table.
        /// </summary>
        private static void JoinProcess()
        {
            // Assigning a fresh instance instead of clearing the old one means the field never
            // holds a mix of old and new entries. No comparer is passed, so the default string
            // equality applies: keys match only when their characters are exactly equal, case
            // included.
            queryHeader = new Dictionary<string, int>();
            // Each line first evaluates IncreaseVector with its argument to get the key, then
            // writes the value. The indexer adds the key if it is absent and replaces the value if
            // it is present, whereas Add would throw ArgumentException on a repeat. A null key
            // makes the indexer throw ArgumentNullException, which ends the method early and
            // leaves the field holding only the entries written before that line.
            queryHeader[ComponentDictionary.IncreaseVector(1168)] = 0;
            queryHeader[ComponentDictionary.IncreaseVector(1179)] = 1;
            queryHeader[ComponentDictionary.IncreaseVector(1192)] = 2;
            queryHeader[ComponentDictionary.IncreaseVector(1209)] = 3;
            queryHeader[ComponentDictionary.IncreaseVector(1230)] = 4;
            queryHeader[ComponentDictionary.IncreaseVector(1243)] = 5;
            queryHeader[ComponentDictionary.IncreaseVector(1258)] = 6;
            // The value still rises by one here even though the argument leaves the ascending run.
            // The value order therefore follows line order, not argument size. Both columns are
            // plain literals: inserting or removing a line renumbers nothing, so any values after
            // such a change must be edited by hand to keep the sequence contiguous.
            queryHeader[ComponentDictionary.IncreaseVector(2059)] = 7;
            queryHeader[ComponentDictionary.IncreaseVector(1298)] = 8;
            queryHeader[ComponentDictionary.IncreaseVector(1317)] = 9;
            queryHeader[ComponentDictionary.IncreaseVector(1338)] = 10;
            queryHeader[ComponentDictionary.IncreaseVector(1355)] = 11;
            queryHeader[ComponentDictionary.IncreaseVector(1364)] = 12;
            queryHeader[ComponentDictionary.IncreaseVector(1375)] = 13;
            queryHeader[ComponentDictionary.IncreaseVector(1388)] = 14;
            queryHeader[ComponentDictionary.IncreaseVector(1401)] = 15;
            queryHeader[ComponentDictionary.IncreaseVector(1412)] = 16;
            queryHeader[ComponentDictionary.IncreaseVector(1421)] = 17;
            queryHeader[ComponentDictionary.IncreaseVector(1428)] = 18;
            queryHeader[ComponentDictionary.IncreaseVector(1435)] = 19;
            queryHeader[ComponentDictionary.IncreaseVector(1446)] = 20;
            queryHeader[ComponentDictionary.IncreaseVector(1455)] = 21;
            queryHeader[ComponentDictionary.IncreaseVector(1464)] = 22;
            queryHeader[ComponentDictionary.IncreaseVector(1471)] = 23;
            queryHeader[ComponentDictionary.IncreaseVector(1482)] = 24;
            queryHeader[ComponentDictionary.IncreaseVector(1493)] = 25;
            queryHeader[ComponentDictionary.IncreaseVector(1502)] = 26;
            queryHeader[ComponentDictionary.IncreaseVector(1513)] = 27;
            queryHeader[ComponentDictionary.IncreaseVector(1532)] = 28;
            queryHeader[ComponentDictionary.IncreaseVector(1541)] = 29;
            queryHeader[ComponentDictionary.IncreaseVector(1552)] = 30;
            queryHeader[ComponentDictionary.IncreaseVector(1567)] = 31;
            queryHeader[ComponentDictionary.IncreaseVector(1584)] = 32;
            // From here through value 59 the arguments step by exactly three (1589, 1592, 1595 and
            // so on up to 1667) while the values step by one. Neither column is computed from the
            // other, so changing one argument never shifts any value.
            queryHeader[ComponentDictionary.IncreaseVector(1589)] = 33;
            queryHeader[ComponentDictionary.IncreaseVector(1592)] = 34;
            queryHeader[ComponentDictionary.IncreaseVector(1595)] = 35;
            queryHeader[ComponentDictionary.IncreaseVector(1598)] = 36;
            queryHeader[ComponentDictionary.IncreaseVector(1601)] = 37;
            queryHeader[ComponentDictionary.IncreaseVector(1604)] = 38;
            queryHeader[ComponentDictionary.IncreaseVector(1607)] = 39;
            queryHeader[ComponentDictionary.IncreaseVector(1610)] = 40;
            queryHeader[ComponentDictionary.IncreaseVector(1613)] = 41;
            queryHeader[ComponentDictionary.IncreaseVector(1616)] = 42;
            queryHeader[ComponentDictionary.IncreaseVector(1619)] = 43;
            queryHeader[ComponentDictionary.IncreaseVector(1622)] = 44;
            queryHeader[ComponentDictionary.IncreaseVector(1625)] = 45;
            queryHeader[ComponentDictionary.IncreaseVector(1628)] = 46;
            queryHeader[ComponentDictionary.IncreaseVector(1631)] = 47;
            queryHeader[ComponentDictionary.IncreaseVector(1634)] = 48;
            queryHeader[ComponentDictionary.IncreaseVector(1637)] = 49;
            queryHeader[ComponentDictionary.IncreaseVector(1640)] = 50;
            queryHeader[ComponentDictionary.IncreaseVector(1643)] = 51;
            queryHeader[ComponentDictionary.IncreaseVector(1646)] = 52;
            queryHeader[ComponentDictionary.IncreaseVector(1649)] = 53;
            queryHeader[ComponentDictionary.IncreaseVector(1652)] = 54;
            queryHeader[ComponentDictionary.IncreaseVector(1655)] = 55;
            queryHeader[ComponentDictionary.IncreaseVector(1658)] = 56;
            queryHeader[ComponentDictionary.IncreaseVector(1661)] = 57;
            queryHeader[ComponentDictionary.IncreaseVector(1664)] = 58;
            queryHeader[ComponentDictionary.IncreaseVector(1667)] = 59;
            queryHeader[ComponentDictionary.IncreaseVector(1690)] = 60;
            queryHeader[ComponentDictionary.IncreaseVector(1709)] = 61;
            queryHeader[ComponentDictionary.IncreaseVector(1734)] = 62;
            queryHeader[ComponentDictionary.IncreaseVector(1757)] = 63;
            queryHeader[ComponentDictionary.IncreaseVector(2481)] = 64;
            queryHeader[ComponentDictionary.IncreaseVector(1797)] = 65;
            queryHeader[ComponentDictionary.IncreaseVector(1800)] = 66;
            queryHeader[ComponentDictionary.IncreaseVector(1803)] = 67;
            queryHeader[ComponentDictionary.IncreaseVector(1806)] = 68;
            queryHeader[ComponentDictionary.IncreaseVector(1809)] = 69;
            queryHeader[ComponentDictionary.IncreaseVector(1812)] = 70;
            queryHeader[ComponentDictionary.IncreaseVector(1815)] = 71;
            queryHeader[ComponentDictionary.IncreaseVector(1818)] = 72;
            queryHeader[ComponentDictionary.IncreaseVector(1821)] = 73;
            queryHeader[ComponentDictionary.IncreaseVector(1824)] = 74;
            queryHeader[ComponentDictionary.IncreaseVector(1827)] = 75;
            queryHeader[ComponentDictionary.IncreaseVector(1830)] = 76;
            queryHeader[ComponentDictionary.IncreaseVector(1833)] = 77;
            queryHeader[ComponentDictionary.IncreaseVector(1836)] = 78;
            queryHeader[ComponentDictionary.IncreaseVector(1839)] = 79;
            queryHeader[ComponentDictionary.IncreaseVector(1842)] = 80;
            queryHeader[ComponentDictionary.IncreaseVector(1845)] = 81;
            queryHeader[ComponentDictionary.IncreaseVector(1848)] = 82;
            queryHeader[ComponentDictionary.IncreaseVector(1851)] = 83;
            queryHeader[ComponentDictionary.IncreaseVector(1854)] = 84;
            queryHeader[ComponentDictionary.IncreaseVector(1857)] = 85;
            queryHeader[ComponentDictionary.IncreaseVector(1860)] = 86;
            queryHeader[ComponentDictionary.IncreaseVector(1863)] = 87;
            queryHeader[ComponentDictionary.IncreaseVector(1866)] = 88;
            queryHeader[ComponentDictionary.IncreaseVector(1869)] = 89;
            queryHeader[ComponentDictionary.IncreaseVector(1872)] = 90;
            queryHeader[ComponentDictionary.IncreaseVector(1875)] = 91;
            queryHeader[ComponentDictionary.IncreaseVector(1894)] = 92;
            queryHeader[ComponentDictionary.IncreaseVector(1901)] = 93;
            queryHeader[ComponentDictionary.IncreaseVector(1922)] = 94;
            // Argument 2293 appears here and again for values 97, 109, 111, 112, 117 and 125. If
            // IncreaseVector returns the same string each time it gets the same argument, each
            // later line overwrites this entry.
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 95;
            queryHeader[ComponentDictionary.IncreaseVector(7805)] = 96;
            // Trace for the repeated argument, assuming it always yields the same string. After
            // the line for 95 the key maps to 95, after this line to 97, then to 109, 111, 112 and
            // 117 in turn, and finally to 125. When the method returns, no key maps to 95, 97,
            // 109, 111, 112 or 117 through this argument.
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 97;
            queryHeader[ComponentDictionary.IncreaseVector(2306)] = 98;
            queryHeader[ComponentDictionary.IncreaseVector(2014)] = 99;
            queryHeader[ComponentDictionary.IncreaseVector(2335)] = 100;
            queryHeader[ComponentDictionary.IncreaseVector(2416)] = 101;
            queryHeader[ComponentDictionary.IncreaseVector(2213)] = 102;
            queryHeader[ComponentDictionary.IncreaseVector(2226)] = 103;
            queryHeader[ComponentDictionary.IncreaseVector(2503)] = 104;
            queryHeader[ComponentDictionary.IncreaseVector(2433)] = 105;
            queryHeader[ComponentDictionary.IncreaseVector(3527)] = 106;
            queryHeader[ComponentDictionary.IncreaseVector(2134)] = 107;
            queryHeader[ComponentDictionary.IncreaseVector(2735)] = 108;
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 109;
            queryHeader[ComponentDictionary.IncreaseVector(3640)] = 110;
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 111;
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 112;
            queryHeader[ComponentDictionary.IncreaseVector(1778)] = 113;
            // This argument falls inside the range used for the early values, yet it gets value
            // 114 from its position. Only the last line that writes a given key decides that key's
            // value.
            queryHeader[ComponentDictionary.IncreaseVector(1277)] = 114;
            queryHeader[ComponentDictionary.IncreaseVector(2082)] = 115;
            queryHeader[ComponentDictionary.IncreaseVector(2360)] = 116;
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 117;
            queryHeader[ComponentDictionary.IncreaseVector(2200)] = 118;
            queryHeader[ComponentDictionary.IncreaseVector(2668)] = 119;
            queryHeader[ComponentDictionary.IncreaseVector(2524)] = 120;
            queryHeader[ComponentDictionary.IncreaseVector(2888)] = 121;
            queryHeader[ComponentDictionary.IncreaseVector(3992)] = 122;
            queryHeader[ComponentDictionary.IncreaseVector(2161)] = 123;
            queryHeader[ComponentDictionary.IncreaseVector(2813)] = 124;
            queryHeader[ComponentDictionary.IncreaseVector(2293)] = 125;
            queryHeader[ComponentDictionary.IncreaseVector(4105)] = 126;
            queryHeader[ComponentDictionary.IncreaseVector(3621)] = 127;
            // From value 128 onward the arguments are no longer in ascending order (1943, 1964,
            // 1973, 2042, 2007 and so on). Finding the value for a given argument means locating
            // its line, because no formula ties the two columns together.
            queryHeader[ComponentDictionary.IncreaseVector(1943)] = 128;
            queryHeader[ComponentDictionary.IncreaseVector(1964)] = 129;
            queryHeader[ComponentDictionary.IncreaseVector(1973)] = 130;
            queryHeader[ComponentDictionary.IncreaseVector(2042)] = 131;
            queryHeader[ComponentDictionary.IncreaseVector(2007)] = 132;
            queryHeader[ComponentDictionary.IncreaseVector(2993)] = 133;
            queryHeader[ComponentDictionary.IncreaseVector(2027)] = 134;
            queryHeader[ComponentDictionary.IncreaseVector(2578)] = 135;
            queryHeader[ComponentDictionary.IncreaseVector(3169)] = 136;
            queryHeader[ComponentDictionary.IncreaseVector(2686)] = 137;
            queryHeader[ComponentDictionary.IncreaseVector(2107)] = 138;
            queryHeader[ComponentDictionary.IncreaseVector(2862)] = 139;
            // Argument 1375 was already used for value 13. Under the same condition as the
            // repeated 2293, this line replaces that entry, so the key ends at 140 and no longer
            // maps to 13.
            queryHeader[ComponentDictionary.IncreaseVector(1375)] = 140;
            queryHeader[ComponentDictionary.IncreaseVector(3086)] = 141;
            queryHeader[ComponentDictionary.IncreaseVector(2535)] = 142;
            queryHeader[ComponentDictionary.IncreaseVector(3012)] = 143;
            queryHeader[ComponentDictionary.IncreaseVector(2929)] = 144;
            queryHeader[ComponentDictionary.IncreaseVector(3063)] = 145;
            queryHeader[ComponentDictionary.IncreaseVector(3142)] = 146;
            queryHeader[ComponentDictionary.IncreaseVector(2492)] = 147;
            queryHeader[ComponentDictionary.IncreaseVector(2883)] = 148;
            queryHeader[ComponentDictionary.IncreaseVector(2274)] = 149;
            queryHeader[ComponentDictionary.IncreaseVector(2245)] = 150;
            queryHeader[ComponentDictionary.IncreaseVector(2604)] = 151;
            queryHeader[ComponentDictionary.IncreaseVector(2839)] = 152;
            queryHeader[ComponentDictionary.IncreaseVector(2740)] = 153;
            queryHeader[ComponentDictionary.IncreaseVector(2387)] = 154;
            queryHeader[ComponentDictionary.IncreaseVector(2959)] = 155;
            queryHeader[ComponentDictionary.IncreaseVector(2914)] = 156;
            queryHeader[ComponentDictionary.IncreaseVector(3036)] = 157;
            queryHeader[ComponentDictionary.IncreaseVector(2456)] = 158;
            queryHeader[ComponentDictionary.IncreaseVector(3243)] = 159;
            queryHeader[ComponentDictionary.IncreaseVector(3188)] = 160;
            queryHeader[ComponentDictionary.IncreaseVector(3201)] = 161;
            queryHeader[ComponentDictionary.IncreaseVector(3267)] = 162;
            queryHeader[ComponentDictionary.IncreaseVector(3224)] = 163;
            queryHeader[ComponentDictionary.IncreaseVector(3256)] = 164;
            queryHeader[ComponentDictionary.IncreaseVector(2681)] = 165;
            queryHeader[ComponentDictionary.IncreaseVector(3280)] = 166;
            queryHeader[ComponentDictionary.IncreaseVector(3352)] = 167;
            queryHeader[ComponentDictionary.IncreaseVector(3297)] = 168;
            queryHeader[ComponentDictionary.IncreaseVector(3310)] = 169;
            queryHeader[ComponentDictionary.IncreaseVector(3333)] = 170;
            queryHeader[ComponentDictionary.IncreaseVector(3420)] = 171;
            queryHeader[ComponentDictionary.IncreaseVector(3365)] = 172;
            queryHeader[ComponentDictionary.IncreaseVector(3378)] = 173;
            queryHeader[ComponentDictionary.IncreaseVector(3401)] = 174;
            // Values continue one per line in this stretch while the arguments jump back and
            // forth. Entries are independent of each other: looking up one key depends only on the
            // string IncreaseVector returned for that key's last writing line.
            queryHeader[ComponentDictionary.IncreaseVector(2907)] = 175;
            queryHeader[ComponentDictionary.IncreaseVector(3433)] = 176;
            queryHeader[ComponentDictionary.IncreaseVector(3501)] = 177;
            queryHeader[ComponentDictionary.IncreaseVector(3446)] = 178;
            queryHeader[ComponentDictionary.IncreaseVector(3459)] = 179;
            queryHeader[ComponentDictionary.IncreaseVector(3514)] = 180;
            queryHeader[ComponentDictionary.IncreaseVector(3482)] = 181;
            queryHeader[ComponentDictionary.IncreaseVector(3125)] = 182;
            queryHeader[ComponentDictionary.IncreaseVector(2722)] = 183;
            queryHeader[ComponentDictionary.IncreaseVector(3595)] = 184;
            queryHeader[ComponentDictionary.IncreaseVector(3540)] = 185;
            queryHeader[ComponentDictionary.IncreaseVector(3553)] = 186;
            queryHeader[ComponentDictionary.IncreaseVector(3576)] = 187;
            queryHeader[ComponentDictionary.IncreaseVector(3608)] = 188;
            queryHeader[ComponentDictionary.IncreaseVector(2948)] = 189;
            queryHeader[ComponentDictionary.IncreaseVector(2818)] = 190;
            queryHeader[ComponentDictionary.IncreaseVector(3708)] = 191;
            queryHeader[ComponentDictionary.IncreaseVector(3653)] = 192;
            queryHeader[ComponentDictionary.IncreaseVector(3666)] = 193;
            queryHeader[ComponentDictionary.IncreaseVector(3732)] = 194;
            queryHeader[ComponentDictionary.IncreaseVector(3689)] = 195;
            queryHeader[ComponentDictionary.IncreaseVector(3721)] = 196;
            queryHeader[ComponentDictionary.IncreaseVector(2765)] = 197;
            queryHeader[ComponentDictionary.IncreaseVector(3745)] = 198;
            queryHeader[ComponentDictionary.IncreaseVector(3817)] = 199;
            queryHeader[ComponentDictionary.IncreaseVector(3762)] = 200;
            queryHeader[ComponentDictionary.IncreaseVector(3775)] = 201;
            queryHeader[ComponentDictionary.IncreaseVector(3798)] = 202;
            queryHeader[ComponentDictionary.IncreaseVector(3885)] = 203;
            queryHeader[ComponentDictionary.IncreaseVector(3830)] = 204;
            queryHeader[ComponentDictionary.IncreaseVector(3843)] = 205;
            queryHeader[ComponentDictionary.IncreaseVector(3866)] = 206;
            queryHeader[ComponentDictionary.IncreaseVector(3118)] = 207;
            queryHeader[ComponentDictionary.IncreaseVector(3898)] = 208;
            queryHeader[ComponentDictionary.IncreaseVector(3966)] = 209;
            queryHeader[ComponentDictionary.IncreaseVector(3911)] = 210;
            queryHeader[ComponentDictionary.IncreaseVector(3924)] = 211;
            queryHeader[ComponentDictionary.IncreaseVector(3979)] = 212;
            queryHeader[ComponentDictionary.IncreaseVector(3947)] = 213;
            queryHeader[ComponentDictionary.IncreaseVector(2980)] = 214;
            queryHeader[ComponentDictionary.IncreaseVector(2800)] = 215;
            queryHeader[ComponentDictionary.IncreaseVector(4060)] = 216;
            queryHeader[ComponentDictionary.IncreaseVector(4005)] = 217;
            queryHeader[ComponentDictionary.IncreaseVector(4018)] = 218;
            queryHeader[ComponentDictionary.IncreaseVector(4041)] = 219;
            queryHeader[ComponentDictionary.IncreaseVector(4073)] = 220;
            queryHeader[ComponentDictionary.IncreaseVector(3025)] = 221;
            // Last write, value 222. With no repeated keys the table would hold 223 entries, one
            // per line. Each line that rewrites an existing key lowers that count by one and
            // leaves its earlier value unmapped. Code that expects every value from 0 to 222 to
            // appear once must allow for the repeated arguments above.
            queryHeader[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
    }
}
