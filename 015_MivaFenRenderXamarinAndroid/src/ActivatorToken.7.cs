/*
 * ToggleBuilder fills the shared static parentData with a new Dictionary<string, int>. Each key is
 * the string ComponentDictionary.IncreaseVector returns for a fixed integer argument, and each
 * value is a literal from 0 to 222, matching the statement's position in the list. Other
 * ActivatorToken code can then look up the integer for one of these strings. parentData is
 * reassigned rather than cleared, so each call drops any earlier entries, and code still holding
 * the old dictionary keeps seeing the old table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivatorToken : TextFileQueue
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the table it leaves in
		/// parentData. Because it is static, it acts on the single parentData shared by all
		/// ActivatorToken code, not on an instance. Running it again rebuilds the same table and
		/// discards anything added to the previous one in between.
		/// </summary>
		private static void ToggleBuilder()
		{
			// A new dictionary is created before any key is added, so the table always starts
			// empty. String keys use the default comparer of Dictionary<string, int>, which is
			// ordinal and case-sensitive, so keys that differ only in letter case become separate
			// entries.
			parentData = new Dictionary<string, int>();
			// Each statement writes through the indexer rather than Add, so a key that is already
			// present is overwritten instead of raising an exception. A null string from
			// IncreaseVector would make the indexer throw ArgumentNullException. Because
			// parentData was assigned above, that failure would leave it holding only the entries
			// written up to that point.
			parentData[ComponentDictionary.IncreaseVector(1168)] = 0;
			parentData[ComponentDictionary.IncreaseVector(1179)] = 1;
			parentData[ComponentDictionary.IncreaseVector(1192)] = 2;
			parentData[ComponentDictionary.IncreaseVector(1209)] = 3;
			parentData[ComponentDictionary.IncreaseVector(1230)] = 4;
			parentData[ComponentDictionary.IncreaseVector(1243)] = 5;
			parentData[ComponentDictionary.IncreaseVector(1258)] = 6;
			// This argument breaks the rising order of its neighbours, which shows that the values
			// are not computed from the arguments. Each value is a literal tied to its own line,
			// so adding a line means choosing its value by hand, since nothing renumbers the other
			// lines.
			parentData[ComponentDictionary.IncreaseVector(2059)] = 7;
			parentData[ComponentDictionary.IncreaseVector(1298)] = 8;
			parentData[ComponentDictionary.IncreaseVector(1317)] = 9;
			parentData[ComponentDictionary.IncreaseVector(1338)] = 10;
			parentData[ComponentDictionary.IncreaseVector(1355)] = 11;
			parentData[ComponentDictionary.IncreaseVector(1364)] = 12;
			parentData[ComponentDictionary.IncreaseVector(1375)] = 13;
			parentData[ComponentDictionary.IncreaseVector(1388)] = 14;
			parentData[ComponentDictionary.IncreaseVector(1401)] = 15;
			parentData[ComponentDictionary.IncreaseVector(1412)] = 16;
			parentData[ComponentDictionary.IncreaseVector(1421)] = 17;
			parentData[ComponentDictionary.IncreaseVector(1428)] = 18;
			parentData[ComponentDictionary.IncreaseVector(1435)] = 19;
			parentData[ComponentDictionary.IncreaseVector(1446)] = 20;
			parentData[ComponentDictionary.IncreaseVector(1455)] = 21;
			parentData[ComponentDictionary.IncreaseVector(1464)] = 22;
			parentData[ComponentDictionary.IncreaseVector(1471)] = 23;
			parentData[ComponentDictionary.IncreaseVector(1482)] = 24;
			parentData[ComponentDictionary.IncreaseVector(1493)] = 25;
			parentData[ComponentDictionary.IncreaseVector(1502)] = 26;
			parentData[ComponentDictionary.IncreaseVector(1513)] = 27;
			parentData[ComponentDictionary.IncreaseVector(1532)] = 28;
			parentData[ComponentDictionary.IncreaseVector(1541)] = 29;
			parentData[ComponentDictionary.IncreaseVector(1552)] = 30;
			parentData[ComponentDictionary.IncreaseVector(1567)] = 31;
			parentData[ComponentDictionary.IncreaseVector(1584)] = 32;
			// From here through value 59 the arguments rise by exactly 3 per value, so within this
			// run value = 33 + (argument - 1589) / 3. For example, 1604 gives 33 + 15 / 3 = 38,
			// and 1667 gives 33 + 78 / 3 = 59, matching the lines that map them to 38 and 59.
			parentData[ComponentDictionary.IncreaseVector(1589)] = 33;
			parentData[ComponentDictionary.IncreaseVector(1592)] = 34;
			parentData[ComponentDictionary.IncreaseVector(1595)] = 35;
			parentData[ComponentDictionary.IncreaseVector(1598)] = 36;
			parentData[ComponentDictionary.IncreaseVector(1601)] = 37;
			parentData[ComponentDictionary.IncreaseVector(1604)] = 38;
			parentData[ComponentDictionary.IncreaseVector(1607)] = 39;
			parentData[ComponentDictionary.IncreaseVector(1610)] = 40;
			parentData[ComponentDictionary.IncreaseVector(1613)] = 41;
			parentData[ComponentDictionary.IncreaseVector(1616)] = 42;
			parentData[ComponentDictionary.IncreaseVector(1619)] = 43;
			parentData[ComponentDictionary.IncreaseVector(1622)] = 44;
			parentData[ComponentDictionary.IncreaseVector(1625)] = 45;
			parentData[ComponentDictionary.IncreaseVector(1628)] = 46;
			parentData[ComponentDictionary.IncreaseVector(1631)] = 47;
			parentData[ComponentDictionary.IncreaseVector(1634)] = 48;
			parentData[ComponentDictionary.IncreaseVector(1637)] = 49;
			parentData[ComponentDictionary.IncreaseVector(1640)] = 50;
			parentData[ComponentDictionary.IncreaseVector(1643)] = 51;
			parentData[ComponentDictionary.IncreaseVector(1646)] = 52;
			parentData[ComponentDictionary.IncreaseVector(1649)] = 53;
			parentData[ComponentDictionary.IncreaseVector(1652)] = 54;
			parentData[ComponentDictionary.IncreaseVector(1655)] = 55;
			parentData[ComponentDictionary.IncreaseVector(1658)] = 56;
			parentData[ComponentDictionary.IncreaseVector(1661)] = 57;
			parentData[ComponentDictionary.IncreaseVector(1664)] = 58;
			parentData[ComponentDictionary.IncreaseVector(1667)] = 59;
			// The step-of-3 run ends here; the next arguments jump by larger, uneven amounts, so
			// the formula above holds only for values 33 through 59.
			parentData[ComponentDictionary.IncreaseVector(1690)] = 60;
			parentData[ComponentDictionary.IncreaseVector(1709)] = 61;
			parentData[ComponentDictionary.IncreaseVector(1734)] = 62;
			parentData[ComponentDictionary.IncreaseVector(1757)] = 63;
			// This argument is far above those on either side, another point where position in the
			// list, not the argument, sets the value.
			parentData[ComponentDictionary.IncreaseVector(2481)] = 64;
			// A second step-of-3 run covers values 65 through 91, where value = 65 + (argument -
			// 1797) / 3. For example, 1875 gives 65 + 78 / 3 = 91, matching the last line of the
			// run.
			parentData[ComponentDictionary.IncreaseVector(1797)] = 65;
			parentData[ComponentDictionary.IncreaseVector(1800)] = 66;
			parentData[ComponentDictionary.IncreaseVector(1803)] = 67;
			parentData[ComponentDictionary.IncreaseVector(1806)] = 68;
			parentData[ComponentDictionary.IncreaseVector(1809)] = 69;
			parentData[ComponentDictionary.IncreaseVector(1812)] = 70;
			parentData[ComponentDictionary.IncreaseVector(1815)] = 71;
			parentData[ComponentDictionary.IncreaseVector(1818)] = 72;
			parentData[ComponentDictionary.IncreaseVector(1821)] = 73;
			parentData[ComponentDictionary.IncreaseVector(1824)] = 74;
			parentData[ComponentDictionary.IncreaseVector(1827)] = 75;
			parentData[ComponentDictionary.IncreaseVector(1830)] = 76;
			parentData[ComponentDictionary.IncreaseVector(1833)] = 77;
			parentData[ComponentDictionary.IncreaseVector(1836)] = 78;
			parentData[ComponentDictionary.IncreaseVector(1839)] = 79;
			parentData[ComponentDictionary.IncreaseVector(1842)] = 80;
			parentData[ComponentDictionary.IncreaseVector(1845)] = 81;
			parentData[ComponentDictionary.IncreaseVector(1848)] = 82;
			parentData[ComponentDictionary.IncreaseVector(1851)] = 83;
			parentData[ComponentDictionary.IncreaseVector(1854)] = 84;
			parentData[ComponentDictionary.IncreaseVector(1857)] = 85;
			parentData[ComponentDictionary.IncreaseVector(1860)] = 86;
			parentData[ComponentDictionary.IncreaseVector(1863)] = 87;
			parentData[ComponentDictionary.IncreaseVector(1866)] = 88;
			parentData[ComponentDictionary.IncreaseVector(1869)] = 89;
			parentData[ComponentDictionary.IncreaseVector(1872)] = 90;
			parentData[ComponentDictionary.IncreaseVector(1875)] = 91;
			parentData[ComponentDictionary.IncreaseVector(1894)] = 92;
			parentData[ComponentDictionary.IncreaseVector(1901)] = 93;
			parentData[ComponentDictionary.IncreaseVector(1922)] = 94;
			// Argument 2293 is used here and again for values 97, 109, 111, 112, 117 and 125. If
			// IncreaseVector returns equal strings for equal arguments, each later line overwrites
			// this entry, so that key ends up mapped to 125. In that case no key is left mapped to
			// 95, 97, 109, 111, 112 or 117.
			parentData[ComponentDictionary.IncreaseVector(2293)] = 95;
			parentData[ComponentDictionary.IncreaseVector(7805)] = 96;
			// Second use of argument 2293; under the condition above, this value of 97 is replaced
			// by a later line and does not survive in the table.
			parentData[ComponentDictionary.IncreaseVector(2293)] = 97;
			parentData[ComponentDictionary.IncreaseVector(2306)] = 98;
			parentData[ComponentDictionary.IncreaseVector(2014)] = 99;
			parentData[ComponentDictionary.IncreaseVector(2335)] = 100;
			parentData[ComponentDictionary.IncreaseVector(2416)] = 101;
			parentData[ComponentDictionary.IncreaseVector(2213)] = 102;
			parentData[ComponentDictionary.IncreaseVector(2226)] = 103;
			parentData[ComponentDictionary.IncreaseVector(2503)] = 104;
			parentData[ComponentDictionary.IncreaseVector(2433)] = 105;
			parentData[ComponentDictionary.IncreaseVector(3527)] = 106;
			parentData[ComponentDictionary.IncreaseVector(2134)] = 107;
			parentData[ComponentDictionary.IncreaseVector(2735)] = 108;
			parentData[ComponentDictionary.IncreaseVector(2293)] = 109;
			parentData[ComponentDictionary.IncreaseVector(3640)] = 110;
			parentData[ComponentDictionary.IncreaseVector(2293)] = 111;
			// Two consecutive lines with argument 2293: if equal arguments give equal strings, 111
			// is replaced at once by 112, and 112 is replaced in turn later.
			parentData[ComponentDictionary.IncreaseVector(2293)] = 112;
			parentData[ComponentDictionary.IncreaseVector(1778)] = 113;
			parentData[ComponentDictionary.IncreaseVector(1277)] = 114;
			parentData[ComponentDictionary.IncreaseVector(2082)] = 115;
			parentData[ComponentDictionary.IncreaseVector(2360)] = 116;
			parentData[ComponentDictionary.IncreaseVector(2293)] = 117;
			parentData[ComponentDictionary.IncreaseVector(2200)] = 118;
			parentData[ComponentDictionary.IncreaseVector(2668)] = 119;
			parentData[ComponentDictionary.IncreaseVector(2524)] = 120;
			parentData[ComponentDictionary.IncreaseVector(2888)] = 121;
			parentData[ComponentDictionary.IncreaseVector(3992)] = 122;
			parentData[ComponentDictionary.IncreaseVector(2161)] = 123;
			parentData[ComponentDictionary.IncreaseVector(2813)] = 124;
			// Last assignment for argument 2293, so when equal arguments give equal strings, 125
			// is the value that stays for that key. Removing this line would leave 117 as that
			// key's value.
			parentData[ComponentDictionary.IncreaseVector(2293)] = 125;
			parentData[ComponentDictionary.IncreaseVector(4105)] = 126;
			parentData[ComponentDictionary.IncreaseVector(3621)] = 127;
			// From here to the end the arguments are mostly unsorted, so to find the value for an
			// argument, search the list rather than estimating from neighbouring lines.
			parentData[ComponentDictionary.IncreaseVector(1943)] = 128;
			parentData[ComponentDictionary.IncreaseVector(1964)] = 129;
			parentData[ComponentDictionary.IncreaseVector(1973)] = 130;
			parentData[ComponentDictionary.IncreaseVector(2042)] = 131;
			parentData[ComponentDictionary.IncreaseVector(2007)] = 132;
			parentData[ComponentDictionary.IncreaseVector(2993)] = 133;
			parentData[ComponentDictionary.IncreaseVector(2027)] = 134;
			parentData[ComponentDictionary.IncreaseVector(2578)] = 135;
			parentData[ComponentDictionary.IncreaseVector(3169)] = 136;
			parentData[ComponentDictionary.IncreaseVector(2686)] = 137;
			parentData[ComponentDictionary.IncreaseVector(2107)] = 138;
			parentData[ComponentDictionary.IncreaseVector(2862)] = 139;
			// Argument 1375 was already used for value 13, so under the same condition this line
			// replaces 13 with 140 and no key keeps 13. With 223 statements but only 216 distinct
			// arguments, the table then holds at most 216 entries.
			parentData[ComponentDictionary.IncreaseVector(1375)] = 140;
			parentData[ComponentDictionary.IncreaseVector(3086)] = 141;
			parentData[ComponentDictionary.IncreaseVector(2535)] = 142;
			parentData[ComponentDictionary.IncreaseVector(3012)] = 143;
			parentData[ComponentDictionary.IncreaseVector(2929)] = 144;
			parentData[ComponentDictionary.IncreaseVector(3063)] = 145;
			parentData[ComponentDictionary.IncreaseVector(3142)] = 146;
			parentData[ComponentDictionary.IncreaseVector(2492)] = 147;
			parentData[ComponentDictionary.IncreaseVector(2883)] = 148;
			parentData[ComponentDictionary.IncreaseVector(2274)] = 149;
			parentData[ComponentDictionary.IncreaseVector(2245)] = 150;
			parentData[ComponentDictionary.IncreaseVector(2604)] = 151;
			parentData[ComponentDictionary.IncreaseVector(2839)] = 152;
			parentData[ComponentDictionary.IncreaseVector(2740)] = 153;
			parentData[ComponentDictionary.IncreaseVector(2387)] = 154;
			parentData[ComponentDictionary.IncreaseVector(2959)] = 155;
			parentData[ComponentDictionary.IncreaseVector(2914)] = 156;
			parentData[ComponentDictionary.IncreaseVector(3036)] = 157;
			parentData[ComponentDictionary.IncreaseVector(2456)] = 158;
			parentData[ComponentDictionary.IncreaseVector(3243)] = 159;
			parentData[ComponentDictionary.IncreaseVector(3188)] = 160;
			parentData[ComponentDictionary.IncreaseVector(3201)] = 161;
			parentData[ComponentDictionary.IncreaseVector(3267)] = 162;
			parentData[ComponentDictionary.IncreaseVector(3224)] = 163;
			parentData[ComponentDictionary.IncreaseVector(3256)] = 164;
			parentData[ComponentDictionary.IncreaseVector(2681)] = 165;
			parentData[ComponentDictionary.IncreaseVector(3280)] = 166;
			parentData[ComponentDictionary.IncreaseVector(3352)] = 167;
			parentData[ComponentDictionary.IncreaseVector(3297)] = 168;
			parentData[ComponentDictionary.IncreaseVector(3310)] = 169;
			parentData[ComponentDictionary.IncreaseVector(3333)] = 170;
			parentData[ComponentDictionary.IncreaseVector(3420)] = 171;
			parentData[ComponentDictionary.IncreaseVector(3365)] = 172;
			parentData[ComponentDictionary.IncreaseVector(3378)] = 173;
			parentData[ComponentDictionary.IncreaseVector(3401)] = 174;
			parentData[ComponentDictionary.IncreaseVector(2907)] = 175;
			parentData[ComponentDictionary.IncreaseVector(3433)] = 176;
			parentData[ComponentDictionary.IncreaseVector(3501)] = 177;
			parentData[ComponentDictionary.IncreaseVector(3446)] = 178;
			parentData[ComponentDictionary.IncreaseVector(3459)] = 179;
			parentData[ComponentDictionary.IncreaseVector(3514)] = 180;
			parentData[ComponentDictionary.IncreaseVector(3482)] = 181;
			parentData[ComponentDictionary.IncreaseVector(3125)] = 182;
			parentData[ComponentDictionary.IncreaseVector(2722)] = 183;
			parentData[ComponentDictionary.IncreaseVector(3595)] = 184;
			parentData[ComponentDictionary.IncreaseVector(3540)] = 185;
			parentData[ComponentDictionary.IncreaseVector(3553)] = 186;
			parentData[ComponentDictionary.IncreaseVector(3576)] = 187;
			parentData[ComponentDictionary.IncreaseVector(3608)] = 188;
			// Values in this part still rise by one per line while their arguments jump back and
			// forth, so a value's meaning comes from its line alone.
			parentData[ComponentDictionary.IncreaseVector(2948)] = 189;
			parentData[ComponentDictionary.IncreaseVector(2818)] = 190;
			parentData[ComponentDictionary.IncreaseVector(3708)] = 191;
			parentData[ComponentDictionary.IncreaseVector(3653)] = 192;
			parentData[ComponentDictionary.IncreaseVector(3666)] = 193;
			parentData[ComponentDictionary.IncreaseVector(3732)] = 194;
			parentData[ComponentDictionary.IncreaseVector(3689)] = 195;
			parentData[ComponentDictionary.IncreaseVector(3721)] = 196;
			parentData[ComponentDictionary.IncreaseVector(2765)] = 197;
			parentData[ComponentDictionary.IncreaseVector(3745)] = 198;
			parentData[ComponentDictionary.IncreaseVector(3817)] = 199;
			parentData[ComponentDictionary.IncreaseVector(3762)] = 200;
			parentData[ComponentDictionary.IncreaseVector(3775)] = 201;
			parentData[ComponentDictionary.IncreaseVector(3798)] = 202;
			parentData[ComponentDictionary.IncreaseVector(3885)] = 203;
			parentData[ComponentDictionary.IncreaseVector(3830)] = 204;
			parentData[ComponentDictionary.IncreaseVector(3843)] = 205;
			parentData[ComponentDictionary.IncreaseVector(3866)] = 206;
			parentData[ComponentDictionary.IncreaseVector(3118)] = 207;
			parentData[ComponentDictionary.IncreaseVector(3898)] = 208;
			parentData[ComponentDictionary.IncreaseVector(3966)] = 209;
			parentData[ComponentDictionary.IncreaseVector(3911)] = 210;
			parentData[ComponentDictionary.IncreaseVector(3924)] = 211;
			parentData[ComponentDictionary.IncreaseVector(3979)] = 212;
			parentData[ComponentDictionary.IncreaseVector(3947)] = 213;
			parentData[ComponentDictionary.IncreaseVector(2980)] = 214;
			parentData[ComponentDictionary.IncreaseVector(2800)] = 215;
			parentData[ComponentDictionary.IncreaseVector(4060)] = 216;
			parentData[ComponentDictionary.IncreaseVector(4005)] = 217;
			parentData[ComponentDictionary.IncreaseVector(4018)] = 218;
			parentData[ComponentDictionary.IncreaseVector(4041)] = 219;
			parentData[ComponentDictionary.IncreaseVector(4073)] = 220;
			parentData[ComponentDictionary.IncreaseVector(3025)] = 221;
			// The final value, 222, closes the table, so every value stored here lies in 0 through
			// 222. A string not listed here is not a key: reading it through the indexer throws
			// KeyNotFoundException, while TryGetValue returns false.
			parentData[ComponentDictionary.IncreaseVector(4086)] = 222;
		}
	}
}
