/*
 * Builds a lookup table that maps each string returned by ComponentDictionary.IncreaseVector to an
 * integer, using one statement per entry. The single method creates a new Dictionary<string, int>,
 * stores it in the static field currentHandler, and then fills it. Each statement pairs one
 * IncreaseVector result with the next value from 0 through 222, in the order written. The table
 * lives in a static field, so every ActivatorToken shares it. A lookup against currentHandler only
 * sees these entries after this method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// This class represents an activator token.
    /// </summary>
    internal partial class ActivatorToken : TextFileQueue
    {
        /// <summary>
        /// Initialize this class.
        /// </summary>
        private static void PublishXmlFile()
        {
            // A fresh dictionary replaces the previous one on every call. Running the method again
            // drops any entries added to the old table since the last run, and any holder of a
            // reference to the old instance keeps reading that old instance. The default string
            // comparer is used, so keys match ordinally and case-sensitively. No capacity is
            // given, so the table grows as entries are added.
            currentHandler = new Dictionary<string, int>();
            // Each key is the result of calling ComponentDictionary.IncreaseVector with an
            // integer. Each value is the position of the statement, counting from 0. The indexer
            // setter is used rather than Add, so a key already present is overwritten instead of
            // raising an exception. A null result from IncreaseVector would throw
            // ArgumentNullException and leave the table only partly filled.
            currentHandler[ComponentDictionary.IncreaseVector(1168)] = 0;
            currentHandler[ComponentDictionary.IncreaseVector(1179)] = 1;
            currentHandler[ComponentDictionary.IncreaseVector(1192)] = 2;
            currentHandler[ComponentDictionary.IncreaseVector(1209)] = 3;
            currentHandler[ComponentDictionary.IncreaseVector(1230)] = 4;
            currentHandler[ComponentDictionary.IncreaseVector(1243)] = 5;
            currentHandler[ComponentDictionary.IncreaseVector(1258)] = 6;
            // The stored value depends only on where the statement sits in this list, not on the
            // argument passed. For example, 2059 breaks the rising run of arguments around it and
            // still maps to 7. Reordering, inserting or removing statements shifts the number that
            // every following string receives.
            currentHandler[ComponentDictionary.IncreaseVector(2059)] = 7;
            currentHandler[ComponentDictionary.IncreaseVector(1298)] = 8;
            currentHandler[ComponentDictionary.IncreaseVector(1317)] = 9;
            currentHandler[ComponentDictionary.IncreaseVector(1338)] = 10;
            currentHandler[ComponentDictionary.IncreaseVector(1355)] = 11;
            currentHandler[ComponentDictionary.IncreaseVector(1364)] = 12;
            currentHandler[ComponentDictionary.IncreaseVector(1375)] = 13;
            currentHandler[ComponentDictionary.IncreaseVector(1388)] = 14;
            currentHandler[ComponentDictionary.IncreaseVector(1401)] = 15;
            currentHandler[ComponentDictionary.IncreaseVector(1412)] = 16;
            currentHandler[ComponentDictionary.IncreaseVector(1421)] = 17;
            currentHandler[ComponentDictionary.IncreaseVector(1428)] = 18;
            currentHandler[ComponentDictionary.IncreaseVector(1435)] = 19;
            currentHandler[ComponentDictionary.IncreaseVector(1446)] = 20;
            currentHandler[ComponentDictionary.IncreaseVector(1455)] = 21;
            currentHandler[ComponentDictionary.IncreaseVector(1464)] = 22;
            currentHandler[ComponentDictionary.IncreaseVector(1471)] = 23;
            currentHandler[ComponentDictionary.IncreaseVector(1482)] = 24;
            currentHandler[ComponentDictionary.IncreaseVector(1493)] = 25;
            currentHandler[ComponentDictionary.IncreaseVector(1502)] = 26;
            currentHandler[ComponentDictionary.IncreaseVector(1513)] = 27;
            currentHandler[ComponentDictionary.IncreaseVector(1532)] = 28;
            currentHandler[ComponentDictionary.IncreaseVector(1541)] = 29;
            currentHandler[ComponentDictionary.IncreaseVector(1552)] = 30;
            currentHandler[ComponentDictionary.IncreaseVector(1567)] = 31;
            currentHandler[ComponentDictionary.IncreaseVector(1584)] = 32;
            // From here the arguments rise by 3 per entry, up to 1667 for value 59. That spacing
            // has no effect on the values, which keep counting up by one per statement.
            currentHandler[ComponentDictionary.IncreaseVector(1589)] = 33;
            currentHandler[ComponentDictionary.IncreaseVector(1592)] = 34;
            currentHandler[ComponentDictionary.IncreaseVector(1595)] = 35;
            currentHandler[ComponentDictionary.IncreaseVector(1598)] = 36;
            currentHandler[ComponentDictionary.IncreaseVector(1601)] = 37;
            currentHandler[ComponentDictionary.IncreaseVector(1604)] = 38;
            currentHandler[ComponentDictionary.IncreaseVector(1607)] = 39;
            currentHandler[ComponentDictionary.IncreaseVector(1610)] = 40;
            currentHandler[ComponentDictionary.IncreaseVector(1613)] = 41;
            currentHandler[ComponentDictionary.IncreaseVector(1616)] = 42;
            currentHandler[ComponentDictionary.IncreaseVector(1619)] = 43;
            currentHandler[ComponentDictionary.IncreaseVector(1622)] = 44;
            currentHandler[ComponentDictionary.IncreaseVector(1625)] = 45;
            currentHandler[ComponentDictionary.IncreaseVector(1628)] = 46;
            currentHandler[ComponentDictionary.IncreaseVector(1631)] = 47;
            currentHandler[ComponentDictionary.IncreaseVector(1634)] = 48;
            currentHandler[ComponentDictionary.IncreaseVector(1637)] = 49;
            currentHandler[ComponentDictionary.IncreaseVector(1640)] = 50;
            currentHandler[ComponentDictionary.IncreaseVector(1643)] = 51;
            currentHandler[ComponentDictionary.IncreaseVector(1646)] = 52;
            currentHandler[ComponentDictionary.IncreaseVector(1649)] = 53;
            currentHandler[ComponentDictionary.IncreaseVector(1652)] = 54;
            currentHandler[ComponentDictionary.IncreaseVector(1655)] = 55;
            currentHandler[ComponentDictionary.IncreaseVector(1658)] = 56;
            currentHandler[ComponentDictionary.IncreaseVector(1661)] = 57;
            currentHandler[ComponentDictionary.IncreaseVector(1664)] = 58;
            currentHandler[ComponentDictionary.IncreaseVector(1667)] = 59;
            currentHandler[ComponentDictionary.IncreaseVector(1690)] = 60;
            currentHandler[ComponentDictionary.IncreaseVector(1709)] = 61;
            currentHandler[ComponentDictionary.IncreaseVector(1734)] = 62;
            currentHandler[ComponentDictionary.IncreaseVector(1757)] = 63;
            // The argument jumps to 2481 for value 64, and the step-by-3 run resumes at 1797 for
            // value 65. The pairing is fixed purely by statement order, so a string that must map
            // to 64 has to stay in this position.
            currentHandler[ComponentDictionary.IncreaseVector(2481)] = 64;
            currentHandler[ComponentDictionary.IncreaseVector(1797)] = 65;
            currentHandler[ComponentDictionary.IncreaseVector(1800)] = 66;
            currentHandler[ComponentDictionary.IncreaseVector(1803)] = 67;
            currentHandler[ComponentDictionary.IncreaseVector(1806)] = 68;
            currentHandler[ComponentDictionary.IncreaseVector(1809)] = 69;
            currentHandler[ComponentDictionary.IncreaseVector(1812)] = 70;
            currentHandler[ComponentDictionary.IncreaseVector(1815)] = 71;
            currentHandler[ComponentDictionary.IncreaseVector(1818)] = 72;
            currentHandler[ComponentDictionary.IncreaseVector(1821)] = 73;
            currentHandler[ComponentDictionary.IncreaseVector(1824)] = 74;
            currentHandler[ComponentDictionary.IncreaseVector(1827)] = 75;
            currentHandler[ComponentDictionary.IncreaseVector(1830)] = 76;
            currentHandler[ComponentDictionary.IncreaseVector(1833)] = 77;
            currentHandler[ComponentDictionary.IncreaseVector(1836)] = 78;
            currentHandler[ComponentDictionary.IncreaseVector(1839)] = 79;
            currentHandler[ComponentDictionary.IncreaseVector(1842)] = 80;
            currentHandler[ComponentDictionary.IncreaseVector(1845)] = 81;
            currentHandler[ComponentDictionary.IncreaseVector(1848)] = 82;
            currentHandler[ComponentDictionary.IncreaseVector(1851)] = 83;
            currentHandler[ComponentDictionary.IncreaseVector(1854)] = 84;
            currentHandler[ComponentDictionary.IncreaseVector(1857)] = 85;
            currentHandler[ComponentDictionary.IncreaseVector(1860)] = 86;
            currentHandler[ComponentDictionary.IncreaseVector(1863)] = 87;
            currentHandler[ComponentDictionary.IncreaseVector(1866)] = 88;
            currentHandler[ComponentDictionary.IncreaseVector(1869)] = 89;
            currentHandler[ComponentDictionary.IncreaseVector(1872)] = 90;
            currentHandler[ComponentDictionary.IncreaseVector(1875)] = 91;
            currentHandler[ComponentDictionary.IncreaseVector(1894)] = 92;
            currentHandler[ComponentDictionary.IncreaseVector(1901)] = 93;
            currentHandler[ComponentDictionary.IncreaseVector(1922)] = 94;
            // The argument 2293 is passed here for value 95 and again for 97, 109, 111, 112, 117
            // and 125. If IncreaseVector returns equal strings for equal arguments, each later
            // assignment replaces the one before it. In that case the values 95, 97, 109, 111, 112
            // and 117 end up held by no key, and the table has fewer than 223 entries.
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 95;
            currentHandler[ComponentDictionary.IncreaseVector(7805)] = 96;
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 97;
            currentHandler[ComponentDictionary.IncreaseVector(2306)] = 98;
            currentHandler[ComponentDictionary.IncreaseVector(2014)] = 99;
            currentHandler[ComponentDictionary.IncreaseVector(2335)] = 100;
            currentHandler[ComponentDictionary.IncreaseVector(2416)] = 101;
            currentHandler[ComponentDictionary.IncreaseVector(2213)] = 102;
            currentHandler[ComponentDictionary.IncreaseVector(2226)] = 103;
            currentHandler[ComponentDictionary.IncreaseVector(2503)] = 104;
            currentHandler[ComponentDictionary.IncreaseVector(2433)] = 105;
            currentHandler[ComponentDictionary.IncreaseVector(3527)] = 106;
            currentHandler[ComponentDictionary.IncreaseVector(2134)] = 107;
            currentHandler[ComponentDictionary.IncreaseVector(2735)] = 108;
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 109;
            currentHandler[ComponentDictionary.IncreaseVector(3640)] = 110;
            // A string that IncreaseVector produces for an argument not listed in this method has
            // no entry. Reading it through the indexer throws KeyNotFoundException, while
            // TryGetValue returns false and leaves the out value at 0. A reader therefore cannot
            // tell a missing key from value 0 by the out value alone.
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 111;
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 112;
            currentHandler[ComponentDictionary.IncreaseVector(1778)] = 113;
            currentHandler[ComponentDictionary.IncreaseVector(1277)] = 114;
            currentHandler[ComponentDictionary.IncreaseVector(2082)] = 115;
            currentHandler[ComponentDictionary.IncreaseVector(2360)] = 116;
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 117;
            currentHandler[ComponentDictionary.IncreaseVector(2200)] = 118;
            currentHandler[ComponentDictionary.IncreaseVector(2668)] = 119;
            currentHandler[ComponentDictionary.IncreaseVector(2524)] = 120;
            currentHandler[ComponentDictionary.IncreaseVector(2888)] = 121;
            currentHandler[ComponentDictionary.IncreaseVector(3992)] = 122;
            currentHandler[ComponentDictionary.IncreaseVector(2161)] = 123;
            currentHandler[ComponentDictionary.IncreaseVector(2813)] = 124;
            // This is the last of the seven assignments with argument 2293. Under the condition
            // noted for value 95, this one stands, so that key finally maps to 125 rather than 95.
            currentHandler[ComponentDictionary.IncreaseVector(2293)] = 125;
            currentHandler[ComponentDictionary.IncreaseVector(4105)] = 126;
            currentHandler[ComponentDictionary.IncreaseVector(3621)] = 127;
            currentHandler[ComponentDictionary.IncreaseVector(1943)] = 128;
            currentHandler[ComponentDictionary.IncreaseVector(1964)] = 129;
            currentHandler[ComponentDictionary.IncreaseVector(1973)] = 130;
            currentHandler[ComponentDictionary.IncreaseVector(2042)] = 131;
            currentHandler[ComponentDictionary.IncreaseVector(2007)] = 132;
            currentHandler[ComponentDictionary.IncreaseVector(2993)] = 133;
            currentHandler[ComponentDictionary.IncreaseVector(2027)] = 134;
            currentHandler[ComponentDictionary.IncreaseVector(2578)] = 135;
            currentHandler[ComponentDictionary.IncreaseVector(3169)] = 136;
            currentHandler[ComponentDictionary.IncreaseVector(2686)] = 137;
            currentHandler[ComponentDictionary.IncreaseVector(2107)] = 138;
            currentHandler[ComponentDictionary.IncreaseVector(2862)] = 139;
            // The argument 1375 was already used for value 13. If the same argument yields the
            // same string, this assignment overwrites that entry: the string maps to 140, and 13
            // is left without a key.
            currentHandler[ComponentDictionary.IncreaseVector(1375)] = 140;
            currentHandler[ComponentDictionary.IncreaseVector(3086)] = 141;
            currentHandler[ComponentDictionary.IncreaseVector(2535)] = 142;
            currentHandler[ComponentDictionary.IncreaseVector(3012)] = 143;
            currentHandler[ComponentDictionary.IncreaseVector(2929)] = 144;
            currentHandler[ComponentDictionary.IncreaseVector(3063)] = 145;
            currentHandler[ComponentDictionary.IncreaseVector(3142)] = 146;
            currentHandler[ComponentDictionary.IncreaseVector(2492)] = 147;
            currentHandler[ComponentDictionary.IncreaseVector(2883)] = 148;
            currentHandler[ComponentDictionary.IncreaseVector(2274)] = 149;
            currentHandler[ComponentDictionary.IncreaseVector(2245)] = 150;
            currentHandler[ComponentDictionary.IncreaseVector(2604)] = 151;
            currentHandler[ComponentDictionary.IncreaseVector(2839)] = 152;
            currentHandler[ComponentDictionary.IncreaseVector(2740)] = 153;
            currentHandler[ComponentDictionary.IncreaseVector(2387)] = 154;
            currentHandler[ComponentDictionary.IncreaseVector(2959)] = 155;
            currentHandler[ComponentDictionary.IncreaseVector(2914)] = 156;
            currentHandler[ComponentDictionary.IncreaseVector(3036)] = 157;
            currentHandler[ComponentDictionary.IncreaseVector(2456)] = 158;
            currentHandler[ComponentDictionary.IncreaseVector(3243)] = 159;
            currentHandler[ComponentDictionary.IncreaseVector(3188)] = 160;
            currentHandler[ComponentDictionary.IncreaseVector(3201)] = 161;
            currentHandler[ComponentDictionary.IncreaseVector(3267)] = 162;
            currentHandler[ComponentDictionary.IncreaseVector(3224)] = 163;
            currentHandler[ComponentDictionary.IncreaseVector(3256)] = 164;
            currentHandler[ComponentDictionary.IncreaseVector(2681)] = 165;
            currentHandler[ComponentDictionary.IncreaseVector(3280)] = 166;
            currentHandler[ComponentDictionary.IncreaseVector(3352)] = 167;
            currentHandler[ComponentDictionary.IncreaseVector(3297)] = 168;
            currentHandler[ComponentDictionary.IncreaseVector(3310)] = 169;
            currentHandler[ComponentDictionary.IncreaseVector(3333)] = 170;
            currentHandler[ComponentDictionary.IncreaseVector(3420)] = 171;
            currentHandler[ComponentDictionary.IncreaseVector(3365)] = 172;
            currentHandler[ComponentDictionary.IncreaseVector(3378)] = 173;
            currentHandler[ComponentDictionary.IncreaseVector(3401)] = 174;
            currentHandler[ComponentDictionary.IncreaseVector(2907)] = 175;
            currentHandler[ComponentDictionary.IncreaseVector(3433)] = 176;
            currentHandler[ComponentDictionary.IncreaseVector(3501)] = 177;
            currentHandler[ComponentDictionary.IncreaseVector(3446)] = 178;
            currentHandler[ComponentDictionary.IncreaseVector(3459)] = 179;
            currentHandler[ComponentDictionary.IncreaseVector(3514)] = 180;
            currentHandler[ComponentDictionary.IncreaseVector(3482)] = 181;
            currentHandler[ComponentDictionary.IncreaseVector(3125)] = 182;
            // Past value 128 the arguments follow no regular step. The only way to find which
            // argument belongs to a given value is to read the statement at that position. Each
            // value is still written exactly once.
            currentHandler[ComponentDictionary.IncreaseVector(2722)] = 183;
            currentHandler[ComponentDictionary.IncreaseVector(3595)] = 184;
            currentHandler[ComponentDictionary.IncreaseVector(3540)] = 185;
            currentHandler[ComponentDictionary.IncreaseVector(3553)] = 186;
            currentHandler[ComponentDictionary.IncreaseVector(3576)] = 187;
            currentHandler[ComponentDictionary.IncreaseVector(3608)] = 188;
            currentHandler[ComponentDictionary.IncreaseVector(2948)] = 189;
            currentHandler[ComponentDictionary.IncreaseVector(2818)] = 190;
            currentHandler[ComponentDictionary.IncreaseVector(3708)] = 191;
            currentHandler[ComponentDictionary.IncreaseVector(3653)] = 192;
            currentHandler[ComponentDictionary.IncreaseVector(3666)] = 193;
            currentHandler[ComponentDictionary.IncreaseVector(3732)] = 194;
            currentHandler[ComponentDictionary.IncreaseVector(3689)] = 195;
            currentHandler[ComponentDictionary.IncreaseVector(3721)] = 196;
            currentHandler[ComponentDictionary.IncreaseVector(2765)] = 197;
            currentHandler[ComponentDictionary.IncreaseVector(3745)] = 198;
            currentHandler[ComponentDictionary.IncreaseVector(3817)] = 199;
            currentHandler[ComponentDictionary.IncreaseVector(3762)] = 200;
            currentHandler[ComponentDictionary.IncreaseVector(3775)] = 201;
            currentHandler[ComponentDictionary.IncreaseVector(3798)] = 202;
            currentHandler[ComponentDictionary.IncreaseVector(3885)] = 203;
            currentHandler[ComponentDictionary.IncreaseVector(3830)] = 204;
            currentHandler[ComponentDictionary.IncreaseVector(3843)] = 205;
            currentHandler[ComponentDictionary.IncreaseVector(3866)] = 206;
            currentHandler[ComponentDictionary.IncreaseVector(3118)] = 207;
            currentHandler[ComponentDictionary.IncreaseVector(3898)] = 208;
            currentHandler[ComponentDictionary.IncreaseVector(3966)] = 209;
            currentHandler[ComponentDictionary.IncreaseVector(3911)] = 210;
            currentHandler[ComponentDictionary.IncreaseVector(3924)] = 211;
            currentHandler[ComponentDictionary.IncreaseVector(3979)] = 212;
            currentHandler[ComponentDictionary.IncreaseVector(3947)] = 213;
            currentHandler[ComponentDictionary.IncreaseVector(2980)] = 214;
            currentHandler[ComponentDictionary.IncreaseVector(2800)] = 215;
            currentHandler[ComponentDictionary.IncreaseVector(4060)] = 216;
            currentHandler[ComponentDictionary.IncreaseVector(4005)] = 217;
            currentHandler[ComponentDictionary.IncreaseVector(4018)] = 218;
            currentHandler[ComponentDictionary.IncreaseVector(4041)] = 219;
            currentHandler[ComponentDictionary.IncreaseVector(4073)] = 220;
            currentHandler[ComponentDictionary.IncreaseVector(3025)] = 221;
            // The highest value stored is 222, so an array indexed by these values needs 223
            // slots. The number of keys can be smaller than 223 when later assignments overwrite
            // earlier keys, as with the repeated arguments above. After this statement the table
            // is complete, and currentHandler holds it until the method runs again.
            currentHandler[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
    }
}
