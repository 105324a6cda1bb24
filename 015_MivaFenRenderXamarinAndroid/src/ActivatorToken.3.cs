/*
 * Builds a lookup table in the shared static field sessionHandle that maps each string returned by
 * ComponentDictionary.IncreaseVector for a fixed integer argument to an ordinal from 0 to 222.
 * EnableNetwork is the only member here: it puts a new, empty dictionary into the field and then
 * adds the entries in ascending value order. Any code that reads sessionHandle gets these ordinals
 * only after this method has run. Because the field is assigned before it is filled, a read made
 * while the method is still running sees a partly filled table.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    internal partial class ActivatorToken : TextFileQueue
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new table in sessionHandle.
        /// Each call throws away the table that was there before and builds a fresh one with the
        /// same entries, so calling it more than once gives the same result as calling it once,
        /// provided IncreaseVector returns the same strings each time. The keys are computed at run
        /// time by IncreaseVector, so the final table depends on that method and not just on the
        /// arguments listed here.
        /// </summary>
        static void EnableNetwork() {
            // The dictionary uses the default string comparer, which compares ordinally and is
            // case-sensitive. A lookup must match the returned string exactly, character for
            // character. If IncreaseVector ever returned null, this indexer would throw
            // ArgumentNullException and leave sessionHandle partly filled.
            sessionHandle = new Dictionary<string, int>();
            // Values start at 0 and rise by one per line, in the order the lines run. For example,
            // a lookup of the string returned for 1168 yields 0, and a lookup for 1179 yields 1,
            // unless a later line stores the same string again.
            sessionHandle[ComponentDictionary.IncreaseVector(1168)] = 0;
            sessionHandle[ComponentDictionary.IncreaseVector(1179)] = 1;
            sessionHandle[ComponentDictionary.IncreaseVector(1192)] = 2;
            sessionHandle[ComponentDictionary.IncreaseVector(1209)] = 3;
            sessionHandle[ComponentDictionary.IncreaseVector(1230)] = 4;
            sessionHandle[ComponentDictionary.IncreaseVector(1243)] = 5;
            sessionHandle[ComponentDictionary.IncreaseVector(1258)] = 6;
            // The arguments are not in ascending order at every line (2059 comes between 1258 and
            // 1298). Only the order of the lines decides each value, not the size of the argument,
            // so reordering these lines changes which ordinal a string receives.
            sessionHandle[ComponentDictionary.IncreaseVector(2059)] = 7;
            sessionHandle[ComponentDictionary.IncreaseVector(1298)] = 8;
            sessionHandle[ComponentDictionary.IncreaseVector(1317)] = 9;
            sessionHandle[ComponentDictionary.IncreaseVector(1338)] = 10;
            sessionHandle[ComponentDictionary.IncreaseVector(1355)] = 11;
            sessionHandle[ComponentDictionary.IncreaseVector(1364)] = 12;
            // Argument 1375 is passed again further down with value 140. If both calls return
            // equal strings, the indexer setter overwrites instead of throwing, so the lookup
            // yields 140 and the 13 stored here does not survive.
            sessionHandle[ComponentDictionary.IncreaseVector(1375)] = 13;
            sessionHandle[ComponentDictionary.IncreaseVector(1388)] = 14;
            sessionHandle[ComponentDictionary.IncreaseVector(1401)] = 15;
            sessionHandle[ComponentDictionary.IncreaseVector(1412)] = 16;
            sessionHandle[ComponentDictionary.IncreaseVector(1421)] = 17;
            sessionHandle[ComponentDictionary.IncreaseVector(1428)] = 18;
            sessionHandle[ComponentDictionary.IncreaseVector(1435)] = 19;
            sessionHandle[ComponentDictionary.IncreaseVector(1446)] = 20;
            sessionHandle[ComponentDictionary.IncreaseVector(1455)] = 21;
            sessionHandle[ComponentDictionary.IncreaseVector(1464)] = 22;
            sessionHandle[ComponentDictionary.IncreaseVector(1471)] = 23;
            sessionHandle[ComponentDictionary.IncreaseVector(1482)] = 24;
            sessionHandle[ComponentDictionary.IncreaseVector(1493)] = 25;
            sessionHandle[ComponentDictionary.IncreaseVector(1502)] = 26;
            sessionHandle[ComponentDictionary.IncreaseVector(1513)] = 27;
            sessionHandle[ComponentDictionary.IncreaseVector(1532)] = 28;
            sessionHandle[ComponentDictionary.IncreaseVector(1541)] = 29;
            sessionHandle[ComponentDictionary.IncreaseVector(1552)] = 30;
            sessionHandle[ComponentDictionary.IncreaseVector(1567)] = 31;
            sessionHandle[ComponentDictionary.IncreaseVector(1584)] = 32;
            // From here to the entry with value 59, the arguments step by three. Each still
            // produces its own key and its own ordinal, 33 through 59.
            sessionHandle[ComponentDictionary.IncreaseVector(1589)] = 33;
            sessionHandle[ComponentDictionary.IncreaseVector(1592)] = 34;
            sessionHandle[ComponentDictionary.IncreaseVector(1595)] = 35;
            sessionHandle[ComponentDictionary.IncreaseVector(1598)] = 36;
            sessionHandle[ComponentDictionary.IncreaseVector(1601)] = 37;
            sessionHandle[ComponentDictionary.IncreaseVector(1604)] = 38;
            sessionHandle[ComponentDictionary.IncreaseVector(1607)] = 39;
            sessionHandle[ComponentDictionary.IncreaseVector(1610)] = 40;
            sessionHandle[ComponentDictionary.IncreaseVector(1613)] = 41;
            sessionHandle[ComponentDictionary.IncreaseVector(1616)] = 42;
            sessionHandle[ComponentDictionary.IncreaseVector(1619)] = 43;
            sessionHandle[ComponentDictionary.IncreaseVector(1622)] = 44;
            sessionHandle[ComponentDictionary.IncreaseVector(1625)] = 45;
            sessionHandle[ComponentDictionary.IncreaseVector(1628)] = 46;
            sessionHandle[ComponentDictionary.IncreaseVector(1631)] = 47;
            sessionHandle[ComponentDictionary.IncreaseVector(1634)] = 48;
            sessionHandle[ComponentDictionary.IncreaseVector(1637)] = 49;
            sessionHandle[ComponentDictionary.IncreaseVector(1640)] = 50;
            sessionHandle[ComponentDictionary.IncreaseVector(1643)] = 51;
            sessionHandle[ComponentDictionary.IncreaseVector(1646)] = 52;
            sessionHandle[ComponentDictionary.IncreaseVector(1649)] = 53;
            sessionHandle[ComponentDictionary.IncreaseVector(1652)] = 54;
            sessionHandle[ComponentDictionary.IncreaseVector(1655)] = 55;
            sessionHandle[ComponentDictionary.IncreaseVector(1658)] = 56;
            sessionHandle[ComponentDictionary.IncreaseVector(1661)] = 57;
            sessionHandle[ComponentDictionary.IncreaseVector(1664)] = 58;
            sessionHandle[ComponentDictionary.IncreaseVector(1667)] = 59;
            // Values go on rising by one regardless of the jumps in the argument, so an inserted
            // or removed line shifts every later ordinal by one.
            sessionHandle[ComponentDictionary.IncreaseVector(1690)] = 60;
            sessionHandle[ComponentDictionary.IncreaseVector(1709)] = 61;
            sessionHandle[ComponentDictionary.IncreaseVector(1734)] = 62;
            sessionHandle[ComponentDictionary.IncreaseVector(1757)] = 63;
            sessionHandle[ComponentDictionary.IncreaseVector(2481)] = 64;
            sessionHandle[ComponentDictionary.IncreaseVector(1797)] = 65;
            sessionHandle[ComponentDictionary.IncreaseVector(1800)] = 66;
            sessionHandle[ComponentDictionary.IncreaseVector(1803)] = 67;
            sessionHandle[ComponentDictionary.IncreaseVector(1806)] = 68;
            sessionHandle[ComponentDictionary.IncreaseVector(1809)] = 69;
            sessionHandle[ComponentDictionary.IncreaseVector(1812)] = 70;
            sessionHandle[ComponentDictionary.IncreaseVector(1815)] = 71;
            sessionHandle[ComponentDictionary.IncreaseVector(1818)] = 72;
            sessionHandle[ComponentDictionary.IncreaseVector(1821)] = 73;
            sessionHandle[ComponentDictionary.IncreaseVector(1824)] = 74;
            sessionHandle[ComponentDictionary.IncreaseVector(1827)] = 75;
            sessionHandle[ComponentDictionary.IncreaseVector(1830)] = 76;
            sessionHandle[ComponentDictionary.IncreaseVector(1833)] = 77;
            sessionHandle[ComponentDictionary.IncreaseVector(1836)] = 78;
            sessionHandle[ComponentDictionary.IncreaseVector(1839)] = 79;
            sessionHandle[ComponentDictionary.IncreaseVector(1842)] = 80;
            sessionHandle[ComponentDictionary.IncreaseVector(1845)] = 81;
            sessionHandle[ComponentDictionary.IncreaseVector(1848)] = 82;
            sessionHandle[ComponentDictionary.IncreaseVector(1851)] = 83;
            sessionHandle[ComponentDictionary.IncreaseVector(1854)] = 84;
            sessionHandle[ComponentDictionary.IncreaseVector(1857)] = 85;
            sessionHandle[ComponentDictionary.IncreaseVector(1860)] = 86;
            sessionHandle[ComponentDictionary.IncreaseVector(1863)] = 87;
            sessionHandle[ComponentDictionary.IncreaseVector(1866)] = 88;
            sessionHandle[ComponentDictionary.IncreaseVector(1869)] = 89;
            sessionHandle[ComponentDictionary.IncreaseVector(1872)] = 90;
            sessionHandle[ComponentDictionary.IncreaseVector(1875)] = 91;
            sessionHandle[ComponentDictionary.IncreaseVector(1894)] = 92;
            sessionHandle[ComponentDictionary.IncreaseVector(1901)] = 93;
            sessionHandle[ComponentDictionary.IncreaseVector(1922)] = 94;
            // First of seven calls with argument 2293; the others are at values 97, 109, 111, 112,
            // 117 and 125. If they all return the same string, each one replaces the last, and the
            // key ends up holding 125.
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 95;
            // This argument lies far outside the range of the others, but it is handled like every
            // other line: its string gets value 96.
            sessionHandle[ComponentDictionary.IncreaseVector(7805)] = 96;
            // Repeats argument 2293. If it returns the same string as the call for 95, this store
            // replaces 95 with 97, and later repeats replace it again.
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 97;
            sessionHandle[ComponentDictionary.IncreaseVector(2306)] = 98;
            sessionHandle[ComponentDictionary.IncreaseVector(2014)] = 99;
            sessionHandle[ComponentDictionary.IncreaseVector(2335)] = 100;
            sessionHandle[ComponentDictionary.IncreaseVector(2416)] = 101;
            sessionHandle[ComponentDictionary.IncreaseVector(2213)] = 102;
            sessionHandle[ComponentDictionary.IncreaseVector(2226)] = 103;
            sessionHandle[ComponentDictionary.IncreaseVector(2503)] = 104;
            sessionHandle[ComponentDictionary.IncreaseVector(2433)] = 105;
            sessionHandle[ComponentDictionary.IncreaseVector(3527)] = 106;
            sessionHandle[ComponentDictionary.IncreaseVector(2134)] = 107;
            sessionHandle[ComponentDictionary.IncreaseVector(2735)] = 108;
            // Another repeat of 2293. Any value it stores is overwritten by the repeats that
            // follow, up to the one at 125.
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 109;
            sessionHandle[ComponentDictionary.IncreaseVector(3640)] = 110;
            // This line and the next repeat 2293. Under equal strings they store 111 and then 112,
            // in that order, and both are replaced later.
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 111;
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 112;
            sessionHandle[ComponentDictionary.IncreaseVector(1778)] = 113;
            sessionHandle[ComponentDictionary.IncreaseVector(1277)] = 114;
            sessionHandle[ComponentDictionary.IncreaseVector(2082)] = 115;
            sessionHandle[ComponentDictionary.IncreaseVector(2360)] = 116;
            // Repeat of 2293, storing 117. It is still not the last one; the final store is at
            // value 125.
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 117;
            sessionHandle[ComponentDictionary.IncreaseVector(2200)] = 118;
            sessionHandle[ComponentDictionary.IncreaseVector(2668)] = 119;
            sessionHandle[ComponentDictionary.IncreaseVector(2524)] = 120;
            sessionHandle[ComponentDictionary.IncreaseVector(2888)] = 121;
            sessionHandle[ComponentDictionary.IncreaseVector(3992)] = 122;
            sessionHandle[ComponentDictionary.IncreaseVector(2161)] = 123;
            sessionHandle[ComponentDictionary.IncreaseVector(2813)] = 124;
            // The last call with 2293. Under equal strings this is the value that remains, so a
            // lookup of that key yields 125. None of 95, 97, 109, 111, 112 or 117 can then be
            // found by key.
            sessionHandle[ComponentDictionary.IncreaseVector(2293)] = 125;
            sessionHandle[ComponentDictionary.IncreaseVector(4105)] = 126;
            sessionHandle[ComponentDictionary.IncreaseVector(3621)] = 127;
            sessionHandle[ComponentDictionary.IncreaseVector(1943)] = 128;
            sessionHandle[ComponentDictionary.IncreaseVector(1964)] = 129;
            sessionHandle[ComponentDictionary.IncreaseVector(1973)] = 130;
            sessionHandle[ComponentDictionary.IncreaseVector(2042)] = 131;
            sessionHandle[ComponentDictionary.IncreaseVector(2007)] = 132;
            sessionHandle[ComponentDictionary.IncreaseVector(2993)] = 133;
            sessionHandle[ComponentDictionary.IncreaseVector(2027)] = 134;
            sessionHandle[ComponentDictionary.IncreaseVector(2578)] = 135;
            sessionHandle[ComponentDictionary.IncreaseVector(3169)] = 136;
            sessionHandle[ComponentDictionary.IncreaseVector(2686)] = 137;
            sessionHandle[ComponentDictionary.IncreaseVector(2107)] = 138;
            sessionHandle[ComponentDictionary.IncreaseVector(2862)] = 139;
            // Repeats argument 1375, which was first stored with 13. Because this store comes
            // later, a lookup of that string yields 140 if the two calls return equal strings.
            sessionHandle[ComponentDictionary.IncreaseVector(1375)] = 140;
            sessionHandle[ComponentDictionary.IncreaseVector(3086)] = 141;
            sessionHandle[ComponentDictionary.IncreaseVector(2535)] = 142;
            sessionHandle[ComponentDictionary.IncreaseVector(3012)] = 143;
            sessionHandle[ComponentDictionary.IncreaseVector(2929)] = 144;
            sessionHandle[ComponentDictionary.IncreaseVector(3063)] = 145;
            sessionHandle[ComponentDictionary.IncreaseVector(3142)] = 146;
            sessionHandle[ComponentDictionary.IncreaseVector(2492)] = 147;
            sessionHandle[ComponentDictionary.IncreaseVector(2883)] = 148;
            sessionHandle[ComponentDictionary.IncreaseVector(2274)] = 149;
            sessionHandle[ComponentDictionary.IncreaseVector(2245)] = 150;
            sessionHandle[ComponentDictionary.IncreaseVector(2604)] = 151;
            sessionHandle[ComponentDictionary.IncreaseVector(2839)] = 152;
            sessionHandle[ComponentDictionary.IncreaseVector(2740)] = 153;
            sessionHandle[ComponentDictionary.IncreaseVector(2387)] = 154;
            sessionHandle[ComponentDictionary.IncreaseVector(2959)] = 155;
            sessionHandle[ComponentDictionary.IncreaseVector(2914)] = 156;
            sessionHandle[ComponentDictionary.IncreaseVector(3036)] = 157;
            sessionHandle[ComponentDictionary.IncreaseVector(2456)] = 158;
            sessionHandle[ComponentDictionary.IncreaseVector(3243)] = 159;
            sessionHandle[ComponentDictionary.IncreaseVector(3188)] = 160;
            sessionHandle[ComponentDictionary.IncreaseVector(3201)] = 161;
            sessionHandle[ComponentDictionary.IncreaseVector(3267)] = 162;
            sessionHandle[ComponentDictionary.IncreaseVector(3224)] = 163;
            sessionHandle[ComponentDictionary.IncreaseVector(3256)] = 164;
            sessionHandle[ComponentDictionary.IncreaseVector(2681)] = 165;
            sessionHandle[ComponentDictionary.IncreaseVector(3280)] = 166;
            sessionHandle[ComponentDictionary.IncreaseVector(3352)] = 167;
            sessionHandle[ComponentDictionary.IncreaseVector(3297)] = 168;
            sessionHandle[ComponentDictionary.IncreaseVector(3310)] = 169;
            sessionHandle[ComponentDictionary.IncreaseVector(3333)] = 170;
            sessionHandle[ComponentDictionary.IncreaseVector(3420)] = 171;
            sessionHandle[ComponentDictionary.IncreaseVector(3365)] = 172;
            sessionHandle[ComponentDictionary.IncreaseVector(3378)] = 173;
            sessionHandle[ComponentDictionary.IncreaseVector(3401)] = 174;
            sessionHandle[ComponentDictionary.IncreaseVector(2907)] = 175;
            sessionHandle[ComponentDictionary.IncreaseVector(3433)] = 176;
            sessionHandle[ComponentDictionary.IncreaseVector(3501)] = 177;
            sessionHandle[ComponentDictionary.IncreaseVector(3446)] = 178;
            sessionHandle[ComponentDictionary.IncreaseVector(3459)] = 179;
            sessionHandle[ComponentDictionary.IncreaseVector(3514)] = 180;
            sessionHandle[ComponentDictionary.IncreaseVector(3482)] = 181;
            sessionHandle[ComponentDictionary.IncreaseVector(3125)] = 182;
            sessionHandle[ComponentDictionary.IncreaseVector(2722)] = 183;
            sessionHandle[ComponentDictionary.IncreaseVector(3595)] = 184;
            sessionHandle[ComponentDictionary.IncreaseVector(3540)] = 185;
            sessionHandle[ComponentDictionary.IncreaseVector(3553)] = 186;
            sessionHandle[ComponentDictionary.IncreaseVector(3576)] = 187;
            sessionHandle[ComponentDictionary.IncreaseVector(3608)] = 188;
            sessionHandle[ComponentDictionary.IncreaseVector(2948)] = 189;
            sessionHandle[ComponentDictionary.IncreaseVector(2818)] = 190;
            sessionHandle[ComponentDictionary.IncreaseVector(3708)] = 191;
            sessionHandle[ComponentDictionary.IncreaseVector(3653)] = 192;
            sessionHandle[ComponentDictionary.IncreaseVector(3666)] = 193;
            sessionHandle[ComponentDictionary.IncreaseVector(3732)] = 194;
            sessionHandle[ComponentDictionary.IncreaseVector(3689)] = 195;
            sessionHandle[ComponentDictionary.IncreaseVector(3721)] = 196;
            sessionHandle[ComponentDictionary.IncreaseVector(2765)] = 197;
            sessionHandle[ComponentDictionary.IncreaseVector(3745)] = 198;
            sessionHandle[ComponentDictionary.IncreaseVector(3817)] = 199;
            sessionHandle[ComponentDictionary.IncreaseVector(3762)] = 200;
            sessionHandle[ComponentDictionary.IncreaseVector(3775)] = 201;
            sessionHandle[ComponentDictionary.IncreaseVector(3798)] = 202;
            sessionHandle[ComponentDictionary.IncreaseVector(3885)] = 203;
            sessionHandle[ComponentDictionary.IncreaseVector(3830)] = 204;
            sessionHandle[ComponentDictionary.IncreaseVector(3843)] = 205;
            sessionHandle[ComponentDictionary.IncreaseVector(3866)] = 206;
            sessionHandle[ComponentDictionary.IncreaseVector(3118)] = 207;
            sessionHandle[ComponentDictionary.IncreaseVector(3898)] = 208;
            sessionHandle[ComponentDictionary.IncreaseVector(3966)] = 209;
            sessionHandle[ComponentDictionary.IncreaseVector(3911)] = 210;
            sessionHandle[ComponentDictionary.IncreaseVector(3924)] = 211;
            sessionHandle[ComponentDictionary.IncreaseVector(3979)] = 212;
            sessionHandle[ComponentDictionary.IncreaseVector(3947)] = 213;
            sessionHandle[ComponentDictionary.IncreaseVector(2980)] = 214;
            sessionHandle[ComponentDictionary.IncreaseVector(2800)] = 215;
            sessionHandle[ComponentDictionary.IncreaseVector(4060)] = 216;
            sessionHandle[ComponentDictionary.IncreaseVector(4005)] = 217;
            sessionHandle[ComponentDictionary.IncreaseVector(4018)] = 218;
            sessionHandle[ComponentDictionary.IncreaseVector(4041)] = 219;
            sessionHandle[ComponentDictionary.IncreaseVector(4073)] = 220;
            sessionHandle[ComponentDictionary.IncreaseVector(3025)] = 221;
            // Final entry with value 222, for 223 assignments in all. Because of the repeated
            // arguments, the dictionary can hold fewer than 223 keys, and some ordinals in 0 to
            // 222 may not be the value of any key. A caller that reads with the indexer gets
            // KeyNotFoundException for any string not added here.
            sessionHandle[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
    }
}
