/*
 * Builds a lookup table from strings to small integer codes. ExtractStream allocates a new
 * Dictionary<string, int> and stores it in the keywordsInstance field. It then fills the table
 * with one indexer assignment per statement. Each key is the string
 * ComponentDictionary.IncreaseVector returns for a fixed integer argument, and each value is the
 * statement's position in the sequence, from 0 to 222. Because the dictionary is placed in the
 * field before it is filled, the mapping is complete only once the method returns.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    partial class ActivatorToken :TextFileQueue
    {
        /// <summary>
        /// Private and static, so only code of ActivatorToken, including its other partial parts,
        /// can call it, and it reads no instance state. Each call discards the previous table and
        /// builds a new one from the start, rather than adding to the one already stored.
        /// </summary>
        private static void ExtractStream()
        {
           // The dictionary uses the default string comparer, so keys match by exact,
           // case-sensitive ordinal equality. A lookup with a string that differs only in case or
           // in Unicode normalization finds nothing. The new dictionary goes into the field first,
           // so the entries below are written straight into the shared table.
           keywordsInstance = new Dictionary<string, int>();
            // The indexer is used rather than Add, so a key that is already present gets the new
            // code instead of raising an ArgumentException. A null key would still throw
            // ArgumentNullException, and the field would then hold only the entries stored before
            // it.
            keywordsInstance[ComponentDictionary.IncreaseVector(1168)] = 0;
            // Codes rise by exactly one per statement, so the code written here is the number of
            // assignments before this one: the string for argument 1179 gets 1.
            keywordsInstance[ComponentDictionary.IncreaseVector(1179)] = 1;
            keywordsInstance[ComponentDictionary.IncreaseVector(1192)] = 2;
            keywordsInstance[ComponentDictionary.IncreaseVector(1209)] = 3;
            keywordsInstance[ComponentDictionary.IncreaseVector(1230)] = 4;
            keywordsInstance[ComponentDictionary.IncreaseVector(1243)] = 5;
            keywordsInstance[ComponentDictionary.IncreaseVector(1258)] = 6;
            // The arguments do not rise in step with the codes. Here 2059 sits between 1258 and
            // 1298. To change the code a string maps to, edit the number on the right and leave
            // the argument alone.
            keywordsInstance[ComponentDictionary.IncreaseVector(2059)] = 7;
            keywordsInstance[ComponentDictionary.IncreaseVector(1298)] = 8;
            keywordsInstance[ComponentDictionary.IncreaseVector(1317)] = 9;
            keywordsInstance[ComponentDictionary.IncreaseVector(1338)] = 10;
            keywordsInstance[ComponentDictionary.IncreaseVector(1355)] = 11;
            keywordsInstance[ComponentDictionary.IncreaseVector(1364)] = 12;
            keywordsInstance[ComponentDictionary.IncreaseVector(1375)] = 13;
            keywordsInstance[ComponentDictionary.IncreaseVector(1388)] = 14;
            keywordsInstance[ComponentDictionary.IncreaseVector(1401)] = 15;
            keywordsInstance[ComponentDictionary.IncreaseVector(1412)] = 16;
            keywordsInstance[ComponentDictionary.IncreaseVector(1421)] = 17;
            keywordsInstance[ComponentDictionary.IncreaseVector(1428)] = 18;
            keywordsInstance[ComponentDictionary.IncreaseVector(1435)] = 19;
            keywordsInstance[ComponentDictionary.IncreaseVector(1446)] = 20;
            keywordsInstance[ComponentDictionary.IncreaseVector(1455)] = 21;
            keywordsInstance[ComponentDictionary.IncreaseVector(1464)] = 22;
            keywordsInstance[ComponentDictionary.IncreaseVector(1471)] = 23;
            keywordsInstance[ComponentDictionary.IncreaseVector(1482)] = 24;
            keywordsInstance[ComponentDictionary.IncreaseVector(1493)] = 25;
            keywordsInstance[ComponentDictionary.IncreaseVector(1502)] = 26;
            keywordsInstance[ComponentDictionary.IncreaseVector(1513)] = 27;
            keywordsInstance[ComponentDictionary.IncreaseVector(1532)] = 28;
            keywordsInstance[ComponentDictionary.IncreaseVector(1541)] = 29;
            keywordsInstance[ComponentDictionary.IncreaseVector(1552)] = 30;
            keywordsInstance[ComponentDictionary.IncreaseVector(1567)] = 31;
            keywordsInstance[ComponentDictionary.IncreaseVector(1584)] = 32;
            // From code 33 to 59 the arguments step by 3 each time. The code only counts
            // statements, so inserting a line inside this run means renumbering every value after
            // it by hand to keep the codes contiguous.
            keywordsInstance[ComponentDictionary.IncreaseVector(1589)] = 33;
            keywordsInstance[ComponentDictionary.IncreaseVector(1592)] = 34;
            keywordsInstance[ComponentDictionary.IncreaseVector(1595)] = 35;
            keywordsInstance[ComponentDictionary.IncreaseVector(1598)] = 36;
            keywordsInstance[ComponentDictionary.IncreaseVector(1601)] = 37;
            keywordsInstance[ComponentDictionary.IncreaseVector(1604)] = 38;
            keywordsInstance[ComponentDictionary.IncreaseVector(1607)] = 39;
            keywordsInstance[ComponentDictionary.IncreaseVector(1610)] = 40;
            keywordsInstance[ComponentDictionary.IncreaseVector(1613)] = 41;
            keywordsInstance[ComponentDictionary.IncreaseVector(1616)] = 42;
            keywordsInstance[ComponentDictionary.IncreaseVector(1619)] = 43;
            keywordsInstance[ComponentDictionary.IncreaseVector(1622)] = 44;
            keywordsInstance[ComponentDictionary.IncreaseVector(1625)] = 45;
            keywordsInstance[ComponentDictionary.IncreaseVector(1628)] = 46;
            keywordsInstance[ComponentDictionary.IncreaseVector(1631)] = 47;
            keywordsInstance[ComponentDictionary.IncreaseVector(1634)] = 48;
            keywordsInstance[ComponentDictionary.IncreaseVector(1637)] = 49;
            keywordsInstance[ComponentDictionary.IncreaseVector(1640)] = 50;
            keywordsInstance[ComponentDictionary.IncreaseVector(1643)] = 51;
            keywordsInstance[ComponentDictionary.IncreaseVector(1646)] = 52;
            keywordsInstance[ComponentDictionary.IncreaseVector(1649)] = 53;
            keywordsInstance[ComponentDictionary.IncreaseVector(1652)] = 54;
            keywordsInstance[ComponentDictionary.IncreaseVector(1655)] = 55;
            keywordsInstance[ComponentDictionary.IncreaseVector(1658)] = 56;
            keywordsInstance[ComponentDictionary.IncreaseVector(1661)] = 57;
            keywordsInstance[ComponentDictionary.IncreaseVector(1664)] = 58;
            keywordsInstance[ComponentDictionary.IncreaseVector(1667)] = 59;
            keywordsInstance[ComponentDictionary.IncreaseVector(1690)] = 60;
            keywordsInstance[ComponentDictionary.IncreaseVector(1709)] = 61;
            keywordsInstance[ComponentDictionary.IncreaseVector(1734)] = 62;
            keywordsInstance[ComponentDictionary.IncreaseVector(1757)] = 63;
            keywordsInstance[ComponentDictionary.IncreaseVector(2481)] = 64;
            // From code 65 to 91 the arguments again step by 3. The same rule applies: the
            // right-hand values must stay in sequence if lines are added or removed.
            keywordsInstance[ComponentDictionary.IncreaseVector(1797)] = 65;
            keywordsInstance[ComponentDictionary.IncreaseVector(1800)] = 66;
            keywordsInstance[ComponentDictionary.IncreaseVector(1803)] = 67;
            keywordsInstance[ComponentDictionary.IncreaseVector(1806)] = 68;
            keywordsInstance[ComponentDictionary.IncreaseVector(1809)] = 69;
            keywordsInstance[ComponentDictionary.IncreaseVector(1812)] = 70;
            keywordsInstance[ComponentDictionary.IncreaseVector(1815)] = 71;
            keywordsInstance[ComponentDictionary.IncreaseVector(1818)] = 72;
            keywordsInstance[ComponentDictionary.IncreaseVector(1821)] = 73;
            keywordsInstance[ComponentDictionary.IncreaseVector(1824)] = 74;
            keywordsInstance[ComponentDictionary.IncreaseVector(1827)] = 75;
            keywordsInstance[ComponentDictionary.IncreaseVector(1830)] = 76;
            keywordsInstance[ComponentDictionary.IncreaseVector(1833)] = 77;
            keywordsInstance[ComponentDictionary.IncreaseVector(1836)] = 78;
            keywordsInstance[ComponentDictionary.IncreaseVector(1839)] = 79;
            keywordsInstance[ComponentDictionary.IncreaseVector(1842)] = 80;
            keywordsInstance[ComponentDictionary.IncreaseVector(1845)] = 81;
            keywordsInstance[ComponentDictionary.IncreaseVector(1848)] = 82;
            keywordsInstance[ComponentDictionary.IncreaseVector(1851)] = 83;
            keywordsInstance[ComponentDictionary.IncreaseVector(1854)] = 84;
            keywordsInstance[ComponentDictionary.IncreaseVector(1857)] = 85;
            keywordsInstance[ComponentDictionary.IncreaseVector(1860)] = 86;
            keywordsInstance[ComponentDictionary.IncreaseVector(1863)] = 87;
            keywordsInstance[ComponentDictionary.IncreaseVector(1866)] = 88;
            keywordsInstance[ComponentDictionary.IncreaseVector(1869)] = 89;
            keywordsInstance[ComponentDictionary.IncreaseVector(1872)] = 90;
            keywordsInstance[ComponentDictionary.IncreaseVector(1875)] = 91;
            keywordsInstance[ComponentDictionary.IncreaseVector(1894)] = 92;
            keywordsInstance[ComponentDictionary.IncreaseVector(1901)] = 93;
            keywordsInstance[ComponentDictionary.IncreaseVector(1922)] = 94;
            // Argument 2293 appears here and again for codes 97, 109, 111, 112, 117 and 125. If
            // IncreaseVector returns equal strings for equal arguments, each of these assignments
            // overwrites the one before. That key would then map to 125, and codes 95, 97, 109,
            // 111, 112 and 117 would be held by no key.
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 95;
            keywordsInstance[ComponentDictionary.IncreaseVector(7805)] = 96;
            // Trace for the repeated argument: under equal strings, after this line the key maps
            // to 97 instead of 95. The dictionary's Count does not grow, because an existing entry
            // was replaced rather than added.
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 97;
            keywordsInstance[ComponentDictionary.IncreaseVector(2306)] = 98;
            keywordsInstance[ComponentDictionary.IncreaseVector(2014)] = 99;
            keywordsInstance[ComponentDictionary.IncreaseVector(2335)] = 100;
            keywordsInstance[ComponentDictionary.IncreaseVector(2416)] = 101;
            keywordsInstance[ComponentDictionary.IncreaseVector(2213)] = 102;
            keywordsInstance[ComponentDictionary.IncreaseVector(2226)] = 103;
            keywordsInstance[ComponentDictionary.IncreaseVector(2503)] = 104;
            keywordsInstance[ComponentDictionary.IncreaseVector(2433)] = 105;
            keywordsInstance[ComponentDictionary.IncreaseVector(3527)] = 106;
            keywordsInstance[ComponentDictionary.IncreaseVector(2134)] = 107;
            keywordsInstance[ComponentDictionary.IncreaseVector(2735)] = 108;
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 109;
            keywordsInstance[ComponentDictionary.IncreaseVector(3640)] = 110;
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 111;
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 112;
            keywordsInstance[ComponentDictionary.IncreaseVector(1778)] = 113;
            keywordsInstance[ComponentDictionary.IncreaseVector(1277)] = 114;
            keywordsInstance[ComponentDictionary.IncreaseVector(2082)] = 115;
            keywordsInstance[ComponentDictionary.IncreaseVector(2360)] = 116;
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 117;
            keywordsInstance[ComponentDictionary.IncreaseVector(2200)] = 118;
            keywordsInstance[ComponentDictionary.IncreaseVector(2668)] = 119;
            keywordsInstance[ComponentDictionary.IncreaseVector(2524)] = 120;
            keywordsInstance[ComponentDictionary.IncreaseVector(2888)] = 121;
            keywordsInstance[ComponentDictionary.IncreaseVector(3992)] = 122;
            keywordsInstance[ComponentDictionary.IncreaseVector(2161)] = 123;
            keywordsInstance[ComponentDictionary.IncreaseVector(2813)] = 124;
            // This is the last write with argument 2293. If the calls return equal strings, this
            // is the value lookups for that key see once the method ends: 125.
            keywordsInstance[ComponentDictionary.IncreaseVector(2293)] = 125;
            keywordsInstance[ComponentDictionary.IncreaseVector(4105)] = 126;
            keywordsInstance[ComponentDictionary.IncreaseVector(3621)] = 127;
            keywordsInstance[ComponentDictionary.IncreaseVector(1943)] = 128;
            keywordsInstance[ComponentDictionary.IncreaseVector(1964)] = 129;
            keywordsInstance[ComponentDictionary.IncreaseVector(1973)] = 130;
            keywordsInstance[ComponentDictionary.IncreaseVector(2042)] = 131;
            keywordsInstance[ComponentDictionary.IncreaseVector(2007)] = 132;
            keywordsInstance[ComponentDictionary.IncreaseVector(2993)] = 133;
            keywordsInstance[ComponentDictionary.IncreaseVector(2027)] = 134;
            keywordsInstance[ComponentDictionary.IncreaseVector(2578)] = 135;
            keywordsInstance[ComponentDictionary.IncreaseVector(3169)] = 136;
            keywordsInstance[ComponentDictionary.IncreaseVector(2686)] = 137;
            keywordsInstance[ComponentDictionary.IncreaseVector(2107)] = 138;
            keywordsInstance[ComponentDictionary.IncreaseVector(2862)] = 139;
            // Argument 1375 was already used for code 13. If both calls return the same string,
            // this assignment replaces 13 with 140, and no key would map to 13 after the method
            // ends.
            keywordsInstance[ComponentDictionary.IncreaseVector(1375)] = 140;
            keywordsInstance[ComponentDictionary.IncreaseVector(3086)] = 141;
            keywordsInstance[ComponentDictionary.IncreaseVector(2535)] = 142;
            keywordsInstance[ComponentDictionary.IncreaseVector(3012)] = 143;
            keywordsInstance[ComponentDictionary.IncreaseVector(2929)] = 144;
            keywordsInstance[ComponentDictionary.IncreaseVector(3063)] = 145;
            keywordsInstance[ComponentDictionary.IncreaseVector(3142)] = 146;
            keywordsInstance[ComponentDictionary.IncreaseVector(2492)] = 147;
            keywordsInstance[ComponentDictionary.IncreaseVector(2883)] = 148;
            keywordsInstance[ComponentDictionary.IncreaseVector(2274)] = 149;
            keywordsInstance[ComponentDictionary.IncreaseVector(2245)] = 150;
            keywordsInstance[ComponentDictionary.IncreaseVector(2604)] = 151;
            keywordsInstance[ComponentDictionary.IncreaseVector(2839)] = 152;
            keywordsInstance[ComponentDictionary.IncreaseVector(2740)] = 153;
            keywordsInstance[ComponentDictionary.IncreaseVector(2387)] = 154;
            keywordsInstance[ComponentDictionary.IncreaseVector(2959)] = 155;
            keywordsInstance[ComponentDictionary.IncreaseVector(2914)] = 156;
            keywordsInstance[ComponentDictionary.IncreaseVector(3036)] = 157;
            keywordsInstance[ComponentDictionary.IncreaseVector(2456)] = 158;
            keywordsInstance[ComponentDictionary.IncreaseVector(3243)] = 159;
            keywordsInstance[ComponentDictionary.IncreaseVector(3188)] = 160;
            keywordsInstance[ComponentDictionary.IncreaseVector(3201)] = 161;
            keywordsInstance[ComponentDictionary.IncreaseVector(3267)] = 162;
            keywordsInstance[ComponentDictionary.IncreaseVector(3224)] = 163;
            keywordsInstance[ComponentDictionary.IncreaseVector(3256)] = 164;
            keywordsInstance[ComponentDictionary.IncreaseVector(2681)] = 165;
            keywordsInstance[ComponentDictionary.IncreaseVector(3280)] = 166;
            keywordsInstance[ComponentDictionary.IncreaseVector(3352)] = 167;
            keywordsInstance[ComponentDictionary.IncreaseVector(3297)] = 168;
            keywordsInstance[ComponentDictionary.IncreaseVector(3310)] = 169;
            keywordsInstance[ComponentDictionary.IncreaseVector(3333)] = 170;
            keywordsInstance[ComponentDictionary.IncreaseVector(3420)] = 171;
            keywordsInstance[ComponentDictionary.IncreaseVector(3365)] = 172;
            keywordsInstance[ComponentDictionary.IncreaseVector(3378)] = 173;
            keywordsInstance[ComponentDictionary.IncreaseVector(3401)] = 174;
            keywordsInstance[ComponentDictionary.IncreaseVector(2907)] = 175;
            keywordsInstance[ComponentDictionary.IncreaseVector(3433)] = 176;
            keywordsInstance[ComponentDictionary.IncreaseVector(3501)] = 177;
            keywordsInstance[ComponentDictionary.IncreaseVector(3446)] = 178;
            keywordsInstance[ComponentDictionary.IncreaseVector(3459)] = 179;
            keywordsInstance[ComponentDictionary.IncreaseVector(3514)] = 180;
            keywordsInstance[ComponentDictionary.IncreaseVector(3482)] = 181;
            keywordsInstance[ComponentDictionary.IncreaseVector(3125)] = 182;
            keywordsInstance[ComponentDictionary.IncreaseVector(2722)] = 183;
            keywordsInstance[ComponentDictionary.IncreaseVector(3595)] = 184;
            keywordsInstance[ComponentDictionary.IncreaseVector(3540)] = 185;
            keywordsInstance[ComponentDictionary.IncreaseVector(3553)] = 186;
            keywordsInstance[ComponentDictionary.IncreaseVector(3576)] = 187;
            keywordsInstance[ComponentDictionary.IncreaseVector(3608)] = 188;
            keywordsInstance[ComponentDictionary.IncreaseVector(2948)] = 189;
            keywordsInstance[ComponentDictionary.IncreaseVector(2818)] = 190;
            keywordsInstance[ComponentDictionary.IncreaseVector(3708)] = 191;
            keywordsInstance[ComponentDictionary.IncreaseVector(3653)] = 192;
            keywordsInstance[ComponentDictionary.IncreaseVector(3666)] = 193;
            keywordsInstance[ComponentDictionary.IncreaseVector(3732)] = 194;
            keywordsInstance[ComponentDictionary.IncreaseVector(3689)] = 195;
            keywordsInstance[ComponentDictionary.IncreaseVector(3721)] = 196;
            keywordsInstance[ComponentDictionary.IncreaseVector(2765)] = 197;
            keywordsInstance[ComponentDictionary.IncreaseVector(3745)] = 198;
            keywordsInstance[ComponentDictionary.IncreaseVector(3817)] = 199;
            keywordsInstance[ComponentDictionary.IncreaseVector(3762)] = 200;
            keywordsInstance[ComponentDictionary.IncreaseVector(3775)] = 201;
            keywordsInstance[ComponentDictionary.IncreaseVector(3798)] = 202;
            keywordsInstance[ComponentDictionary.IncreaseVector(3885)] = 203;
            keywordsInstance[ComponentDictionary.IncreaseVector(3830)] = 204;
            keywordsInstance[ComponentDictionary.IncreaseVector(3843)] = 205;
            keywordsInstance[ComponentDictionary.IncreaseVector(3866)] = 206;
            keywordsInstance[ComponentDictionary.IncreaseVector(3118)] = 207;
            keywordsInstance[ComponentDictionary.IncreaseVector(3898)] = 208;
            keywordsInstance[ComponentDictionary.IncreaseVector(3966)] = 209;
            keywordsInstance[ComponentDictionary.IncreaseVector(3911)] = 210;
            keywordsInstance[ComponentDictionary.IncreaseVector(3924)] = 211;
            keywordsInstance[ComponentDictionary.IncreaseVector(3979)] = 212;
            keywordsInstance[ComponentDictionary.IncreaseVector(3947)] = 213;
            keywordsInstance[ComponentDictionary.IncreaseVector(2980)] = 214;
            keywordsInstance[ComponentDictionary.IncreaseVector(2800)] = 215;
            keywordsInstance[ComponentDictionary.IncreaseVector(4060)] = 216;
            keywordsInstance[ComponentDictionary.IncreaseVector(4005)] = 217;
            keywordsInstance[ComponentDictionary.IncreaseVector(4018)] = 218;
            keywordsInstance[ComponentDictionary.IncreaseVector(4041)] = 219;
            keywordsInstance[ComponentDictionary.IncreaseVector(4073)] = 220;
            keywordsInstance[ComponentDictionary.IncreaseVector(3025)] = 221;
            // The last statement assigns 222, the highest code. The dictionary holds at most 223
            // entries, and fewer whenever two calls returned equal strings, so its Count does not
            // tell the largest code or the number of statements.
            keywordsInstance[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
    }
}
