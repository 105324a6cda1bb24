using System.Collections.Generic;

	

namespace MivaFen.Render.Xamarin.Android
{
internal partial class ActivatorToken : TextFileQueue
{
	/// <summary>
	/// Fills categorySet with a fixed table that maps each string produced by
	/// ComponentDictionary.IncreaseVector to a category code from 0 to 222. The codes follow the
	/// statement order, so each statement's value is one higher than the one before it. Callers
	/// look codes up by that exact string.
	/// </summary>
	private static void GeneratePartition ()
	{
		// A new dictionary replaces any earlier one rather than being merged into it. Calling this
		// method again rebuilds the table from scratch and drops anything added to the old
		// instance. It is built with the default string comparer, so lookups are ordinal and
		// case-sensitive.
		categorySet = new Dictionary<string, int> ();
		// Entries are set through the indexer, not Add. A key that is already present gets its
		// value replaced instead of raising ArgumentException. A null key still throws
		// ArgumentNullException.
		categorySet[ComponentDictionary.IncreaseVector (1168)] = 0;
		categorySet[ComponentDictionary.IncreaseVector (1179)] = 1;
		categorySet[ComponentDictionary.IncreaseVector (1192)] = 2;
		categorySet[ComponentDictionary.IncreaseVector (1209)] = 3;
		categorySet[ComponentDictionary.IncreaseVector (1230)] = 4;
		categorySet[ComponentDictionary.IncreaseVector (1243)] = 5;
		categorySet[ComponentDictionary.IncreaseVector (1258)] = 6;
		// The arguments are not in ascending order throughout, so the category code comes only
		// from the value on the right. It cannot be worked out from the argument or from where the
		// argument falls in any sorted order.
		categorySet[ComponentDictionary.IncreaseVector (2059)] = 7;
		categorySet[ComponentDictionary.IncreaseVector (1298)] = 8;
		categorySet[ComponentDictionary.IncreaseVector (1317)] = 9;
		categorySet[ComponentDictionary.IncreaseVector (1338)] = 10;
		categorySet[ComponentDictionary.IncreaseVector (1355)] = 11;
		categorySet[ComponentDictionary.IncreaseVector (1364)] = 12;
		categorySet[ComponentDictionary.IncreaseVector (1375)] = 13;
		categorySet[ComponentDictionary.IncreaseVector (1388)] = 14;
		categorySet[ComponentDictionary.IncreaseVector (1401)] = 15;
		categorySet[ComponentDictionary.IncreaseVector (1412)] = 16;
		categorySet[ComponentDictionary.IncreaseVector (1421)] = 17;
		categorySet[ComponentDictionary.IncreaseVector (1428)] = 18;
		categorySet[ComponentDictionary.IncreaseVector (1435)] = 19;
		categorySet[ComponentDictionary.IncreaseVector (1446)] = 20;
		categorySet[ComponentDictionary.IncreaseVector (1455)] = 21;
		categorySet[ComponentDictionary.IncreaseVector (1464)] = 22;
		categorySet[ComponentDictionary.IncreaseVector (1471)] = 23;
		categorySet[ComponentDictionary.IncreaseVector (1482)] = 24;
		categorySet[ComponentDictionary.IncreaseVector (1493)] = 25;
		categorySet[ComponentDictionary.IncreaseVector (1502)] = 26;
		categorySet[ComponentDictionary.IncreaseVector (1513)] = 27;
		categorySet[ComponentDictionary.IncreaseVector (1532)] = 28;
		categorySet[ComponentDictionary.IncreaseVector (1541)] = 29;
		categorySet[ComponentDictionary.IncreaseVector (1552)] = 30;
		categorySet[ComponentDictionary.IncreaseVector (1567)] = 31;
		categorySet[ComponentDictionary.IncreaseVector (1584)] = 32;
		categorySet[ComponentDictionary.IncreaseVector (1589)] = 33;
		categorySet[ComponentDictionary.IncreaseVector (1592)] = 34;
		categorySet[ComponentDictionary.IncreaseVector (1595)] = 35;
		categorySet[ComponentDictionary.IncreaseVector (1598)] = 36;
		categorySet[ComponentDictionary.IncreaseVector (1601)] = 37;
		categorySet[ComponentDictionary.IncreaseVector (1604)] = 38;
		categorySet[ComponentDictionary.IncreaseVector (1607)] = 39;
		categorySet[ComponentDictionary.IncreaseVector (1610)] = 40;
		categorySet[ComponentDictionary.IncreaseVector (1613)] = 41;
		categorySet[ComponentDictionary.IncreaseVector (1616)] = 42;
		categorySet[ComponentDictionary.IncreaseVector (1619)] = 43;
		categorySet[ComponentDictionary.IncreaseVector (1622)] = 44;
		categorySet[ComponentDictionary.IncreaseVector (1625)] = 45;
		categorySet[ComponentDictionary.IncreaseVector (1628)] = 46;
		categorySet[ComponentDictionary.IncreaseVector (1631)] = 47;
		categorySet[ComponentDictionary.IncreaseVector (1634)] = 48;
		categorySet[ComponentDictionary.IncreaseVector (1637)] = 49;
		categorySet[ComponentDictionary.IncreaseVector (1640)] = 50;
		categorySet[ComponentDictionary.IncreaseVector (1643)] = 51;
		categorySet[ComponentDictionary.IncreaseVector (1646)] = 52;
		categorySet[ComponentDictionary.IncreaseVector (1649)] = 53;
		categorySet[ComponentDictionary.IncreaseVector (1652)] = 54;
		categorySet[ComponentDictionary.IncreaseVector (1655)] = 55;
		categorySet[ComponentDictionary.IncreaseVector (1658)] = 56;
		categorySet[ComponentDictionary.IncreaseVector (1661)] = 57;
		categorySet[ComponentDictionary.IncreaseVector (1664)] = 58;
		categorySet[ComponentDictionary.IncreaseVector (1667)] = 59;
		categorySet[ComponentDictionary.IncreaseVector (1690)] = 60;
		categorySet[ComponentDictionary.IncreaseVector (1709)] = 61;
		categorySet[ComponentDictionary.IncreaseVector (1734)] = 62;
		categorySet[ComponentDictionary.IncreaseVector (1757)] = 63;
		categorySet[ComponentDictionary.IncreaseVector (2481)] = 64;
		categorySet[ComponentDictionary.IncreaseVector (1797)] = 65;
		categorySet[ComponentDictionary.IncreaseVector (1800)] = 66;
		categorySet[ComponentDictionary.IncreaseVector (1803)] = 67;
		categorySet[ComponentDictionary.IncreaseVector (1806)] = 68;
		categorySet[ComponentDictionary.IncreaseVector (1809)] = 69;
		categorySet[ComponentDictionary.IncreaseVector (1812)] = 70;
		categorySet[ComponentDictionary.IncreaseVector (1815)] = 71;
		categorySet[ComponentDictionary.IncreaseVector (1818)] = 72;
		categorySet[ComponentDictionary.IncreaseVector (1821)] = 73;
		categorySet[ComponentDictionary.IncreaseVector (1824)] = 74;
		categorySet[ComponentDictionary.IncreaseVector (1827)] = 75;
		categorySet[ComponentDictionary.IncreaseVector (1830)] = 76;
		categorySet[ComponentDictionary.IncreaseVector (1833)] = 77;
		categorySet[ComponentDictionary.IncreaseVector (1836)] = 78;
		categorySet[ComponentDictionary.IncreaseVector (1839)] = 79;
		categorySet[ComponentDictionary.IncreaseVector (1842)] = 80;
		categorySet[ComponentDictionary.IncreaseVector (1845)] = 81;
		categorySet[ComponentDictionary.IncreaseVector (1848)] = 82;
		categorySet[ComponentDictionary.IncreaseVector (1851)] = 83;
		categorySet[ComponentDictionary.IncreaseVector (1854)] = 84;
		categorySet[ComponentDictionary.IncreaseVector (1857)] = 85;
		categorySet[ComponentDictionary.IncreaseVector (1860)] = 86;
		categorySet[ComponentDictionary.IncreaseVector (1863)] = 87;
		categorySet[ComponentDictionary.IncreaseVector (1866)] = 88;
		categorySet[ComponentDictionary.IncreaseVector (1869)] = 89;
		categorySet[ComponentDictionary.IncreaseVector (1872)] = 90;
		categorySet[ComponentDictionary.IncreaseVector (1875)] = 91;
		categorySet[ComponentDictionary.IncreaseVector (1894)] = 92;
		categorySet[ComponentDictionary.IncreaseVector (1901)] = 93;
		categorySet[ComponentDictionary.IncreaseVector (1922)] = 94;
		// IncreaseVector(2293) also appears with codes 97, 109, 111, 112, 117 and 125. Because the
		// indexer overwrites, only the last of these assignments survives if the call returns the
		// same string each time. For example, the key from 2293 ends up mapped to 125, and lookups
		// never return 95, 97, 109, 111, 112 or 117 for it.
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 95;
		categorySet[ComponentDictionary.IncreaseVector (7805)] = 96;
		// Codes 113 onward reuse nothing from the earlier ranges except where noted. Reordering
		// these statements changes which code a repeated key keeps, because the final write
		// decides the stored value.
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 97;
		categorySet[ComponentDictionary.IncreaseVector (2306)] = 98;
		categorySet[ComponentDictionary.IncreaseVector (2014)] = 99;
		categorySet[ComponentDictionary.IncreaseVector (2335)] = 100;
		categorySet[ComponentDictionary.IncreaseVector (2416)] = 101;
		categorySet[ComponentDictionary.IncreaseVector (2213)] = 102;
		categorySet[ComponentDictionary.IncreaseVector (2226)] = 103;
		categorySet[ComponentDictionary.IncreaseVector (2503)] = 104;
		categorySet[ComponentDictionary.IncreaseVector (2433)] = 105;
		categorySet[ComponentDictionary.IncreaseVector (3527)] = 106;
		categorySet[ComponentDictionary.IncreaseVector (2134)] = 107;
		categorySet[ComponentDictionary.IncreaseVector (2735)] = 108;
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 109;
		categorySet[ComponentDictionary.IncreaseVector (3640)] = 110;
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 111;
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 112;
		categorySet[ComponentDictionary.IncreaseVector (1778)] = 113;
		categorySet[ComponentDictionary.IncreaseVector (1277)] = 114;
		categorySet[ComponentDictionary.IncreaseVector (2082)] = 115;
		categorySet[ComponentDictionary.IncreaseVector (2360)] = 116;
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 117;
		categorySet[ComponentDictionary.IncreaseVector (2200)] = 118;
		categorySet[ComponentDictionary.IncreaseVector (2668)] = 119;
		categorySet[ComponentDictionary.IncreaseVector (2524)] = 120;
		categorySet[ComponentDictionary.IncreaseVector (2888)] = 121;
		categorySet[ComponentDictionary.IncreaseVector (3992)] = 122;
		categorySet[ComponentDictionary.IncreaseVector (2161)] = 123;
		categorySet[ComponentDictionary.IncreaseVector (2813)] = 124;
		categorySet[ComponentDictionary.IncreaseVector (2293)] = 125;
		categorySet[ComponentDictionary.IncreaseVector (4105)] = 126;
		categorySet[ComponentDictionary.IncreaseVector (3621)] = 127;
		categorySet[ComponentDictionary.IncreaseVector (1943)] = 128;
		categorySet[ComponentDictionary.IncreaseVector (1964)] = 129;
		categorySet[ComponentDictionary.IncreaseVector (1973)] = 130;
		categorySet[ComponentDictionary.IncreaseVector (2042)] = 131;
		categorySet[ComponentDictionary.IncreaseVector (2007)] = 132;
		categorySet[ComponentDictionary.IncreaseVector (2993)] = 133;
		categorySet[ComponentDictionary.IncreaseVector (2027)] = 134;
		categorySet[ComponentDictionary.IncreaseVector (2578)] = 135;
		categorySet[ComponentDictionary.IncreaseVector (3169)] = 136;
		categorySet[ComponentDictionary.IncreaseVector (2686)] = 137;
		categorySet[ComponentDictionary.IncreaseVector (2107)] = 138;
		categorySet[ComponentDictionary.IncreaseVector (2862)] = 139;
		// IncreaseVector(1375) was already assigned 13 near the start. If it yields the same
		// string here, that key's value becomes 140 and code 13 can no longer be looked up.
		categorySet[ComponentDictionary.IncreaseVector (1375)] = 140;
		categorySet[ComponentDictionary.IncreaseVector (3086)] = 141;
		categorySet[ComponentDictionary.IncreaseVector (2535)] = 142;
		categorySet[ComponentDictionary.IncreaseVector (3012)] = 143;
		categorySet[ComponentDictionary.IncreaseVector (2929)] = 144;
		categorySet[ComponentDictionary.IncreaseVector (3063)] = 145;
		categorySet[ComponentDictionary.IncreaseVector (3142)] = 146;
		categorySet[ComponentDictionary.IncreaseVector (2492)] = 147;
		categorySet[ComponentDictionary.IncreaseVector (2883)] = 148;
		categorySet[ComponentDictionary.IncreaseVector (2274)] = 149;
		categorySet[ComponentDictionary.IncreaseVector (2245)] = 150;
		categorySet[ComponentDictionary.IncreaseVector (2604)] = 151;
		categorySet[ComponentDictionary.IncreaseVector (2839)] = 152;
		categorySet[ComponentDictionary.IncreaseVector (2740)] = 153;
		categorySet[ComponentDictionary.IncreaseVector (2387)] = 154;
		categorySet[ComponentDictionary.IncreaseVector (2959)] = 155;
		categorySet[ComponentDictionary.IncreaseVector (2914)] = 156;
		categorySet[ComponentDictionary.IncreaseVector (3036)] = 157;
		categorySet[ComponentDictionary.IncreaseVector (2456)] = 158;
		categorySet[ComponentDictionary.IncreaseVector (3243)] = 159;
		categorySet[ComponentDictionary.IncreaseVector (3188)] = 160;
		categorySet[ComponentDictionary.IncreaseVector (3201)] = 161;
		categorySet[ComponentDictionary.IncreaseVector (3267)] = 162;
		categorySet[ComponentDictionary.IncreaseVector (3224)] = 163;
		categorySet[ComponentDictionary.IncreaseVector (3256)] = 164;
		categorySet[ComponentDictionary.IncreaseVector (2681)] = 165;
		categorySet[ComponentDictionary.IncreaseVector (3280)] = 166;
		categorySet[ComponentDictionary.IncreaseVector (3352)] = 167;
		categorySet[ComponentDictionary.IncreaseVector (3297)] = 168;
		categorySet[ComponentDictionary.IncreaseVector (3310)] = 169;
		categorySet[ComponentDictionary.IncreaseVector (3333)] = 170;
		categorySet[ComponentDictionary.IncreaseVector (3420)] = 171;
		categorySet[ComponentDictionary.IncreaseVector (3365)] = 172;
		categorySet[ComponentDictionary.IncreaseVector (3378)] = 173;
		categorySet[ComponentDictionary.IncreaseVector (3401)] = 174;
		categorySet[ComponentDictionary.IncreaseVector (2907)] = 175;
		categorySet[ComponentDictionary.IncreaseVector (3433)] = 176;
		categorySet[ComponentDictionary.IncreaseVector (3501)] = 177;
		categorySet[ComponentDictionary.IncreaseVector (3446)] = 178;
		categorySet[ComponentDictionary.IncreaseVector (3459)] = 179;
		categorySet[ComponentDictionary.IncreaseVector (3514)] = 180;
		categorySet[ComponentDictionary.IncreaseVector (3482)] = 181;
		categorySet[ComponentDictionary.IncreaseVector (3125)] = 182;
		categorySet[ComponentDictionary.IncreaseVector (2722)] = 183;
		categorySet[ComponentDictionary.IncreaseVector (3595)] = 184;
		categorySet[ComponentDictionary.IncreaseVector (3540)] = 185;
		categorySet[ComponentDictionary.IncreaseVector (3553)] = 186;
		categorySet[ComponentDictionary.IncreaseVector (3576)] = 187;
		categorySet[ComponentDictionary.IncreaseVector (3608)] = 188;
		categorySet[ComponentDictionary.IncreaseVector (2948)] = 189;
		categorySet[ComponentDictionary.IncreaseVector (2818)] = 190;
		categorySet[ComponentDictionary.IncreaseVector (3708)] = 191;
		categorySet[ComponentDictionary.IncreaseVector (3653)] = 192;
		categorySet[ComponentDictionary.IncreaseVector (3666)] = 193;
		categorySet[ComponentDictionary.IncreaseVector (3732)] = 194;
		categorySet[ComponentDictionary.IncreaseVector (3689)] = 195;
		categorySet[ComponentDictionary.IncreaseVector (3721)] = 196;
		categorySet[ComponentDictionary.IncreaseVector (2765)] = 197;
		categorySet[ComponentDictionary.IncreaseVector (3745)] = 198;
		categorySet[ComponentDictionary.IncreaseVector (3817)] = 199;
		categorySet[ComponentDictionary.IncreaseVector (3762)] = 200;
		categorySet[ComponentDictionary.IncreaseVector (3775)] = 201;
		categorySet[ComponentDictionary.IncreaseVector (3798)] = 202;
		categorySet[ComponentDictionary.IncreaseVector (3885)] = 203;
		categorySet[ComponentDictionary.IncreaseVector (3830)] = 204;
		categorySet[ComponentDictionary.IncreaseVector (3843)] = 205;
		categorySet[ComponentDictionary.IncreaseVector (3866)] = 206;
		categorySet[ComponentDictionary.IncreaseVector (3118)] = 207;
		categorySet[ComponentDictionary.IncreaseVector (3898)] = 208;
		categorySet[ComponentDictionary.IncreaseVector (3966)] = 209;
		categorySet[ComponentDictionary.IncreaseVector (3911)] = 210;
		categorySet[ComponentDictionary.IncreaseVector (3924)] = 211;
		categorySet[ComponentDictionary.IncreaseVector (3979)] = 212;
		categorySet[ComponentDictionary.IncreaseVector (3947)] = 213;
		categorySet[ComponentDictionary.IncreaseVector (2980)] = 214;
		categorySet[ComponentDictionary.IncreaseVector (2800)] = 215;
		categorySet[ComponentDictionary.IncreaseVector (4060)] = 216;
		categorySet[ComponentDictionary.IncreaseVector (4005)] = 217;
		categorySet[ComponentDictionary.IncreaseVector (4018)] = 218;
		categorySet[ComponentDictionary.IncreaseVector (4041)] = 219;
		categorySet[ComponentDictionary.IncreaseVector (4073)] = 220;
		categorySet[ComponentDictionary.IncreaseVector (3025)] = 221;
		// After this line, categorySet holds at most 223 entries. With the repeats above it holds
		// at most 216: six are lost to the 2293 repeats and one to the 1375 repeat. The highest
		// code stored is 222. Any code that depends on the entry count has to allow for this
		// difference.
		categorySet[ComponentDictionary.IncreaseVector (4086)] = 222;
	}
}
}
