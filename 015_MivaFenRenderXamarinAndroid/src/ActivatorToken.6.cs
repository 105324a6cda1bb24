/*
 * Builds a string-to-integer lookup table for ActivatorToken. A single private static method
 * creates a new dictionary in the static field firstMessage. It fills the dictionary with keys
 * from ComponentDictionary.IncreaseVector, each paired with a code from 0 to 222 in the order the
 * assignments run. The keys are computed at run time rather than written as literals, so the
 * table's contents depend on what IncreaseVector returns for each integer argument. Each entry is
 * written with the indexer, so a key that appears twice keeps the code from its last assignment.
 * The field holds the full table only once the method has run to its end.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivatorToken : TextFileQueue
	{
		/// <summary>
		/// Replaces firstMessage with a freshly built table on every call, so calling it again
		/// discards the earlier dictionary and anything added to it since. The new dictionary is
		/// stored in the field before it is filled. Until the last assignment runs, the field
		/// therefore points to a partly filled table.
		/// </summary>
		private static void UncheckIcon()
		{
            // No comparer is passed, so keys use the default string equality, which is ordinal and
            // case-sensitive. A lookup must match a produced string exactly, character for
            // character, to find its code.
            firstMessage = new Dictionary<string, int>();
            // Each line calls IncreaseVector with an integer argument and uses the returned string
            // as the key, with the integer on the right as that key's code. The indexer adds the
            // key if it is absent and overwrites it if present. Add would instead throw on a
            // repeated key. A null string returned here would make the indexer throw
            // ArgumentNullException.
            firstMessage[ComponentDictionary.IncreaseVector(1168)] = 0;
            firstMessage[ComponentDictionary.IncreaseVector(1179)] = 1;
            firstMessage[ComponentDictionary.IncreaseVector(1192)] = 2;
            firstMessage[ComponentDictionary.IncreaseVector(1209)] = 3;
            firstMessage[ComponentDictionary.IncreaseVector(1230)] = 4;
            firstMessage[ComponentDictionary.IncreaseVector(1243)] = 5;
            firstMessage[ComponentDictionary.IncreaseVector(1258)] = 6;
            // The arguments do not run in ascending order; here 2059 sits between 1258 and 1298.
            // The code a key receives comes only from the value written on its own line, not from
            // the size or position of the argument.
            firstMessage[ComponentDictionary.IncreaseVector(2059)] = 7;
            firstMessage[ComponentDictionary.IncreaseVector(1298)] = 8;
            firstMessage[ComponentDictionary.IncreaseVector(1317)] = 9;
            firstMessage[ComponentDictionary.IncreaseVector(1338)] = 10;
            firstMessage[ComponentDictionary.IncreaseVector(1355)] = 11;
            firstMessage[ComponentDictionary.IncreaseVector(1364)] = 12;
            // The argument 1375 is used again further down with code 140. If IncreaseVector
            // returns the same string both times, the value 13 set here is overwritten later. A
            // lookup after the method finishes then yields 140, and no key is left holding 13.
            firstMessage[ComponentDictionary.IncreaseVector(1375)] = 13;
            firstMessage[ComponentDictionary.IncreaseVector(1388)] = 14;
            firstMessage[ComponentDictionary.IncreaseVector(1401)] = 15;
            firstMessage[ComponentDictionary.IncreaseVector(1412)] = 16;
            firstMessage[ComponentDictionary.IncreaseVector(1421)] = 17;
            firstMessage[ComponentDictionary.IncreaseVector(1428)] = 18;
            firstMessage[ComponentDictionary.IncreaseVector(1435)] = 19;
            firstMessage[ComponentDictionary.IncreaseVector(1446)] = 20;
            firstMessage[ComponentDictionary.IncreaseVector(1455)] = 21;
            firstMessage[ComponentDictionary.IncreaseVector(1464)] = 22;
            firstMessage[ComponentDictionary.IncreaseVector(1471)] = 23;
            firstMessage[ComponentDictionary.IncreaseVector(1482)] = 24;
            firstMessage[ComponentDictionary.IncreaseVector(1493)] = 25;
            firstMessage[ComponentDictionary.IncreaseVector(1502)] = 26;
            firstMessage[ComponentDictionary.IncreaseVector(1513)] = 27;
            firstMessage[ComponentDictionary.IncreaseVector(1532)] = 28;
            firstMessage[ComponentDictionary.IncreaseVector(1541)] = 29;
            firstMessage[ComponentDictionary.IncreaseVector(1552)] = 30;
            firstMessage[ComponentDictionary.IncreaseVector(1567)] = 31;
            firstMessage[ComponentDictionary.IncreaseVector(1584)] = 32;
            // From here up to code 59 the arguments rise in steps of 3 while the codes rise by 1
            // per line. Codes follow line order only, so inserting a line in this run would shift
            // nothing else, because each value is written explicitly.
            firstMessage[ComponentDictionary.IncreaseVector(1589)] = 33;
            firstMessage[ComponentDictionary.IncreaseVector(1592)] = 34;
            firstMessage[ComponentDictionary.IncreaseVector(1595)] = 35;
            firstMessage[ComponentDictionary.IncreaseVector(1598)] = 36;
            firstMessage[ComponentDictionary.IncreaseVector(1601)] = 37;
            firstMessage[ComponentDictionary.IncreaseVector(1604)] = 38;
            firstMessage[ComponentDictionary.IncreaseVector(1607)] = 39;
            firstMessage[ComponentDictionary.IncreaseVector(1610)] = 40;
            firstMessage[ComponentDictionary.IncreaseVector(1613)] = 41;
            firstMessage[ComponentDictionary.IncreaseVector(1616)] = 42;
            firstMessage[ComponentDictionary.IncreaseVector(1619)] = 43;
            firstMessage[ComponentDictionary.IncreaseVector(1622)] = 44;
            firstMessage[ComponentDictionary.IncreaseVector(1625)] = 45;
            firstMessage[ComponentDictionary.IncreaseVector(1628)] = 46;
            firstMessage[ComponentDictionary.IncreaseVector(1631)] = 47;
            firstMessage[ComponentDictionary.IncreaseVector(1634)] = 48;
            firstMessage[ComponentDictionary.IncreaseVector(1637)] = 49;
            firstMessage[ComponentDictionary.IncreaseVector(1640)] = 50;
            firstMessage[ComponentDictionary.IncreaseVector(1643)] = 51;
            firstMessage[ComponentDictionary.IncreaseVector(1646)] = 52;
            firstMessage[ComponentDictionary.IncreaseVector(1649)] = 53;
            firstMessage[ComponentDictionary.IncreaseVector(1652)] = 54;
            firstMessage[ComponentDictionary.IncreaseVector(1655)] = 55;
            firstMessage[ComponentDictionary.IncreaseVector(1658)] = 56;
            firstMessage[ComponentDictionary.IncreaseVector(1661)] = 57;
            firstMessage[ComponentDictionary.IncreaseVector(1664)] = 58;
            firstMessage[ComponentDictionary.IncreaseVector(1667)] = 59;
            firstMessage[ComponentDictionary.IncreaseVector(1690)] = 60;
            firstMessage[ComponentDictionary.IncreaseVector(1709)] = 61;
            firstMessage[ComponentDictionary.IncreaseVector(1734)] = 62;
            firstMessage[ComponentDictionary.IncreaseVector(1757)] = 63;
            // Another out-of-order argument: 2481 sits between 1757 and 1797 and receives code 64.
            // Reordering lines would not change any code, since each is a literal.
            firstMessage[ComponentDictionary.IncreaseVector(2481)] = 64;
            firstMessage[ComponentDictionary.IncreaseVector(1797)] = 65;
            firstMessage[ComponentDictionary.IncreaseVector(1800)] = 66;
            firstMessage[ComponentDictionary.IncreaseVector(1803)] = 67;
            firstMessage[ComponentDictionary.IncreaseVector(1806)] = 68;
            firstMessage[ComponentDictionary.IncreaseVector(1809)] = 69;
            firstMessage[ComponentDictionary.IncreaseVector(1812)] = 70;
            firstMessage[ComponentDictionary.IncreaseVector(1815)] = 71;
            firstMessage[ComponentDictionary.IncreaseVector(1818)] = 72;
            firstMessage[ComponentDictionary.IncreaseVector(1821)] = 73;
            firstMessage[ComponentDictionary.IncreaseVector(1824)] = 74;
            firstMessage[ComponentDictionary.IncreaseVector(1827)] = 75;
            firstMessage[ComponentDictionary.IncreaseVector(1830)] = 76;
            firstMessage[ComponentDictionary.IncreaseVector(1833)] = 77;
            firstMessage[ComponentDictionary.IncreaseVector(1836)] = 78;
            firstMessage[ComponentDictionary.IncreaseVector(1839)] = 79;
            firstMessage[ComponentDictionary.IncreaseVector(1842)] = 80;
            firstMessage[ComponentDictionary.IncreaseVector(1845)] = 81;
            firstMessage[ComponentDictionary.IncreaseVector(1848)] = 82;
            firstMessage[ComponentDictionary.IncreaseVector(1851)] = 83;
            firstMessage[ComponentDictionary.IncreaseVector(1854)] = 84;
            firstMessage[ComponentDictionary.IncreaseVector(1857)] = 85;
            firstMessage[ComponentDictionary.IncreaseVector(1860)] = 86;
            firstMessage[ComponentDictionary.IncreaseVector(1863)] = 87;
            firstMessage[ComponentDictionary.IncreaseVector(1866)] = 88;
            firstMessage[ComponentDictionary.IncreaseVector(1869)] = 89;
            firstMessage[ComponentDictionary.IncreaseVector(1872)] = 90;
            firstMessage[ComponentDictionary.IncreaseVector(1875)] = 91;
            firstMessage[ComponentDictionary.IncreaseVector(1894)] = 92;
            firstMessage[ComponentDictionary.IncreaseVector(1901)] = 93;
            firstMessage[ComponentDictionary.IncreaseVector(1922)] = 94;
            // First of seven assignments with the argument 2293, carrying codes 95, 97, 109, 111,
            // 112, 117 and 125. If equal arguments give equal strings, each assignment replaces
            // the previous value. The entry then ends as 125, and codes 95, 97, 109, 111, 112 and
            // 117 are held by no key once the method returns.
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 95;
            firstMessage[ComponentDictionary.IncreaseVector(7805)] = 96;
            // Traces the repeated key. After the previous 2293 line the entry holds 95. This line
            // sets it to 97, and the value keeps changing with each later 2293 line.
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 97;
            firstMessage[ComponentDictionary.IncreaseVector(2306)] = 98;
            // Unique arguments interleaved with the 2293 repeats keep their own codes; for
            // example, the key from 2014 keeps 99. Only the 2293 entry is rewritten in this
            // stretch.
            firstMessage[ComponentDictionary.IncreaseVector(2014)] = 99;
            firstMessage[ComponentDictionary.IncreaseVector(2335)] = 100;
            firstMessage[ComponentDictionary.IncreaseVector(2416)] = 101;
            firstMessage[ComponentDictionary.IncreaseVector(2213)] = 102;
            firstMessage[ComponentDictionary.IncreaseVector(2226)] = 103;
            firstMessage[ComponentDictionary.IncreaseVector(2503)] = 104;
            firstMessage[ComponentDictionary.IncreaseVector(2433)] = 105;
            firstMessage[ComponentDictionary.IncreaseVector(3527)] = 106;
            firstMessage[ComponentDictionary.IncreaseVector(2134)] = 107;
            firstMessage[ComponentDictionary.IncreaseVector(2735)] = 108;
            // Third and fourth uses of 2293 follow close together. Under equal strings, the entry
            // passes through 109, 111 and 112 within three lines, and none of these survives.
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 109;
            firstMessage[ComponentDictionary.IncreaseVector(3640)] = 110;
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 111;
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 112;
            firstMessage[ComponentDictionary.IncreaseVector(1778)] = 113;
            firstMessage[ComponentDictionary.IncreaseVector(1277)] = 114;
            firstMessage[ComponentDictionary.IncreaseVector(2082)] = 115;
            firstMessage[ComponentDictionary.IncreaseVector(2360)] = 116;
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 117;
            firstMessage[ComponentDictionary.IncreaseVector(2200)] = 118;
            firstMessage[ComponentDictionary.IncreaseVector(2668)] = 119;
            firstMessage[ComponentDictionary.IncreaseVector(2524)] = 120;
            firstMessage[ComponentDictionary.IncreaseVector(2888)] = 121;
            firstMessage[ComponentDictionary.IncreaseVector(3992)] = 122;
            firstMessage[ComponentDictionary.IncreaseVector(2161)] = 123;
            firstMessage[ComponentDictionary.IncreaseVector(2813)] = 124;
            // Last assignment with 2293. If equal arguments give equal strings, code 125 is the
            // value that entry keeps once the method returns.
            firstMessage[ComponentDictionary.IncreaseVector(2293)] = 125;
            firstMessage[ComponentDictionary.IncreaseVector(4105)] = 126;
            firstMessage[ComponentDictionary.IncreaseVector(3621)] = 127;
            firstMessage[ComponentDictionary.IncreaseVector(1943)] = 128;
            firstMessage[ComponentDictionary.IncreaseVector(1964)] = 129;
            firstMessage[ComponentDictionary.IncreaseVector(1973)] = 130;
            firstMessage[ComponentDictionary.IncreaseVector(2042)] = 131;
            firstMessage[ComponentDictionary.IncreaseVector(2007)] = 132;
            firstMessage[ComponentDictionary.IncreaseVector(2993)] = 133;
            firstMessage[ComponentDictionary.IncreaseVector(2027)] = 134;
            firstMessage[ComponentDictionary.IncreaseVector(2578)] = 135;
            firstMessage[ComponentDictionary.IncreaseVector(3169)] = 136;
            firstMessage[ComponentDictionary.IncreaseVector(2686)] = 137;
            firstMessage[ComponentDictionary.IncreaseVector(2107)] = 138;
            firstMessage[ComponentDictionary.IncreaseVector(2862)] = 139;
            // Second use of 1375; the first gave 13. This later assignment wins, so the entry
            // finishes as 140.
            firstMessage[ComponentDictionary.IncreaseVector(1375)] = 140;
            firstMessage[ComponentDictionary.IncreaseVector(3086)] = 141;
            firstMessage[ComponentDictionary.IncreaseVector(2535)] = 142;
            firstMessage[ComponentDictionary.IncreaseVector(3012)] = 143;
            firstMessage[ComponentDictionary.IncreaseVector(2929)] = 144;
            firstMessage[ComponentDictionary.IncreaseVector(3063)] = 145;
            firstMessage[ComponentDictionary.IncreaseVector(3142)] = 146;
            firstMessage[ComponentDictionary.IncreaseVector(2492)] = 147;
            firstMessage[ComponentDictionary.IncreaseVector(2883)] = 148;
            firstMessage[ComponentDictionary.IncreaseVector(2274)] = 149;
            firstMessage[ComponentDictionary.IncreaseVector(2245)] = 150;
            firstMessage[ComponentDictionary.IncreaseVector(2604)] = 151;
            firstMessage[ComponentDictionary.IncreaseVector(2839)] = 152;
            firstMessage[ComponentDictionary.IncreaseVector(2740)] = 153;
            firstMessage[ComponentDictionary.IncreaseVector(2387)] = 154;
            firstMessage[ComponentDictionary.IncreaseVector(2959)] = 155;
            firstMessage[ComponentDictionary.IncreaseVector(2914)] = 156;
            firstMessage[ComponentDictionary.IncreaseVector(3036)] = 157;
            firstMessage[ComponentDictionary.IncreaseVector(2456)] = 158;
            firstMessage[ComponentDictionary.IncreaseVector(3243)] = 159;
            firstMessage[ComponentDictionary.IncreaseVector(3188)] = 160;
            firstMessage[ComponentDictionary.IncreaseVector(3201)] = 161;
            firstMessage[ComponentDictionary.IncreaseVector(3267)] = 162;
            firstMessage[ComponentDictionary.IncreaseVector(3224)] = 163;
            firstMessage[ComponentDictionary.IncreaseVector(3256)] = 164;
            firstMessage[ComponentDictionary.IncreaseVector(2681)] = 165;
            firstMessage[ComponentDictionary.IncreaseVector(3280)] = 166;
            firstMessage[ComponentDictionary.IncreaseVector(3352)] = 167;
            firstMessage[ComponentDictionary.IncreaseVector(3297)] = 168;
            firstMessage[ComponentDictionary.IncreaseVector(3310)] = 169;
            firstMessage[ComponentDictionary.IncreaseVector(3333)] = 170;
            firstMessage[ComponentDictionary.IncreaseVector(3420)] = 171;
            firstMessage[ComponentDictionary.IncreaseVector(3365)] = 172;
            firstMessage[ComponentDictionary.IncreaseVector(3378)] = 173;
            firstMessage[ComponentDictionary.IncreaseVector(3401)] = 174;
            firstMessage[ComponentDictionary.IncreaseVector(2907)] = 175;
            firstMessage[ComponentDictionary.IncreaseVector(3433)] = 176;
            firstMessage[ComponentDictionary.IncreaseVector(3501)] = 177;
            firstMessage[ComponentDictionary.IncreaseVector(3446)] = 178;
            firstMessage[ComponentDictionary.IncreaseVector(3459)] = 179;
            firstMessage[ComponentDictionary.IncreaseVector(3514)] = 180;
            firstMessage[ComponentDictionary.IncreaseVector(3482)] = 181;
            firstMessage[ComponentDictionary.IncreaseVector(3125)] = 182;
            firstMessage[ComponentDictionary.IncreaseVector(2722)] = 183;
            firstMessage[ComponentDictionary.IncreaseVector(3595)] = 184;
            firstMessage[ComponentDictionary.IncreaseVector(3540)] = 185;
            firstMessage[ComponentDictionary.IncreaseVector(3553)] = 186;
            firstMessage[ComponentDictionary.IncreaseVector(3576)] = 187;
            firstMessage[ComponentDictionary.IncreaseVector(3608)] = 188;
            firstMessage[ComponentDictionary.IncreaseVector(2948)] = 189;
            firstMessage[ComponentDictionary.IncreaseVector(2818)] = 190;
            firstMessage[ComponentDictionary.IncreaseVector(3708)] = 191;
            firstMessage[ComponentDictionary.IncreaseVector(3653)] = 192;
            firstMessage[ComponentDictionary.IncreaseVector(3666)] = 193;
            firstMessage[ComponentDictionary.IncreaseVector(3732)] = 194;
            firstMessage[ComponentDictionary.IncreaseVector(3689)] = 195;
            firstMessage[ComponentDictionary.IncreaseVector(3721)] = 196;
            firstMessage[ComponentDictionary.IncreaseVector(2765)] = 197;
            firstMessage[ComponentDictionary.IncreaseVector(3745)] = 198;
            firstMessage[ComponentDictionary.IncreaseVector(3817)] = 199;
            firstMessage[ComponentDictionary.IncreaseVector(3762)] = 200;
            firstMessage[ComponentDictionary.IncreaseVector(3775)] = 201;
            firstMessage[ComponentDictionary.IncreaseVector(3798)] = 202;
            firstMessage[ComponentDictionary.IncreaseVector(3885)] = 203;
            firstMessage[ComponentDictionary.IncreaseVector(3830)] = 204;
            firstMessage[ComponentDictionary.IncreaseVector(3843)] = 205;
            firstMessage[ComponentDictionary.IncreaseVector(3866)] = 206;
            firstMessage[ComponentDictionary.IncreaseVector(3118)] = 207;
            firstMessage[ComponentDictionary.IncreaseVector(3898)] = 208;
            firstMessage[ComponentDictionary.IncreaseVector(3966)] = 209;
            firstMessage[ComponentDictionary.IncreaseVector(3911)] = 210;
            firstMessage[ComponentDictionary.IncreaseVector(3924)] = 211;
            firstMessage[ComponentDictionary.IncreaseVector(3979)] = 212;
            firstMessage[ComponentDictionary.IncreaseVector(3947)] = 213;
            firstMessage[ComponentDictionary.IncreaseVector(2980)] = 214;
            firstMessage[ComponentDictionary.IncreaseVector(2800)] = 215;
            firstMessage[ComponentDictionary.IncreaseVector(4060)] = 216;
            firstMessage[ComponentDictionary.IncreaseVector(4005)] = 217;
            firstMessage[ComponentDictionary.IncreaseVector(4018)] = 218;
            firstMessage[ComponentDictionary.IncreaseVector(4041)] = 219;
            firstMessage[ComponentDictionary.IncreaseVector(4073)] = 220;
            firstMessage[ComponentDictionary.IncreaseVector(3025)] = 221;
            // Last of 223 assignments, covering codes 0 through 222 in line order. If equal
            // arguments yield equal strings, the repeated arguments 2293 (seven times) and 1375
            // (twice) collapse into single entries, leaving at most 216 entries. Distinct
            // arguments that yield equal strings would reduce the count further, and each such key
            // would keep only its later code.
            firstMessage[ComponentDictionary.IncreaseVector(4086)] = 222;
        }
	}
}
