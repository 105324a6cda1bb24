/*
 * Builds a lookup table that maps strings to small integer codes, and stores it in the static
 * fontMap field used by ActivatorToken, a partial class extending TextFileQueue. DetachStream
 * first replaces fontMap with a new, empty Dictionary<string, int>. It then fills that dictionary
 * with one indexer assignment per statement, taking each key from
 * ComponentDictionary.IncreaseVector called with a fixed integer argument. Many codes have two
 * keys, so the table is many-to-one, and the codes run from 0 to 94 and then from 129 to 222.
 * Because every entry goes through the indexer, a key produced twice keeps the value of its last
 * assignment, so the order of the statements is part of the result.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivatorToken : TextFileQueue
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new table left in fontMap.
		/// Each call discards whatever fontMap held before and builds the table again from scratch.
		/// The rebuilt contents match the previous ones only if IncreaseVector returns the same
		/// strings for the same arguments.
		/// </summary>
		private static void DetachStream()
		{
			// A new instance is assigned before any entry is added, so fontMap already refers to
			// the unfinished table while it is being filled. The default string comparer is used,
			// so lookups compare keys ordinally and are case-sensitive. No initial capacity is
			// given, so the dictionary grows as entries are added.
			fontMap = new Dictionary<string, int>();

			// Entries are set with the indexer rather than Add, so a repeated key silently
			// overwrites the earlier value instead of throwing ArgumentException. A null key from
			// IncreaseVector would make the indexer throw ArgumentNullException, and fontMap would
			// then keep only the entries set before that point.
			fontMap[ComponentDictionary.IncreaseVector(1168)] = 0;
			fontMap[ComponentDictionary.IncreaseVector(1179)] = 1;
			// This is the first code with two keys: the strings from arguments 7814 and 1192 both
			// map to 2, so looking up either one gives 2. Going back from a code to a single
			// string is therefore ambiguous.
			fontMap[ComponentDictionary.IncreaseVector(7814)] = 2;
			fontMap[ComponentDictionary.IncreaseVector(1192)] = 2;
			fontMap[ComponentDictionary.IncreaseVector(1209)] = 3;
			fontMap[ComponentDictionary.IncreaseVector(7833)] = 4;
			fontMap[ComponentDictionary.IncreaseVector(1230)] = 4;
			fontMap[ComponentDictionary.IncreaseVector(1243)] = 5;
			fontMap[ComponentDictionary.IncreaseVector(1258)] = 6;
			fontMap[ComponentDictionary.IncreaseVector(7856)] = 7;
			fontMap[ComponentDictionary.IncreaseVector(2059)] = 7;
			fontMap[ComponentDictionary.IncreaseVector(1298)] = 8;
			// From code 8 through code 31, most codes have a single key. Only 10 and 13 get a
			// second one.
			fontMap[ComponentDictionary.IncreaseVector(1317)] = 9;
			fontMap[ComponentDictionary.IncreaseVector(7873)] = 10;
			fontMap[ComponentDictionary.IncreaseVector(1338)] = 10;
			fontMap[ComponentDictionary.IncreaseVector(1355)] = 11;
			fontMap[ComponentDictionary.IncreaseVector(1364)] = 12;
			fontMap[ComponentDictionary.IncreaseVector(3107)] = 13;
			// Argument 1375 appears again further down, paired with code 141. If both calls return
			// the same string, the later assignment wins, so a lookup of that string gives 141
			// rather than 13. Code 13 would then be reachable only through the key from argument
			// 3107.
			fontMap[ComponentDictionary.IncreaseVector(1375)] = 13;
			fontMap[ComponentDictionary.IncreaseVector(1388)] = 14;
			fontMap[ComponentDictionary.IncreaseVector(1401)] = 15;
			fontMap[ComponentDictionary.IncreaseVector(1412)] = 16;
			fontMap[ComponentDictionary.IncreaseVector(1421)] = 17;
			fontMap[ComponentDictionary.IncreaseVector(1428)] = 18;
			fontMap[ComponentDictionary.IncreaseVector(1435)] = 19;
			fontMap[ComponentDictionary.IncreaseVector(1446)] = 20;
			fontMap[ComponentDictionary.IncreaseVector(1455)] = 21;
			fontMap[ComponentDictionary.IncreaseVector(1464)] = 22;
			fontMap[ComponentDictionary.IncreaseVector(1471)] = 23;
			fontMap[ComponentDictionary.IncreaseVector(1482)] = 24;
			fontMap[ComponentDictionary.IncreaseVector(1493)] = 25;
			fontMap[ComponentDictionary.IncreaseVector(1502)] = 26;
			fontMap[ComponentDictionary.IncreaseVector(1513)] = 27;
			fontMap[ComponentDictionary.IncreaseVector(1532)] = 28;
			fontMap[ComponentDictionary.IncreaseVector(1541)] = 29;
			fontMap[ComponentDictionary.IncreaseVector(1552)] = 30;
			fontMap[ComponentDictionary.IncreaseVector(1567)] = 31;
			// From code 32 through code 58, every code gets exactly two keys. The first key comes
			// from an argument between 7898 and 8158, and the second from one between 1584 and
			// 1664.
			fontMap[ComponentDictionary.IncreaseVector(7898)] = 32;
			fontMap[ComponentDictionary.IncreaseVector(1584)] = 32;
			fontMap[ComponentDictionary.IncreaseVector(7917)] = 33;
			fontMap[ComponentDictionary.IncreaseVector(1589)] = 33;
			fontMap[ComponentDictionary.IncreaseVector(7928)] = 34;
			fontMap[ComponentDictionary.IncreaseVector(1592)] = 34;
			fontMap[ComponentDictionary.IncreaseVector(7937)] = 35;
			fontMap[ComponentDictionary.IncreaseVector(1595)] = 35;
			fontMap[ComponentDictionary.IncreaseVector(7944)] = 36;
			fontMap[ComponentDictionary.IncreaseVector(1598)] = 36;
			fontMap[ComponentDictionary.IncreaseVector(7955)] = 37;
			fontMap[ComponentDictionary.IncreaseVector(1601)] = 37;
			fontMap[ComponentDictionary.IncreaseVector(7970)] = 38;
			fontMap[ComponentDictionary.IncreaseVector(1604)] = 38;
			fontMap[ComponentDictionary.IncreaseVector(7977)] = 39;
			fontMap[ComponentDictionary.IncreaseVector(1607)] = 39;
			fontMap[ComponentDictionary.IncreaseVector(7988)] = 40;
			fontMap[ComponentDictionary.IncreaseVector(1610)] = 40;
			fontMap[ComponentDictionary.IncreaseVector(7995)] = 41;
			fontMap[ComponentDictionary.IncreaseVector(1613)] = 41;
			fontMap[ComponentDictionary.IncreaseVector(8004)] = 42;
			fontMap[ComponentDictionary.IncreaseVector(1616)] = 42;
			fontMap[ComponentDictionary.IncreaseVector(8017)] = 43;
			fontMap[ComponentDictionary.IncreaseVector(1619)] = 43;
			fontMap[ComponentDictionary.IncreaseVector(8028)] = 44;
			fontMap[ComponentDictionary.IncreaseVector(1622)] = 44;
			fontMap[ComponentDictionary.IncreaseVector(8041)] = 45;
			fontMap[ComponentDictionary.IncreaseVector(1625)] = 45;
			fontMap[ComponentDictionary.IncreaseVector(8046)] = 46;
			fontMap[ComponentDictionary.IncreaseVector(1628)] = 46;
			fontMap[ComponentDictionary.IncreaseVector(8051)] = 47;
			fontMap[ComponentDictionary.IncreaseVector(1631)] = 47;
			fontMap[ComponentDictionary.IncreaseVector(8066)] = 48;
			fontMap[ComponentDictionary.IncreaseVector(1634)] = 48;
			fontMap[ComponentDictionary.IncreaseVector(8071)] = 49;
			fontMap[ComponentDictionary.IncreaseVector(1637)] = 49;
			fontMap[ComponentDictionary.IncreaseVector(8082)] = 50;
			fontMap[ComponentDictionary.IncreaseVector(1640)] = 50;
			fontMap[ComponentDictionary.IncreaseVector(8089)] = 51;
			fontMap[ComponentDictionary.IncreaseVector(1643)] = 51;
			fontMap[ComponentDictionary.IncreaseVector(8100)] = 52;
			fontMap[ComponentDictionary.IncreaseVector(1646)] = 52;
			fontMap[ComponentDictionary.IncreaseVector(8107)] = 53;
			fontMap[ComponentDictionary.IncreaseVector(1649)] = 53;
			fontMap[ComponentDictionary.IncreaseVector(8122)] = 54;
			fontMap[ComponentDictionary.IncreaseVector(1652)] = 54;
			fontMap[ComponentDictionary.IncreaseVector(8135)] = 55;
			fontMap[ComponentDictionary.IncreaseVector(1655)] = 55;
			fontMap[ComponentDictionary.IncreaseVector(8146)] = 56;
			fontMap[ComponentDictionary.IncreaseVector(1658)] = 56;
			fontMap[ComponentDictionary.IncreaseVector(8151)] = 57;
			fontMap[ComponentDictionary.IncreaseVector(1661)] = 57;
			fontMap[ComponentDictionary.IncreaseVector(8158)] = 58;
			fontMap[ComponentDictionary.IncreaseVector(1664)] = 58;
			// Codes 59, 61 and 63 each have a single key, placed between the two-key codes 60, 62
			// and 64.
			fontMap[ComponentDictionary.IncreaseVector(1667)] = 59;
			fontMap[ComponentDictionary.IncreaseVector(8167)] = 60;
			fontMap[ComponentDictionary.IncreaseVector(1690)] = 60;
			fontMap[ComponentDictionary.IncreaseVector(1709)] = 61;
			fontMap[ComponentDictionary.IncreaseVector(8186)] = 62;
			fontMap[ComponentDictionary.IncreaseVector(1734)] = 62;
			fontMap[ComponentDictionary.IncreaseVector(1757)] = 63;
			fontMap[ComponentDictionary.IncreaseVector(8213)] = 64;
			fontMap[ComponentDictionary.IncreaseVector(2481)] = 64;
			fontMap[ComponentDictionary.IncreaseVector(8232)] = 65;
			fontMap[ComponentDictionary.IncreaseVector(1797)] = 65;
			// From code 65 through code 90, each code again gets two keys. The second argument
			// rises by 3 per code, from 1797 to 1872.
			fontMap[ComponentDictionary.IncreaseVector(8243)] = 66;
			fontMap[ComponentDictionary.IncreaseVector(1800)] = 66;
			fontMap[ComponentDictionary.IncreaseVector(8252)] = 67;
			fontMap[ComponentDictionary.IncreaseVector(1803)] = 67;
			fontMap[ComponentDictionary.IncreaseVector(8259)] = 68;
			fontMap[ComponentDictionary.IncreaseVector(1806)] = 68;
			fontMap[ComponentDictionary.IncreaseVector(8270)] = 69;
			fontMap[ComponentDictionary.IncreaseVector(1809)] = 69;
			fontMap[ComponentDictionary.IncreaseVector(8285)] = 70;
			fontMap[ComponentDictionary.IncreaseVector(1812)] = 70;
			fontMap[ComponentDictionary.IncreaseVector(8292)] = 71;
			fontMap[ComponentDictionary.IncreaseVector(1815)] = 71;
			fontMap[ComponentDictionary.IncreaseVector(8303)] = 72;
			fontMap[ComponentDictionary.IncreaseVector(1818)] = 72;
			fontMap[ComponentDictionary.IncreaseVector(8310)] = 73;
			fontMap[ComponentDictionary.IncreaseVector(1821)] = 73;
			fontMap[ComponentDictionary.IncreaseVector(8319)] = 74;
			fontMap[ComponentDictionary.IncreaseVector(1824)] = 74;
			fontMap[ComponentDictionary.IncreaseVector(8328)] = 75;
			fontMap[ComponentDictionary.IncreaseVector(1827)] = 75;
			fontMap[ComponentDictionary.IncreaseVector(8339)] = 76;
			fontMap[ComponentDictionary.IncreaseVector(1830)] = 76;
			// Code 77 has 2883 as its first argument instead of a value from the 8000 range.
			// Argument 2883 is used again later with code 149. If that call returns the same
			// string, the later assignment replaces 77, and 77 stays reachable only through the
			// key from 1833.
			fontMap[ComponentDictionary.IncreaseVector(2883)] = 77;
			fontMap[ComponentDictionary.IncreaseVector(1833)] = 77;
			fontMap[ComponentDictionary.IncreaseVector(8352)] = 78;
			fontMap[ComponentDictionary.IncreaseVector(1836)] = 78;
			fontMap[ComponentDictionary.IncreaseVector(8357)] = 79;
			fontMap[ComponentDictionary.IncreaseVector(1839)] = 79;
			fontMap[ComponentDictionary.IncreaseVector(8372)] = 80;
			fontMap[ComponentDictionary.IncreaseVector(1842)] = 80;
			fontMap[ComponentDictionary.IncreaseVector(8377)] = 81;
			fontMap[ComponentDictionary.IncreaseVector(1845)] = 81;
			fontMap[ComponentDictionary.IncreaseVector(8388)] = 82;
			fontMap[ComponentDictionary.IncreaseVector(1848)] = 82;
			fontMap[ComponentDictionary.IncreaseVector(8395)] = 83;
			fontMap[ComponentDictionary.IncreaseVector(1851)] = 83;
			fontMap[ComponentDictionary.IncreaseVector(8406)] = 84;
			fontMap[ComponentDictionary.IncreaseVector(1854)] = 84;
			fontMap[ComponentDictionary.IncreaseVector(8413)] = 85;
			fontMap[ComponentDictionary.IncreaseVector(1857)] = 85;
			fontMap[ComponentDictionary.IncreaseVector(8428)] = 86;
			fontMap[ComponentDictionary.IncreaseVector(1860)] = 86;
			fontMap[ComponentDictionary.IncreaseVector(8441)] = 87;
			fontMap[ComponentDictionary.IncreaseVector(1863)] = 87;
			fontMap[ComponentDictionary.IncreaseVector(8452)] = 88;
			fontMap[ComponentDictionary.IncreaseVector(1866)] = 88;
			fontMap[ComponentDictionary.IncreaseVector(8457)] = 89;
			fontMap[ComponentDictionary.IncreaseVector(1869)] = 89;
			fontMap[ComponentDictionary.IncreaseVector(8464)] = 90;
			fontMap[ComponentDictionary.IncreaseVector(1872)] = 90;
			// Codes 91, 92 and 93 have one key each. Code 94, which follows, is the last code
			// below the gap.
			fontMap[ComponentDictionary.IncreaseVector(1875)] = 91;
			fontMap[ComponentDictionary.IncreaseVector(1894)] = 92;
			fontMap[ComponentDictionary.IncreaseVector(1901)] = 93;
			fontMap[ComponentDictionary.IncreaseVector(8473)] = 94;
			fontMap[ComponentDictionary.IncreaseVector(1922)] = 94;
			// The codes jump from 94 to 129 here. No entry maps to any value from 95 through 128,
			// so a lookup in this table never yields one of those codes.
			fontMap[ComponentDictionary.IncreaseVector(8488)] = 129;
			fontMap[ComponentDictionary.IncreaseVector(1943)] = 129;
			fontMap[ComponentDictionary.IncreaseVector(8505)] = 130;
			fontMap[ComponentDictionary.IncreaseVector(1964)] = 130;
			fontMap[ComponentDictionary.IncreaseVector(8518)] = 131;
			fontMap[ComponentDictionary.IncreaseVector(1973)] = 131;
			// Code 132 takes both of its keys from arguments below 8000, unlike most codes around
			// it. Code 134, just below, does the same with 2014 and 2993.
			fontMap[ComponentDictionary.IncreaseVector(1990)] = 132;
			fontMap[ComponentDictionary.IncreaseVector(2042)] = 132;
			fontMap[ComponentDictionary.IncreaseVector(8537)] = 133;
			fontMap[ComponentDictionary.IncreaseVector(2007)] = 133;
			fontMap[ComponentDictionary.IncreaseVector(2014)] = 134;
			fontMap[ComponentDictionary.IncreaseVector(2993)] = 134;
			fontMap[ComponentDictionary.IncreaseVector(8554)] = 135;
			fontMap[ComponentDictionary.IncreaseVector(2027)] = 135;
			fontMap[ComponentDictionary.IncreaseVector(8563)] = 136;
			fontMap[ComponentDictionary.IncreaseVector(2578)] = 136;
			fontMap[ComponentDictionary.IncreaseVector(8578)] = 137;
			fontMap[ComponentDictionary.IncreaseVector(3169)] = 137;
			fontMap[ComponentDictionary.IncreaseVector(8589)] = 138;
			fontMap[ComponentDictionary.IncreaseVector(2686)] = 138;
			fontMap[ComponentDictionary.IncreaseVector(8600)] = 139;
			fontMap[ComponentDictionary.IncreaseVector(2107)] = 139;
			fontMap[ComponentDictionary.IncreaseVector(8619)] = 140;
			// Argument 2862 maps to 140 here, but it is assigned again later with code 184. If
			// both calls give the same string, the lookup ends at 184, and 140 stays reachable
			// only through the key from 8619.
			fontMap[ComponentDictionary.IncreaseVector(2862)] = 140;
			fontMap[ComponentDictionary.IncreaseVector(8638)] = 141;
			// This is the second use of argument 1375, which earlier mapped to 13. With the same
			// string, this assignment overwrites the entry, so the key holds 141 from here on.
			fontMap[ComponentDictionary.IncreaseVector(1375)] = 141;
			fontMap[ComponentDictionary.IncreaseVector(8653)] = 142;
			fontMap[ComponentDictionary.IncreaseVector(3086)] = 142;
			fontMap[ComponentDictionary.IncreaseVector(8674)] = 143;
			fontMap[ComponentDictionary.IncreaseVector(2535)] = 143;
			// Codes 144 and 145 each get only one key, from arguments 3012 and 2929.
			fontMap[ComponentDictionary.IncreaseVector(3012)] = 144;
			fontMap[ComponentDictionary.IncreaseVector(2929)] = 145;
			fontMap[ComponentDictionary.IncreaseVector(8693)] = 146;
			fontMap[ComponentDictionary.IncreaseVector(3063)] = 146;
			fontMap[ComponentDictionary.IncreaseVector(8706)] = 147;
			fontMap[ComponentDictionary.IncreaseVector(3142)] = 147;
			// Argument 3125 is assigned again later with code 183. If the strings match, that
			// later assignment replaces 148, and code 148 remains reachable only through the key
			// from 2492.
			fontMap[ComponentDictionary.IncreaseVector(3125)] = 148;
			fontMap[ComponentDictionary.IncreaseVector(2492)] = 148;
			fontMap[ComponentDictionary.IncreaseVector(8731)] = 149;
			// This is the second use of argument 2883, which earlier mapped to 77. With the same
			// string, this assignment overwrites the entry, so the key holds 149 from here on.
			fontMap[ComponentDictionary.IncreaseVector(2883)] = 149;
			fontMap[ComponentDictionary.IncreaseVector(8756)] = 150;
			fontMap[ComponentDictionary.IncreaseVector(2274)] = 150;
			fontMap[ComponentDictionary.IncreaseVector(2293)] = 151;
			fontMap[ComponentDictionary.IncreaseVector(2245)] = 151;
			// Argument 2980 maps to 152 here and is assigned again later with code 215. If the
			// strings match, 215 wins, and 152 remains reachable only through the key from 2604.
			fontMap[ComponentDictionary.IncreaseVector(2980)] = 152;
			fontMap[ComponentDictionary.IncreaseVector(2604)] = 152;
			fontMap[ComponentDictionary.IncreaseVector(8779)] = 153;
			fontMap[ComponentDictionary.IncreaseVector(2839)] = 153;
			fontMap[ComponentDictionary.IncreaseVector(8796)] = 154;
			fontMap[ComponentDictionary.IncreaseVector(2740)] = 154;
			fontMap[ComponentDictionary.IncreaseVector(8819)] = 155;
			fontMap[ComponentDictionary.IncreaseVector(2387)] = 155;
			fontMap[ComponentDictionary.IncreaseVector(2416)] = 156;
			fontMap[ComponentDictionary.IncreaseVector(2959)] = 156;
			fontMap[ComponentDictionary.IncreaseVector(8842)] = 157;
			fontMap[ComponentDictionary.IncreaseVector(2914)] = 157;
			fontMap[ComponentDictionary.IncreaseVector(8865)] = 158;
			fontMap[ComponentDictionary.IncreaseVector(3036)] = 158;
			fontMap[ComponentDictionary.IncreaseVector(8890)] = 159;
			fontMap[ComponentDictionary.IncreaseVector(2456)] = 159;
			fontMap[ComponentDictionary.IncreaseVector(8919)] = 160;
			fontMap[ComponentDictionary.IncreaseVector(3243)] = 160;
			fontMap[ComponentDictionary.IncreaseVector(8930)] = 161;
			fontMap[ComponentDictionary.IncreaseVector(3188)] = 161;
			fontMap[ComponentDictionary.IncreaseVector(8947)] = 162;
			fontMap[ComponentDictionary.IncreaseVector(3201)] = 162;
			fontMap[ComponentDictionary.IncreaseVector(8964)] = 163;
			fontMap[ComponentDictionary.IncreaseVector(3267)] = 163;
			fontMap[ComponentDictionary.IncreaseVector(8987)] = 164;
			fontMap[ComponentDictionary.IncreaseVector(3224)] = 164;
			fontMap[ComponentDictionary.IncreaseVector(9016)] = 165;
			fontMap[ComponentDictionary.IncreaseVector(3256)] = 165;
			fontMap[ComponentDictionary.IncreaseVector(9037)] = 166;
			fontMap[ComponentDictionary.IncreaseVector(2681)] = 166;
			fontMap[ComponentDictionary.IncreaseVector(9054)] = 167;
			fontMap[ComponentDictionary.IncreaseVector(3280)] = 167;
			fontMap[ComponentDictionary.IncreaseVector(9079)] = 168;
			fontMap[ComponentDictionary.IncreaseVector(3352)] = 168;
			fontMap[ComponentDictionary.IncreaseVector(9090)] = 169;
			fontMap[ComponentDictionary.IncreaseVector(3297)] = 169;
			fontMap[ComponentDictionary.IncreaseVector(9119)] = 170;
			fontMap[ComponentDictionary.IncreaseVector(3310)] = 170;
			fontMap[ComponentDictionary.IncreaseVector(9148)] = 171;
			fontMap[ComponentDictionary.IncreaseVector(3333)] = 171;
			fontMap[ComponentDictionary.IncreaseVector(9167)] = 172;
			fontMap[ComponentDictionary.IncreaseVector(3420)] = 172;
			fontMap[ComponentDictionary.IncreaseVector(9192)] = 173;
			fontMap[ComponentDictionary.IncreaseVector(3365)] = 173;
			fontMap[ComponentDictionary.IncreaseVector(9217)] = 174;
			fontMap[ComponentDictionary.IncreaseVector(3378)] = 174;
			fontMap[ComponentDictionary.IncreaseVector(9232)] = 175;
			fontMap[ComponentDictionary.IncreaseVector(3401)] = 175;
			fontMap[ComponentDictionary.IncreaseVector(9253)] = 176;
			fontMap[ComponentDictionary.IncreaseVector(2907)] = 176;
			fontMap[ComponentDictionary.IncreaseVector(9264)] = 177;
			fontMap[ComponentDictionary.IncreaseVector(3433)] = 177;
			fontMap[ComponentDictionary.IncreaseVector(9281)] = 178;
			fontMap[ComponentDictionary.IncreaseVector(3501)] = 178;
			fontMap[ComponentDictionary.IncreaseVector(9308)] = 179;
			fontMap[ComponentDictionary.IncreaseVector(3446)] = 179;
			fontMap[ComponentDictionary.IncreaseVector(9337)] = 180;
			fontMap[ComponentDictionary.IncreaseVector(3459)] = 180;
			fontMap[ComponentDictionary.IncreaseVector(9366)] = 181;
			fontMap[ComponentDictionary.IncreaseVector(3514)] = 181;
			fontMap[ComponentDictionary.IncreaseVector(9381)] = 182;
			fontMap[ComponentDictionary.IncreaseVector(3482)] = 182;
			fontMap[ComponentDictionary.IncreaseVector(9396)] = 183;
			// This is the second use of argument 3125. It changes that key's value from 148 to 183
			// if IncreaseVector returns the same string for both calls.
			fontMap[ComponentDictionary.IncreaseVector(3125)] = 183;
			// This is the second use of argument 2862, changing its value from 140 to 184 if the
			// strings match. Code 184 is also one of the few codes in the upper block whose two
			// arguments are both below 8000.
			fontMap[ComponentDictionary.IncreaseVector(2862)] = 184;
			fontMap[ComponentDictionary.IncreaseVector(2722)] = 184;
			fontMap[ComponentDictionary.IncreaseVector(9411)] = 185;
			fontMap[ComponentDictionary.IncreaseVector(3595)] = 185;
			fontMap[ComponentDictionary.IncreaseVector(9432)] = 186;
			fontMap[ComponentDictionary.IncreaseVector(3540)] = 186;
			fontMap[ComponentDictionary.IncreaseVector(9451)] = 187;
			fontMap[ComponentDictionary.IncreaseVector(3553)] = 187;
			fontMap[ComponentDictionary.IncreaseVector(9476)] = 188;
			fontMap[ComponentDictionary.IncreaseVector(3576)] = 188;
			fontMap[ComponentDictionary.IncreaseVector(9501)] = 189;
			fontMap[ComponentDictionary.IncreaseVector(3608)] = 189;
			fontMap[ComponentDictionary.IncreaseVector(9522)] = 190;
			fontMap[ComponentDictionary.IncreaseVector(2948)] = 190;
			fontMap[ComponentDictionary.IncreaseVector(9549)] = 191;
			fontMap[ComponentDictionary.IncreaseVector(2818)] = 191;
			fontMap[ComponentDictionary.IncreaseVector(9574)] = 192;
			fontMap[ComponentDictionary.IncreaseVector(3708)] = 192;
			fontMap[ComponentDictionary.IncreaseVector(9589)] = 193;
			fontMap[ComponentDictionary.IncreaseVector(3653)] = 193;
			fontMap[ComponentDictionary.IncreaseVector(9608)] = 194;
			fontMap[ComponentDictionary.IncreaseVector(3666)] = 194;
			fontMap[ComponentDictionary.IncreaseVector(9633)] = 195;
			fontMap[ComponentDictionary.IncreaseVector(3732)] = 195;
			fontMap[ComponentDictionary.IncreaseVector(9660)] = 196;
			fontMap[ComponentDictionary.IncreaseVector(3689)] = 196;
			fontMap[ComponentDictionary.IncreaseVector(9687)] = 197;
			fontMap[ComponentDictionary.IncreaseVector(3721)] = 197;
			fontMap[ComponentDictionary.IncreaseVector(9706)] = 198;
			fontMap[ComponentDictionary.IncreaseVector(2765)] = 198;
			fontMap[ComponentDictionary.IncreaseVector(9729)] = 199;
			fontMap[ComponentDictionary.IncreaseVector(3745)] = 199;
			fontMap[ComponentDictionary.IncreaseVector(9752)] = 200;
			fontMap[ComponentDictionary.IncreaseVector(3817)] = 200;
			fontMap[ComponentDictionary.IncreaseVector(9775)] = 201;
			fontMap[ComponentDictionary.IncreaseVector(3762)] = 201;
			fontMap[ComponentDictionary.IncreaseVector(9802)] = 202;
			fontMap[ComponentDictionary.IncreaseVector(3775)] = 202;
			fontMap[ComponentDictionary.IncreaseVector(9829)] = 203;
			fontMap[ComponentDictionary.IncreaseVector(3798)] = 203;
			fontMap[ComponentDictionary.IncreaseVector(9856)] = 204;
			fontMap[ComponentDictionary.IncreaseVector(3885)] = 204;
			fontMap[ComponentDictionary.IncreaseVector(9879)] = 205;
			fontMap[ComponentDictionary.IncreaseVector(3830)] = 205;
			fontMap[ComponentDictionary.IncreaseVector(9904)] = 206;
			fontMap[ComponentDictionary.IncreaseVector(3843)] = 206;
			fontMap[ComponentDictionary.IncreaseVector(9927)] = 207;
			fontMap[ComponentDictionary.IncreaseVector(3866)] = 207;
			// Code 208 has a single key, from argument 3118. Every other code between 146 and 222
			// gets two assignments.
			fontMap[ComponentDictionary.IncreaseVector(3118)] = 208;
			fontMap[ComponentDictionary.IncreaseVector(9942)] = 209;
			fontMap[ComponentDictionary.IncreaseVector(3898)] = 209;
			fontMap[ComponentDictionary.IncreaseVector(9963)] = 210;
			fontMap[ComponentDictionary.IncreaseVector(3966)] = 210;
			fontMap[ComponentDictionary.IncreaseVector(9980)] = 211;
			fontMap[ComponentDictionary.IncreaseVector(3911)] = 211;
			fontMap[ComponentDictionary.IncreaseVector(10001)] = 212;
			fontMap[ComponentDictionary.IncreaseVector(3924)] = 212;
			fontMap[ComponentDictionary.IncreaseVector(10022)] = 213;
			fontMap[ComponentDictionary.IncreaseVector(3979)] = 213;
			fontMap[ComponentDictionary.IncreaseVector(10043)] = 214;
			fontMap[ComponentDictionary.IncreaseVector(3947)] = 214;
			fontMap[ComponentDictionary.IncreaseVector(10068)] = 215;
			// This is the second use of argument 2980. If the strings match, the key that mapped
			// to 152 now gives 215.
			fontMap[ComponentDictionary.IncreaseVector(2980)] = 215;
			fontMap[ComponentDictionary.IncreaseVector(10093)] = 216;
			fontMap[ComponentDictionary.IncreaseVector(2800)] = 216;
			fontMap[ComponentDictionary.IncreaseVector(10118)] = 217;
			fontMap[ComponentDictionary.IncreaseVector(4060)] = 217;
			fontMap[ComponentDictionary.IncreaseVector(10147)] = 218;
			fontMap[ComponentDictionary.IncreaseVector(4005)] = 218;
			fontMap[ComponentDictionary.IncreaseVector(10176)] = 219;
			fontMap[ComponentDictionary.IncreaseVector(4018)] = 219;
			fontMap[ComponentDictionary.IncreaseVector(10205)] = 220;
			fontMap[ComponentDictionary.IncreaseVector(4041)] = 220;
			fontMap[ComponentDictionary.IncreaseVector(10230)] = 221;
			fontMap[ComponentDictionary.IncreaseVector(4073)] = 221;
			// This is the last assignment, and 222 is the highest code in the table. When the
			// method returns, fontMap holds the full table. Its entry count is smaller than the
			// number of assignments by however many repeated arguments yield strings that were
			// already present.
			fontMap[ComponentDictionary.IncreaseVector(10257)] = 222;
			fontMap[ComponentDictionary.IncreaseVector(3025)] = 222;
		}
	}
}
