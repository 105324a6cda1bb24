/*
 * Fills the static lookup managerEnabled, which maps strings to integers. Each key is a string
 * from ComponentDictionary.IncreaseVector, and the values count 0 to 222 across 223 assignments.
 * Each call starts from a new, empty dictionary and adds entries in one fixed order, so whatever
 * the field held before is replaced. Entries go in through the indexer, which makes the order of
 * statements part of the result: a repeated key keeps only the value written last. A lookup with a
 * produced key gives back the position number that key ends up holding.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivatorToken : TextFileQueue
	{
		/// <summary>
		/// Static and parameterless, so every call rebuilds the same table from the same list of
		/// IncreaseVector arguments. If IncreaseVector returned null for any argument, the indexer
		/// would throw ArgumentNullException part way through. managerEnabled would then hold a new
		/// dictionary with only the entries written before that point.
		/// </summary>
		static void ExitPackage ()
		{
			// A new instance is assigned rather than the old one being cleared. Code that kept a
			// reference to the previous dictionary still sees its old entries, while
			// managerEnabled points at the fresh table. The default string comparer makes key
			// matching ordinal and case-sensitive.
			managerEnabled = new Dictionary<string, int>();
			// Every statement writes through the indexer instead of Add. A key that is already
			// present is overwritten in place rather than raising ArgumentException. Values rise
			// by one per statement from 0, so each key's value is its statement's position unless
			// a later statement reuses the key.
			managerEnabled [ComponentDictionary.IncreaseVector(1168)] = 0;
			managerEnabled [ComponentDictionary.IncreaseVector(1179)] = 1;
			// Argument 1375 is passed again further down with value 140. If IncreaseVector gives
			// the same string for the same argument, that later statement replaces this 13, and a
			// lookup of the key returns 140.
			managerEnabled [ComponentDictionary.IncreaseVector(1192)] = 2;
			managerEnabled [ComponentDictionary.IncreaseVector(1209)] = 3;
			managerEnabled [ComponentDictionary.IncreaseVector(1230)] = 4;
			managerEnabled [ComponentDictionary.IncreaseVector(1243)] = 5;
			managerEnabled [ComponentDictionary.IncreaseVector(1258)] = 6;
			// The value comes from the statement's position, not from the argument. Here 2059 sits
			// between 1258 and 1298 yet takes 7, so moving or inserting a line shifts the numbers
			// of every key after it.
			managerEnabled [ComponentDictionary.IncreaseVector(2059)] = 7;
			managerEnabled [ComponentDictionary.IncreaseVector(1298)] = 8;
			managerEnabled [ComponentDictionary.IncreaseVector(1317)] = 9;
			managerEnabled [ComponentDictionary.IncreaseVector(1338)] = 10;
			managerEnabled [ComponentDictionary.IncreaseVector(1355)] = 11;
			managerEnabled [ComponentDictionary.IncreaseVector(1364)] = 12;
			managerEnabled [ComponentDictionary.IncreaseVector(1375)] = 13;
			managerEnabled [ComponentDictionary.IncreaseVector(1388)] = 14;
			managerEnabled [ComponentDictionary.IncreaseVector(1401)] = 15;
			managerEnabled [ComponentDictionary.IncreaseVector(1412)] = 16;
			managerEnabled [ComponentDictionary.IncreaseVector(1421)] = 17;
			managerEnabled [ComponentDictionary.IncreaseVector(1428)] = 18;
			managerEnabled [ComponentDictionary.IncreaseVector(1435)] = 19;
			managerEnabled [ComponentDictionary.IncreaseVector(1446)] = 20;
			managerEnabled [ComponentDictionary.IncreaseVector(1455)] = 21;
			managerEnabled [ComponentDictionary.IncreaseVector(1464)] = 22;
			managerEnabled [ComponentDictionary.IncreaseVector(1471)] = 23;
			managerEnabled [ComponentDictionary.IncreaseVector(1482)] = 24;
			managerEnabled [ComponentDictionary.IncreaseVector(1493)] = 25;
			managerEnabled [ComponentDictionary.IncreaseVector(1502)] = 26;
			managerEnabled [ComponentDictionary.IncreaseVector(1513)] = 27;
			managerEnabled [ComponentDictionary.IncreaseVector(1532)] = 28;
			managerEnabled [ComponentDictionary.IncreaseVector(1541)] = 29;
			managerEnabled [ComponentDictionary.IncreaseVector(1552)] = 30;
			managerEnabled [ComponentDictionary.IncreaseVector(1567)] = 31;
			managerEnabled [ComponentDictionary.IncreaseVector(1584)] = 32;
			managerEnabled [ComponentDictionary.IncreaseVector(1589)] = 33;
			managerEnabled [ComponentDictionary.IncreaseVector(1592)] = 34;
			managerEnabled [ComponentDictionary.IncreaseVector(1595)] = 35;
			managerEnabled [ComponentDictionary.IncreaseVector(1598)] = 36;
			managerEnabled [ComponentDictionary.IncreaseVector(1601)] = 37;
			managerEnabled [ComponentDictionary.IncreaseVector(1604)] = 38;
			managerEnabled [ComponentDictionary.IncreaseVector(1607)] = 39;
			managerEnabled [ComponentDictionary.IncreaseVector(1610)] = 40;
			managerEnabled [ComponentDictionary.IncreaseVector(1613)] = 41;
			managerEnabled [ComponentDictionary.IncreaseVector(1616)] = 42;
			managerEnabled [ComponentDictionary.IncreaseVector(1619)] = 43;
			managerEnabled [ComponentDictionary.IncreaseVector(1622)] = 44;
			managerEnabled [ComponentDictionary.IncreaseVector(1625)] = 45;
			managerEnabled [ComponentDictionary.IncreaseVector(1628)] = 46;
			managerEnabled [ComponentDictionary.IncreaseVector(1631)] = 47;
			managerEnabled [ComponentDictionary.IncreaseVector(1634)] = 48;
			managerEnabled [ComponentDictionary.IncreaseVector(1637)] = 49;
			managerEnabled [ComponentDictionary.IncreaseVector(1640)] = 50;
			managerEnabled [ComponentDictionary.IncreaseVector(1643)] = 51;
			managerEnabled [ComponentDictionary.IncreaseVector(1646)] = 52;
			managerEnabled [ComponentDictionary.IncreaseVector(1649)] = 53;
			managerEnabled [ComponentDictionary.IncreaseVector(1652)] = 54;
			managerEnabled [ComponentDictionary.IncreaseVector(1655)] = 55;
			managerEnabled [ComponentDictionary.IncreaseVector(1658)] = 56;
			managerEnabled [ComponentDictionary.IncreaseVector(1661)] = 57;
			managerEnabled [ComponentDictionary.IncreaseVector(1664)] = 58;
			managerEnabled [ComponentDictionary.IncreaseVector(1667)] = 59;
			managerEnabled [ComponentDictionary.IncreaseVector(1690)] = 60;
			managerEnabled [ComponentDictionary.IncreaseVector(1709)] = 61;
			managerEnabled [ComponentDictionary.IncreaseVector(1734)] = 62;
			managerEnabled [ComponentDictionary.IncreaseVector(1757)] = 63;
			managerEnabled [ComponentDictionary.IncreaseVector(2481)] = 64;
			managerEnabled [ComponentDictionary.IncreaseVector(1797)] = 65;
			managerEnabled [ComponentDictionary.IncreaseVector(1800)] = 66;
			managerEnabled [ComponentDictionary.IncreaseVector(1803)] = 67;
			managerEnabled [ComponentDictionary.IncreaseVector(1806)] = 68;
			managerEnabled [ComponentDictionary.IncreaseVector(1809)] = 69;
			managerEnabled [ComponentDictionary.IncreaseVector(1812)] = 70;
			managerEnabled [ComponentDictionary.IncreaseVector(1815)] = 71;
			managerEnabled [ComponentDictionary.IncreaseVector(1818)] = 72;
			managerEnabled [ComponentDictionary.IncreaseVector(1821)] = 73;
			managerEnabled [ComponentDictionary.IncreaseVector(1824)] = 74;
			managerEnabled [ComponentDictionary.IncreaseVector(1827)] = 75;
			managerEnabled [ComponentDictionary.IncreaseVector(1830)] = 76;
			managerEnabled [ComponentDictionary.IncreaseVector(1833)] = 77;
			managerEnabled [ComponentDictionary.IncreaseVector(1836)] = 78;
			managerEnabled [ComponentDictionary.IncreaseVector(1839)] = 79;
			managerEnabled [ComponentDictionary.IncreaseVector(1842)] = 80;
			managerEnabled [ComponentDictionary.IncreaseVector(1845)] = 81;
			managerEnabled [ComponentDictionary.IncreaseVector(1848)] = 82;
			managerEnabled [ComponentDictionary.IncreaseVector(1851)] = 83;
			managerEnabled [ComponentDictionary.IncreaseVector(1854)] = 84;
			managerEnabled [ComponentDictionary.IncreaseVector(1857)] = 85;
			managerEnabled [ComponentDictionary.IncreaseVector(1860)] = 86;
			managerEnabled [ComponentDictionary.IncreaseVector(1863)] = 87;
			managerEnabled [ComponentDictionary.IncreaseVector(1866)] = 88;
			managerEnabled [ComponentDictionary.IncreaseVector(1869)] = 89;
			managerEnabled [ComponentDictionary.IncreaseVector(1872)] = 90;
			managerEnabled [ComponentDictionary.IncreaseVector(1875)] = 91;
			managerEnabled [ComponentDictionary.IncreaseVector(1894)] = 92;
			managerEnabled [ComponentDictionary.IncreaseVector(1901)] = 93;
			managerEnabled [ComponentDictionary.IncreaseVector(1922)] = 94;
			// Argument 2293 is used for values 95, 97, 109, 111, 112, 117 and 125. If the same
			// argument yields the same string each time, each of these writes replaces the one
			// before. Only the last, 125, stays under that key.
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 95;
			managerEnabled [ComponentDictionary.IncreaseVector(7805)] = 96;
			// A second write with 2293, so under the same condition the 95 stored two lines above
			// is replaced by 97 here.
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 97;
			managerEnabled [ComponentDictionary.IncreaseVector(2306)] = 98;
			managerEnabled [ComponentDictionary.IncreaseVector(2014)] = 99;
			managerEnabled [ComponentDictionary.IncreaseVector(2335)] = 100;
			managerEnabled [ComponentDictionary.IncreaseVector(2416)] = 101;
			managerEnabled [ComponentDictionary.IncreaseVector(2213)] = 102;
			managerEnabled [ComponentDictionary.IncreaseVector(2226)] = 103;
			managerEnabled [ComponentDictionary.IncreaseVector(2503)] = 104;
			managerEnabled [ComponentDictionary.IncreaseVector(2433)] = 105;
			managerEnabled [ComponentDictionary.IncreaseVector(3527)] = 106;
			managerEnabled [ComponentDictionary.IncreaseVector(2134)] = 107;
			managerEnabled [ComponentDictionary.IncreaseVector(2735)] = 108;
			// A third use of 2293: its 109 overwrites 97 and is itself overwritten at values 111,
			// 112, 117 and 125 below.
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 109;
			managerEnabled [ComponentDictionary.IncreaseVector(3640)] = 110;
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 111;
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 112;
			managerEnabled [ComponentDictionary.IncreaseVector(1778)] = 113;
			managerEnabled [ComponentDictionary.IncreaseVector(1277)] = 114;
			managerEnabled [ComponentDictionary.IncreaseVector(2082)] = 115;
			managerEnabled [ComponentDictionary.IncreaseVector(2360)] = 116;
			// The sixth use of 2293. Value 117 lasts only until the write of 125 further down.
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 117;
			managerEnabled [ComponentDictionary.IncreaseVector(2200)] = 118;
			managerEnabled [ComponentDictionary.IncreaseVector(2668)] = 119;
			managerEnabled [ComponentDictionary.IncreaseVector(2524)] = 120;
			managerEnabled [ComponentDictionary.IncreaseVector(2888)] = 121;
			managerEnabled [ComponentDictionary.IncreaseVector(3992)] = 122;
			managerEnabled [ComponentDictionary.IncreaseVector(2161)] = 123;
			managerEnabled [ComponentDictionary.IncreaseVector(2813)] = 124;
			// The last use of 2293, so 125 is the value this key is left with once the method
			// returns.
			managerEnabled [ComponentDictionary.IncreaseVector(2293)] = 125;
			managerEnabled [ComponentDictionary.IncreaseVector(4105)] = 126;
			managerEnabled [ComponentDictionary.IncreaseVector(3621)] = 127;
			managerEnabled [ComponentDictionary.IncreaseVector(1943)] = 128;
			managerEnabled [ComponentDictionary.IncreaseVector(1964)] = 129;
			managerEnabled [ComponentDictionary.IncreaseVector(1973)] = 130;
			managerEnabled [ComponentDictionary.IncreaseVector(2042)] = 131;
			managerEnabled [ComponentDictionary.IncreaseVector(2007)] = 132;
			managerEnabled [ComponentDictionary.IncreaseVector(2993)] = 133;
			managerEnabled [ComponentDictionary.IncreaseVector(2027)] = 134;
			managerEnabled [ComponentDictionary.IncreaseVector(2578)] = 135;
			managerEnabled [ComponentDictionary.IncreaseVector(3169)] = 136;
			managerEnabled [ComponentDictionary.IncreaseVector(2686)] = 137;
			managerEnabled [ComponentDictionary.IncreaseVector(2107)] = 138;
			managerEnabled [ComponentDictionary.IncreaseVector(2862)] = 139;
			// The later of the two statements passing 1375, so its 140 replaces the 13 written
			// earlier for the same argument.
			managerEnabled [ComponentDictionary.IncreaseVector(1375)] = 140;
			managerEnabled [ComponentDictionary.IncreaseVector(3086)] = 141;
			managerEnabled [ComponentDictionary.IncreaseVector(2535)] = 142;
			managerEnabled [ComponentDictionary.IncreaseVector(3012)] = 143;
			managerEnabled [ComponentDictionary.IncreaseVector(2929)] = 144;
			managerEnabled [ComponentDictionary.IncreaseVector(3063)] = 145;
			managerEnabled [ComponentDictionary.IncreaseVector(3142)] = 146;
			managerEnabled [ComponentDictionary.IncreaseVector(2492)] = 147;
			managerEnabled [ComponentDictionary.IncreaseVector(2883)] = 148;
			managerEnabled [ComponentDictionary.IncreaseVector(2274)] = 149;
			managerEnabled [ComponentDictionary.IncreaseVector(2245)] = 150;
			managerEnabled [ComponentDictionary.IncreaseVector(2604)] = 151;
			managerEnabled [ComponentDictionary.IncreaseVector(2839)] = 152;
			managerEnabled [ComponentDictionary.IncreaseVector(2740)] = 153;
			managerEnabled [ComponentDictionary.IncreaseVector(2387)] = 154;
			managerEnabled [ComponentDictionary.IncreaseVector(2959)] = 155;
			managerEnabled [ComponentDictionary.IncreaseVector(2914)] = 156;
			managerEnabled [ComponentDictionary.IncreaseVector(3036)] = 157;
			managerEnabled [ComponentDictionary.IncreaseVector(2456)] = 158;
			managerEnabled [ComponentDictionary.IncreaseVector(3243)] = 159;
			managerEnabled [ComponentDictionary.IncreaseVector(3188)] = 160;
			managerEnabled [ComponentDictionary.IncreaseVector(3201)] = 161;
			managerEnabled [ComponentDictionary.IncreaseVector(3267)] = 162;
			managerEnabled [ComponentDictionary.IncreaseVector(3224)] = 163;
			managerEnabled [ComponentDictionary.IncreaseVector(3256)] = 164;
			managerEnabled [ComponentDictionary.IncreaseVector(2681)] = 165;
			managerEnabled [ComponentDictionary.IncreaseVector(3280)] = 166;
			managerEnabled [ComponentDictionary.IncreaseVector(3352)] = 167;
			managerEnabled [ComponentDictionary.IncreaseVector(3297)] = 168;
			managerEnabled [ComponentDictionary.IncreaseVector(3310)] = 169;
			managerEnabled [ComponentDictionary.IncreaseVector(3333)] = 170;
			managerEnabled [ComponentDictionary.IncreaseVector(3420)] = 171;
			managerEnabled [ComponentDictionary.IncreaseVector(3365)] = 172;
			managerEnabled [ComponentDictionary.IncreaseVector(3378)] = 173;
			managerEnabled [ComponentDictionary.IncreaseVector(3401)] = 174;
			managerEnabled [ComponentDictionary.IncreaseVector(2907)] = 175;
			managerEnabled [ComponentDictionary.IncreaseVector(3433)] = 176;
			managerEnabled [ComponentDictionary.IncreaseVector(3501)] = 177;
			managerEnabled [ComponentDictionary.IncreaseVector(3446)] = 178;
			managerEnabled [ComponentDictionary.IncreaseVector(3459)] = 179;
			managerEnabled [ComponentDictionary.IncreaseVector(3514)] = 180;
			managerEnabled [ComponentDictionary.IncreaseVector(3482)] = 181;
			managerEnabled [ComponentDictionary.IncreaseVector(3125)] = 182;
			managerEnabled [ComponentDictionary.IncreaseVector(2722)] = 183;
			managerEnabled [ComponentDictionary.IncreaseVector(3595)] = 184;
			managerEnabled [ComponentDictionary.IncreaseVector(3540)] = 185;
			managerEnabled [ComponentDictionary.IncreaseVector(3553)] = 186;
			managerEnabled [ComponentDictionary.IncreaseVector(3576)] = 187;
			managerEnabled [ComponentDictionary.IncreaseVector(3608)] = 188;
			managerEnabled [ComponentDictionary.IncreaseVector(2948)] = 189;
			managerEnabled [ComponentDictionary.IncreaseVector(2818)] = 190;
			managerEnabled [ComponentDictionary.IncreaseVector(3708)] = 191;
			managerEnabled [ComponentDictionary.IncreaseVector(3653)] = 192;
			managerEnabled [ComponentDictionary.IncreaseVector(3666)] = 193;
			managerEnabled [ComponentDictionary.IncreaseVector(3732)] = 194;
			managerEnabled [ComponentDictionary.IncreaseVector(3689)] = 195;
			managerEnabled [ComponentDictionary.IncreaseVector(3721)] = 196;
			managerEnabled [ComponentDictionary.IncreaseVector(2765)] = 197;
			managerEnabled [ComponentDictionary.IncreaseVector(3745)] = 198;
			managerEnabled [ComponentDictionary.IncreaseVector(3817)] = 199;
			managerEnabled [ComponentDictionary.IncreaseVector(3762)] = 200;
			managerEnabled [ComponentDictionary.IncreaseVector(3775)] = 201;
			managerEnabled [ComponentDictionary.IncreaseVector(3798)] = 202;
			managerEnabled [ComponentDictionary.IncreaseVector(3885)] = 203;
			managerEnabled [ComponentDictionary.IncreaseVector(3830)] = 204;
			managerEnabled [ComponentDictionary.IncreaseVector(3843)] = 205;
			managerEnabled [ComponentDictionary.IncreaseVector(3866)] = 206;
			managerEnabled [ComponentDictionary.IncreaseVector(3118)] = 207;
			managerEnabled [ComponentDictionary.IncreaseVector(3898)] = 208;
			managerEnabled [ComponentDictionary.IncreaseVector(3966)] = 209;
			managerEnabled [ComponentDictionary.IncreaseVector(3911)] = 210;
			managerEnabled [ComponentDictionary.IncreaseVector(3924)] = 211;
			managerEnabled [ComponentDictionary.IncreaseVector(3979)] = 212;
			managerEnabled [ComponentDictionary.IncreaseVector(3947)] = 213;
			managerEnabled [ComponentDictionary.IncreaseVector(2980)] = 214;
			managerEnabled [ComponentDictionary.IncreaseVector(2800)] = 215;
			managerEnabled [ComponentDictionary.IncreaseVector(4060)] = 216;
			managerEnabled [ComponentDictionary.IncreaseVector(4005)] = 217;
			managerEnabled [ComponentDictionary.IncreaseVector(4018)] = 218;
			managerEnabled [ComponentDictionary.IncreaseVector(4041)] = 219;
			managerEnabled [ComponentDictionary.IncreaseVector(4073)] = 220;
			managerEnabled [ComponentDictionary.IncreaseVector(3025)] = 221;
			// The final statement, with the highest value, 222. Of the 223 assignments, 1375 is
			// reused once and 2293 six times beyond their first use, leaving 216 distinct
			// arguments. With deterministic keys, Count is therefore at most 216, even though
			// values reach 222. The values 13, 95, 97, 109, 111, 112 and 117 are then returned by
			// no lookup.
			managerEnabled [ComponentDictionary.IncreaseVector(4086)] = 222;
		}
	}
}
