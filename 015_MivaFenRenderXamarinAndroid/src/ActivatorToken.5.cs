/*
 * Fills the shared static field nextContainer with a lookup from strings to small integer values.
 * Each statement asks ComponentDictionary.IncreaseVector for a string from an integer argument and
 * stores it as a key whose value is that statement's position, counting from 0 up to 223. The
 * dictionary indexer replaces an existing key instead of throwing, so a repeated argument keeps
 * only the value from its last statement. The field is given a new dictionary rather than being
 * cleared, so each call builds a fresh table and drops the reference to the one built before.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal partial class ActivatorToken : TextFileQueue {
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is the new dictionary left in
		/// nextContainer. Every statement calls IncreaseVector again and nothing here caches a
		/// result, so a call is made for every one of the 224 statements, including each repeat of
		/// an argument such as 2293.
		/// </summary>
		static void UnregisterWindow ()
		{
			// The new empty dictionary is stored in the field before any key is added, so the
			// field refers to a partly filled table until the last statement has run. No comparer
			// is passed, so string keys use the default ordinal, case-sensitive comparison: two
			// strings that differ only in letter case become separate keys.
			nextContainer = new System.Collections.Generic.Dictionary <string, int> ();
			// Every entry is written through the indexer, not Add. An existing key is overwritten
			// without error, and only a null key would throw, as ArgumentNullException. Values are
			// literals that rise by one per statement in source order, so each value equals the
			// position of the statement that wrote it.
			nextContainer [ComponentDictionary.IncreaseVector (1168)] = 0;
			nextContainer [ComponentDictionary.IncreaseVector (1179)] = 1;
			nextContainer [ComponentDictionary.IncreaseVector (1192)] = 2;
			nextContainer [ComponentDictionary.IncreaseVector (1209)] = 3;
			nextContainer [ComponentDictionary.IncreaseVector (1230)] = 4;
			nextContainer [ComponentDictionary.IncreaseVector (1243)] = 5;
			nextContainer [ComponentDictionary.IncreaseVector (1258)] = 6;
			nextContainer [ComponentDictionary.IncreaseVector (2059)] = 7;
			nextContainer [ComponentDictionary.IncreaseVector (1298)] = 8;
			nextContainer [ComponentDictionary.IncreaseVector (1317)] = 9;
			nextContainer [ComponentDictionary.IncreaseVector (1338)] = 10;
			nextContainer [ComponentDictionary.IncreaseVector (1355)] = 11;
			nextContainer [ComponentDictionary.IncreaseVector (1364)] = 12;
			// Argument 1375 is used again much further down with value 140. If IncreaseVector
			// returns the same string both times, that later write replaces this one, and a lookup
			// of the key yields 140, never 13.
			nextContainer [ComponentDictionary.IncreaseVector (1375)] = 13;
			nextContainer [ComponentDictionary.IncreaseVector (1388)] = 14;
			nextContainer [ComponentDictionary.IncreaseVector (1401)] = 15;
			nextContainer [ComponentDictionary.IncreaseVector (1412)] = 16;
			nextContainer [ComponentDictionary.IncreaseVector (1421)] = 17;
			nextContainer [ComponentDictionary.IncreaseVector (1428)] = 18;
			nextContainer [ComponentDictionary.IncreaseVector (1435)] = 19;
			nextContainer [ComponentDictionary.IncreaseVector (1446)] = 20;
			nextContainer [ComponentDictionary.IncreaseVector (1455)] = 21;
			nextContainer [ComponentDictionary.IncreaseVector (1464)] = 22;
			nextContainer [ComponentDictionary.IncreaseVector (1471)] = 23;
			nextContainer [ComponentDictionary.IncreaseVector (1482)] = 24;
			nextContainer [ComponentDictionary.IncreaseVector (1493)] = 25;
			nextContainer [ComponentDictionary.IncreaseVector (1502)] = 26;
			nextContainer [ComponentDictionary.IncreaseVector (1513)] = 27;
			nextContainer [ComponentDictionary.IncreaseVector (1532)] = 28;
			nextContainer [ComponentDictionary.IncreaseVector (1541)] = 29;
			nextContainer [ComponentDictionary.IncreaseVector (1552)] = 30;
			nextContainer [ComponentDictionary.IncreaseVector (1567)] = 31;
			nextContainer [ComponentDictionary.IncreaseVector (1584)] = 32;
			// From 1589 to 1667 the arguments rise in steps of 3 while the values rise in steps of
			// 1, so value = 33 + (argument - 1589) / 3. For example, 1601 gives 33 + 12 / 3 = 37,
			// and 1667 gives 33 + 78 / 3 = 59.
			nextContainer [ComponentDictionary.IncreaseVector (1589)] = 33;
			nextContainer [ComponentDictionary.IncreaseVector (1592)] = 34;
			nextContainer [ComponentDictionary.IncreaseVector (1595)] = 35;
			nextContainer [ComponentDictionary.IncreaseVector (1598)] = 36;
			nextContainer [ComponentDictionary.IncreaseVector (1601)] = 37;
			nextContainer [ComponentDictionary.IncreaseVector (1604)] = 38;
			nextContainer [ComponentDictionary.IncreaseVector (1607)] = 39;
			nextContainer [ComponentDictionary.IncreaseVector (1610)] = 40;
			nextContainer [ComponentDictionary.IncreaseVector (1613)] = 41;
			nextContainer [ComponentDictionary.IncreaseVector (1616)] = 42;
			nextContainer [ComponentDictionary.IncreaseVector (1619)] = 43;
			nextContainer [ComponentDictionary.IncreaseVector (1622)] = 44;
			nextContainer [ComponentDictionary.IncreaseVector (1625)] = 45;
			nextContainer [ComponentDictionary.IncreaseVector (1628)] = 46;
			nextContainer [ComponentDictionary.IncreaseVector (1631)] = 47;
			nextContainer [ComponentDictionary.IncreaseVector (1634)] = 48;
			nextContainer [ComponentDictionary.IncreaseVector (1637)] = 49;
			nextContainer [ComponentDictionary.IncreaseVector (1640)] = 50;
			nextContainer [ComponentDictionary.IncreaseVector (1643)] = 51;
			nextContainer [ComponentDictionary.IncreaseVector (1646)] = 52;
			nextContainer [ComponentDictionary.IncreaseVector (1649)] = 53;
			nextContainer [ComponentDictionary.IncreaseVector (1652)] = 54;
			nextContainer [ComponentDictionary.IncreaseVector (1655)] = 55;
			nextContainer [ComponentDictionary.IncreaseVector (1658)] = 56;
			nextContainer [ComponentDictionary.IncreaseVector (1661)] = 57;
			nextContainer [ComponentDictionary.IncreaseVector (1664)] = 58;
			nextContainer [ComponentDictionary.IncreaseVector (1667)] = 59;
			// After 1667 the steady step of 3 stops and the arguments jump irregularly. No formula
			// links argument to value here, so each pair must be read as written.
			nextContainer [ComponentDictionary.IncreaseVector (1690)] = 60;
			nextContainer [ComponentDictionary.IncreaseVector (1709)] = 61;
			nextContainer [ComponentDictionary.IncreaseVector (1734)] = 62;
			nextContainer [ComponentDictionary.IncreaseVector (1757)] = 63;
			// Argument 2481 falls outside the ascending order between 1757 and 1797. The value
			// still follows the statement's position, so the order of the arguments has no bearing
			// on which values are assigned.
			nextContainer [ComponentDictionary.IncreaseVector (2481)] = 64;
			// A second run with step 3 starts here: arguments 1797 to 1875 map to 65 to 91, so
			// value = 65 + (argument - 1797) / 3. For example, 1830 gives 65 + 33 / 3 = 76.
			nextContainer [ComponentDictionary.IncreaseVector (1797)] = 65;
			nextContainer [ComponentDictionary.IncreaseVector (1800)] = 66;
			nextContainer [ComponentDictionary.IncreaseVector (1803)] = 67;
			nextContainer [ComponentDictionary.IncreaseVector (1806)] = 68;
			nextContainer [ComponentDictionary.IncreaseVector (1809)] = 69;
			nextContainer [ComponentDictionary.IncreaseVector (1812)] = 70;
			nextContainer [ComponentDictionary.IncreaseVector (1815)] = 71;
			nextContainer [ComponentDictionary.IncreaseVector (1818)] = 72;
			nextContainer [ComponentDictionary.IncreaseVector (1821)] = 73;
			nextContainer [ComponentDictionary.IncreaseVector (1824)] = 74;
			nextContainer [ComponentDictionary.IncreaseVector (1827)] = 75;
			nextContainer [ComponentDictionary.IncreaseVector (1830)] = 76;
			nextContainer [ComponentDictionary.IncreaseVector (1833)] = 77;
			nextContainer [ComponentDictionary.IncreaseVector (1836)] = 78;
			nextContainer [ComponentDictionary.IncreaseVector (1839)] = 79;
			nextContainer [ComponentDictionary.IncreaseVector (1842)] = 80;
			nextContainer [ComponentDictionary.IncreaseVector (1845)] = 81;
			nextContainer [ComponentDictionary.IncreaseVector (1848)] = 82;
			nextContainer [ComponentDictionary.IncreaseVector (1851)] = 83;
			nextContainer [ComponentDictionary.IncreaseVector (1854)] = 84;
			nextContainer [ComponentDictionary.IncreaseVector (1857)] = 85;
			nextContainer [ComponentDictionary.IncreaseVector (1860)] = 86;
			nextContainer [ComponentDictionary.IncreaseVector (1863)] = 87;
			nextContainer [ComponentDictionary.IncreaseVector (1866)] = 88;
			nextContainer [ComponentDictionary.IncreaseVector (1869)] = 89;
			nextContainer [ComponentDictionary.IncreaseVector (1872)] = 90;
			nextContainer [ComponentDictionary.IncreaseVector (1875)] = 91;
			nextContainer [ComponentDictionary.IncreaseVector (1894)] = 92;
			nextContainer [ComponentDictionary.IncreaseVector (1901)] = 93;
			nextContainer [ComponentDictionary.IncreaseVector (1922)] = 94;
			// This is the first of seven statements with argument 2293, with values 95, 97, 109,
			// 111, 112, 117 and 125. If every call returns the same string, each write replaces
			// the one before it. When the method ends the key maps to 125, and 95, 97, 109, 111,
			// 112 and 117 are stored under no key.
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 95;
			nextContainer [ComponentDictionary.IncreaseVector (7805)] = 96;
			// When this call returns the same string as the 2293 call two statements up, it
			// replaces value 95 with 97. That value lasts only until the next 2293 statement.
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 97;
			nextContainer [ComponentDictionary.IncreaseVector (2306)] = 98;
			nextContainer [ComponentDictionary.IncreaseVector (2014)] = 99;
			nextContainer [ComponentDictionary.IncreaseVector (2335)] = 100;
			nextContainer [ComponentDictionary.IncreaseVector (2416)] = 101;
			nextContainer [ComponentDictionary.IncreaseVector (2213)] = 102;
			nextContainer [ComponentDictionary.IncreaseVector (2226)] = 103;
			nextContainer [ComponentDictionary.IncreaseVector (2503)] = 104;
			nextContainer [ComponentDictionary.IncreaseVector (2433)] = 105;
			nextContainer [ComponentDictionary.IncreaseVector (3527)] = 106;
			nextContainer [ComponentDictionary.IncreaseVector (2134)] = 107;
			nextContainer [ComponentDictionary.IncreaseVector (2735)] = 108;
			// This is the third write for 2293, and 111 and 112 follow two and three statements
			// later. Under equal strings the key passes through 109, 111 and 112 in quick order,
			// and none of these is kept after the later write of 125.
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 109;
			nextContainer [ComponentDictionary.IncreaseVector (3640)] = 110;
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 111;
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 112;
			nextContainer [ComponentDictionary.IncreaseVector (1778)] = 113;
			nextContainer [ComponentDictionary.IncreaseVector (1277)] = 114;
			nextContainer [ComponentDictionary.IncreaseVector (2082)] = 115;
			nextContainer [ComponentDictionary.IncreaseVector (2360)] = 116;
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 117;
			nextContainer [ComponentDictionary.IncreaseVector (2200)] = 118;
			nextContainer [ComponentDictionary.IncreaseVector (2668)] = 119;
			nextContainer [ComponentDictionary.IncreaseVector (2524)] = 120;
			nextContainer [ComponentDictionary.IncreaseVector (2888)] = 121;
			nextContainer [ComponentDictionary.IncreaseVector (3992)] = 122;
			nextContainer [ComponentDictionary.IncreaseVector (2161)] = 123;
			nextContainer [ComponentDictionary.IncreaseVector (2813)] = 124;
			// This is the last write for argument 2293, so under equal strings 125 is the value a
			// lookup returns. Deleting this statement would leave 117, the previous write, as the
			// final value for that key.
			nextContainer [ComponentDictionary.IncreaseVector (2293)] = 125;
			nextContainer [ComponentDictionary.IncreaseVector (4105)] = 126;
			nextContainer [ComponentDictionary.IncreaseVector (3621)] = 127;
			nextContainer [ComponentDictionary.IncreaseVector (1943)] = 128;
			nextContainer [ComponentDictionary.IncreaseVector (1964)] = 129;
			nextContainer [ComponentDictionary.IncreaseVector (1973)] = 130;
			nextContainer [ComponentDictionary.IncreaseVector (2042)] = 131;
			nextContainer [ComponentDictionary.IncreaseVector (2007)] = 132;
			nextContainer [ComponentDictionary.IncreaseVector (2993)] = 133;
			nextContainer [ComponentDictionary.IncreaseVector (2027)] = 134;
			nextContainer [ComponentDictionary.IncreaseVector (2578)] = 135;
			nextContainer [ComponentDictionary.IncreaseVector (3169)] = 136;
			nextContainer [ComponentDictionary.IncreaseVector (2686)] = 137;
			nextContainer [ComponentDictionary.IncreaseVector (2107)] = 138;
			nextContainer [ComponentDictionary.IncreaseVector (2862)] = 139;
			// This is the second write for argument 1375, after value 13 much earlier. Because the
			// indexer overwrites, lookups of that key return 140 whenever IncreaseVector gives the
			// same string for the same argument.
			nextContainer [ComponentDictionary.IncreaseVector (1375)] = 140;
			nextContainer [ComponentDictionary.IncreaseVector (3086)] = 141;
			nextContainer [ComponentDictionary.IncreaseVector (2535)] = 142;
			nextContainer [ComponentDictionary.IncreaseVector (3012)] = 143;
			nextContainer [ComponentDictionary.IncreaseVector (2929)] = 144;
			nextContainer [ComponentDictionary.IncreaseVector (3063)] = 145;
			nextContainer [ComponentDictionary.IncreaseVector (3142)] = 146;
			nextContainer [ComponentDictionary.IncreaseVector (2492)] = 147;
			nextContainer [ComponentDictionary.IncreaseVector (2883)] = 148;
			nextContainer [ComponentDictionary.IncreaseVector (2274)] = 149;
			nextContainer [ComponentDictionary.IncreaseVector (2245)] = 150;
			nextContainer [ComponentDictionary.IncreaseVector (2604)] = 151;
			nextContainer [ComponentDictionary.IncreaseVector (2839)] = 152;
			nextContainer [ComponentDictionary.IncreaseVector (2740)] = 153;
			nextContainer [ComponentDictionary.IncreaseVector (2387)] = 154;
			nextContainer [ComponentDictionary.IncreaseVector (2959)] = 155;
			nextContainer [ComponentDictionary.IncreaseVector (2914)] = 156;
			nextContainer [ComponentDictionary.IncreaseVector (3036)] = 157;
			nextContainer [ComponentDictionary.IncreaseVector (2456)] = 158;
			// The dictionary checks only keys, never values. A new entry given a value that is
			// already in use would be accepted silently, and two keys would then share that value.
			nextContainer [ComponentDictionary.IncreaseVector (3243)] = 159;
			nextContainer [ComponentDictionary.IncreaseVector (3188)] = 160;
			nextContainer [ComponentDictionary.IncreaseVector (3201)] = 161;
			nextContainer [ComponentDictionary.IncreaseVector (3267)] = 162;
			nextContainer [ComponentDictionary.IncreaseVector (3224)] = 163;
			nextContainer [ComponentDictionary.IncreaseVector (3256)] = 164;
			nextContainer [ComponentDictionary.IncreaseVector (2681)] = 165;
			nextContainer [ComponentDictionary.IncreaseVector (3280)] = 166;
			nextContainer [ComponentDictionary.IncreaseVector (3352)] = 167;
			nextContainer [ComponentDictionary.IncreaseVector (3297)] = 168;
			nextContainer [ComponentDictionary.IncreaseVector (3310)] = 169;
			nextContainer [ComponentDictionary.IncreaseVector (3333)] = 170;
			nextContainer [ComponentDictionary.IncreaseVector (3420)] = 171;
			nextContainer [ComponentDictionary.IncreaseVector (3365)] = 172;
			nextContainer [ComponentDictionary.IncreaseVector (3378)] = 173;
			nextContainer [ComponentDictionary.IncreaseVector (3401)] = 174;
			nextContainer [ComponentDictionary.IncreaseVector (2907)] = 175;
			nextContainer [ComponentDictionary.IncreaseVector (3433)] = 176;
			nextContainer [ComponentDictionary.IncreaseVector (3501)] = 177;
			nextContainer [ComponentDictionary.IncreaseVector (3446)] = 178;
			nextContainer [ComponentDictionary.IncreaseVector (3459)] = 179;
			nextContainer [ComponentDictionary.IncreaseVector (3514)] = 180;
			nextContainer [ComponentDictionary.IncreaseVector (3482)] = 181;
			// Swapping two statements with different arguments changes nothing in the final table,
			// because each value is a literal tied to its own statement. Order matters only
			// between writes of the same key, where the later one wins.
			nextContainer [ComponentDictionary.IncreaseVector (3125)] = 182;
			nextContainer [ComponentDictionary.IncreaseVector (2722)] = 183;
			nextContainer [ComponentDictionary.IncreaseVector (3595)] = 184;
			nextContainer [ComponentDictionary.IncreaseVector (3540)] = 185;
			nextContainer [ComponentDictionary.IncreaseVector (3553)] = 186;
			nextContainer [ComponentDictionary.IncreaseVector (3576)] = 187;
			nextContainer [ComponentDictionary.IncreaseVector (3608)] = 188;
			nextContainer [ComponentDictionary.IncreaseVector (2948)] = 189;
			nextContainer [ComponentDictionary.IncreaseVector (2818)] = 190;
			nextContainer [ComponentDictionary.IncreaseVector (3708)] = 191;
			nextContainer [ComponentDictionary.IncreaseVector (3653)] = 192;
			nextContainer [ComponentDictionary.IncreaseVector (3666)] = 193;
			nextContainer [ComponentDictionary.IncreaseVector (3732)] = 194;
			nextContainer [ComponentDictionary.IncreaseVector (3689)] = 195;
			nextContainer [ComponentDictionary.IncreaseVector (3721)] = 196;
			nextContainer [ComponentDictionary.IncreaseVector (2765)] = 197;
			nextContainer [ComponentDictionary.IncreaseVector (3745)] = 198;
			nextContainer [ComponentDictionary.IncreaseVector (3817)] = 199;
			nextContainer [ComponentDictionary.IncreaseVector (3762)] = 200;
			nextContainer [ComponentDictionary.IncreaseVector (3775)] = 201;
			nextContainer [ComponentDictionary.IncreaseVector (3798)] = 202;
			nextContainer [ComponentDictionary.IncreaseVector (3885)] = 203;
			nextContainer [ComponentDictionary.IncreaseVector (3830)] = 204;
			nextContainer [ComponentDictionary.IncreaseVector (3843)] = 205;
			nextContainer [ComponentDictionary.IncreaseVector (3866)] = 206;
			nextContainer [ComponentDictionary.IncreaseVector (3118)] = 207;
			nextContainer [ComponentDictionary.IncreaseVector (3898)] = 208;
			nextContainer [ComponentDictionary.IncreaseVector (3966)] = 209;
			nextContainer [ComponentDictionary.IncreaseVector (3911)] = 210;
			nextContainer [ComponentDictionary.IncreaseVector (3924)] = 211;
			nextContainer [ComponentDictionary.IncreaseVector (3979)] = 212;
			nextContainer [ComponentDictionary.IncreaseVector (3947)] = 213;
			nextContainer [ComponentDictionary.IncreaseVector (2980)] = 214;
			nextContainer [ComponentDictionary.IncreaseVector (2800)] = 215;
			nextContainer [ComponentDictionary.IncreaseVector (4060)] = 216;
			nextContainer [ComponentDictionary.IncreaseVector (4005)] = 217;
			nextContainer [ComponentDictionary.IncreaseVector (4018)] = 218;
			nextContainer [ComponentDictionary.IncreaseVector (4041)] = 219;
			nextContainer [ComponentDictionary.IncreaseVector (4073)] = 220;
			nextContainer [ComponentDictionary.IncreaseVector (3025)] = 221;
			nextContainer [ComponentDictionary.IncreaseVector (4086)] = 222;
			// This is the final statement, value 223. If the 2293 and 1375 repeats are the only
			// keys that collapse, and every other argument yields a distinct string, the finished
			// dictionary holds 217 keys although 224 writes were made: 224 minus six extra 2293
			// writes minus one extra 1375 write.
			nextContainer [ComponentDictionary.IncreaseVector (3107)] = 223;
		}
	}
}
