using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActivatorToken : TextFileQueue
	{
		/// <summary>
		/// Both values are fixed at construction and do not depend on any argument, so every
		/// instance starts with the same pair.
		/// </summary>
		internal ActivatorToken ()
		{						
			timerHandle = 2048;
			DeployDisk = 256;		
		}
		/// <summary>
		/// Rebuilds the name-to-index table from scratch. Calling it again replaces the whole
		/// dictionary, so entries added elsewhere in the meantime are dropped.
		/// </summary>
		private static void SortAssistant() 
		{
			// A fresh dictionary is assigned rather than cleared. Any code still holding the
			// previous instance keeps seeing the old contents.
			filter = new Dictionary<string , int>();

     // Entries are written with the indexer, not Add. A key that repeats never throws; the later
     // write overwrites the earlier one. The order of these lines therefore decides which index a
     // repeated key ends up with.
     filter[ComponentDictionary.IncreaseVector(1168)] = 0;
     filter[ComponentDictionary.IncreaseVector(1179)] = 1;
     filter[ComponentDictionary.IncreaseVector(1192)] = 2;
     filter[ComponentDictionary.IncreaseVector(1209)] = 3;
     filter[ComponentDictionary.IncreaseVector(1230)] = 4;
     filter[ComponentDictionary.IncreaseVector(1243)] = 5;
     filter[ComponentDictionary.IncreaseVector(1258)] = 6;
     filter[ComponentDictionary.IncreaseVector(2059)] = 7;
     filter[ComponentDictionary.IncreaseVector(1298)] = 8;
     filter[ComponentDictionary.IncreaseVector(1317)] = 9;
     filter[ComponentDictionary.IncreaseVector(1338)] = 10;
     filter[ComponentDictionary.IncreaseVector(1355)] = 11;
     filter[ComponentDictionary.IncreaseVector(1364)] = 12;
     // The argument 1375 is passed again further down, paired with 140. If IncreaseVector returns
     // the same string for the same argument, this key finally maps to 140, not 13. Moving either
     // line changes the result.
     filter[ComponentDictionary.IncreaseVector(1375)] = 13;
     filter[ComponentDictionary.IncreaseVector(1388)] = 14;
     filter[ComponentDictionary.IncreaseVector(1401)] = 15;
     filter[ComponentDictionary.IncreaseVector(1412)] = 16;
     filter[ComponentDictionary.IncreaseVector(1421)] = 17;
     filter[ComponentDictionary.IncreaseVector(1428)] = 18;
     filter[ComponentDictionary.IncreaseVector(1435)] = 19;
     filter[ComponentDictionary.IncreaseVector(1446)] = 20;
     filter[ComponentDictionary.IncreaseVector(1455)] = 21;
     filter[ComponentDictionary.IncreaseVector(1464)] = 22;
     filter[ComponentDictionary.IncreaseVector(1471)] = 23;
     filter[ComponentDictionary.IncreaseVector(1482)] = 24;
     filter[ComponentDictionary.IncreaseVector(1493)] = 25;
     filter[ComponentDictionary.IncreaseVector(1502)] = 26;
     filter[ComponentDictionary.IncreaseVector(1513)] = 27;
     filter[ComponentDictionary.IncreaseVector(1532)] = 28;
     filter[ComponentDictionary.IncreaseVector(1541)] = 29;
     filter[ComponentDictionary.IncreaseVector(1552)] = 30;
     filter[ComponentDictionary.IncreaseVector(1567)] = 31;
     filter[ComponentDictionary.IncreaseVector(1584)] = 32;
     filter[ComponentDictionary.IncreaseVector(1589)] = 33;
     filter[ComponentDictionary.IncreaseVector(1592)] = 34;
     filter[ComponentDictionary.IncreaseVector(1595)] = 35;
     filter[ComponentDictionary.IncreaseVector(1598)] = 36;
     filter[ComponentDictionary.IncreaseVector(1601)] = 37;
     filter[ComponentDictionary.IncreaseVector(1604)] = 38;
     filter[ComponentDictionary.IncreaseVector(1607)] = 39;
     filter[ComponentDictionary.IncreaseVector(1610)] = 40;
     filter[ComponentDictionary.IncreaseVector(1613)] = 41;
     filter[ComponentDictionary.IncreaseVector(1616)] = 42;
     filter[ComponentDictionary.IncreaseVector(1619)] = 43;
     filter[ComponentDictionary.IncreaseVector(1622)] = 44;
     filter[ComponentDictionary.IncreaseVector(1625)] = 45;
     filter[ComponentDictionary.IncreaseVector(1628)] = 46;
     filter[ComponentDictionary.IncreaseVector(1631)] = 47;
     filter[ComponentDictionary.IncreaseVector(1634)] = 48;
     filter[ComponentDictionary.IncreaseVector(1637)] = 49;
     filter[ComponentDictionary.IncreaseVector(1640)] = 50;
     filter[ComponentDictionary.IncreaseVector(1643)] = 51;
     filter[ComponentDictionary.IncreaseVector(1646)] = 52;
     filter[ComponentDictionary.IncreaseVector(1649)] = 53;
     filter[ComponentDictionary.IncreaseVector(1652)] = 54;
     filter[ComponentDictionary.IncreaseVector(1655)] = 55;
     filter[ComponentDictionary.IncreaseVector(1658)] = 56;
     filter[ComponentDictionary.IncreaseVector(1661)] = 57;
     filter[ComponentDictionary.IncreaseVector(1664)] = 58;
     filter[ComponentDictionary.IncreaseVector(1667)] = 59;
     filter[ComponentDictionary.IncreaseVector(1690)] = 60;
     filter[ComponentDictionary.IncreaseVector(1709)] = 61;
     filter[ComponentDictionary.IncreaseVector(1734)] = 62;
     filter[ComponentDictionary.IncreaseVector(1757)] = 63;
     filter[ComponentDictionary.IncreaseVector(2481)] = 64;
     filter[ComponentDictionary.IncreaseVector(1797)] = 65;
     filter[ComponentDictionary.IncreaseVector(1800)] = 66;
     filter[ComponentDictionary.IncreaseVector(1803)] = 67;
     filter[ComponentDictionary.IncreaseVector(1806)] = 68;
     filter[ComponentDictionary.IncreaseVector(1809)] = 69;
     filter[ComponentDictionary.IncreaseVector(1812)] = 70;
     filter[ComponentDictionary.IncreaseVector(1815)] = 71;
     filter[ComponentDictionary.IncreaseVector(1818)] = 72;
     filter[ComponentDictionary.IncreaseVector(1821)] = 73;
     filter[ComponentDictionary.IncreaseVector(1824)] = 74;
     filter[ComponentDictionary.IncreaseVector(1827)] = 75;
     filter[ComponentDictionary.IncreaseVector(1830)] = 76;
     filter[ComponentDictionary.IncreaseVector(1833)] = 77;
     filter[ComponentDictionary.IncreaseVector(1836)] = 78;
     filter[ComponentDictionary.IncreaseVector(1839)] = 79;
     filter[ComponentDictionary.IncreaseVector(1842)] = 80;
     filter[ComponentDictionary.IncreaseVector(1845)] = 81;
     filter[ComponentDictionary.IncreaseVector(1848)] = 82;
     filter[ComponentDictionary.IncreaseVector(1851)] = 83;
     filter[ComponentDictionary.IncreaseVector(1854)] = 84;
     filter[ComponentDictionary.IncreaseVector(1857)] = 85;
     filter[ComponentDictionary.IncreaseVector(1860)] = 86;
     filter[ComponentDictionary.IncreaseVector(1863)] = 87;
     filter[ComponentDictionary.IncreaseVector(1866)] = 88;
     filter[ComponentDictionary.IncreaseVector(1869)] = 89;
     filter[ComponentDictionary.IncreaseVector(1872)] = 90;
     filter[ComponentDictionary.IncreaseVector(1875)] = 91;
     filter[ComponentDictionary.IncreaseVector(1894)] = 92;
     filter[ComponentDictionary.IncreaseVector(1901)] = 93;
     filter[ComponentDictionary.IncreaseVector(1922)] = 94;
     // The argument 2293 is used here and on several later lines, paired with 95, 97, 109, 111,
     // 112, 117 and 125. If equal arguments give equal strings, only the last write stays, so the
     // key maps to 125. Indices 95, 97, 109, 111, 112 and 117 are then not reachable through this
     // key.
     filter[ComponentDictionary.IncreaseVector(2293)] = 95;
     // Values run from 0 to 222 in line order, but repeated keys mean the finished dictionary can
     // hold fewer than 223 entries. Code that reads Count, or expects every number in that range
     // to appear as a value, should not rely on a full set.
     filter[ComponentDictionary.IncreaseVector(7805)] = 96;
     filter[ComponentDictionary.IncreaseVector(2293)] = 97;
     filter[ComponentDictionary.IncreaseVector(2306)] = 98;
     filter[ComponentDictionary.IncreaseVector(2014)] = 99;
     filter[ComponentDictionary.IncreaseVector(2335)] = 100;
     filter[ComponentDictionary.IncreaseVector(2416)] = 101;
     filter[ComponentDictionary.IncreaseVector(2213)] = 102;
     filter[ComponentDictionary.IncreaseVector(2226)] = 103;
     filter[ComponentDictionary.IncreaseVector(2503)] = 104;
     filter[ComponentDictionary.IncreaseVector(2433)] = 105;
     filter[ComponentDictionary.IncreaseVector(3527)] = 106;
     filter[ComponentDictionary.IncreaseVector(2134)] = 107;
     filter[ComponentDictionary.IncreaseVector(2735)] = 108;
     filter[ComponentDictionary.IncreaseVector(2293)] = 109;
     filter[ComponentDictionary.IncreaseVector(3640)] = 110;
     filter[ComponentDictionary.IncreaseVector(2293)] = 111;
     filter[ComponentDictionary.IncreaseVector(2293)] = 112;
     filter[ComponentDictionary.IncreaseVector(1778)] = 113;
     filter[ComponentDictionary.IncreaseVector(1277)] = 114;
     filter[ComponentDictionary.IncreaseVector(2082)] = 115;
     filter[ComponentDictionary.IncreaseVector(2360)] = 116;
     filter[ComponentDictionary.IncreaseVector(2293)] = 117;
     filter[ComponentDictionary.IncreaseVector(2200)] = 118;
     filter[ComponentDictionary.IncreaseVector(2668)] = 119;
     filter[ComponentDictionary.IncreaseVector(2524)] = 120;
     filter[ComponentDictionary.IncreaseVector(2888)] = 121;
     filter[ComponentDictionary.IncreaseVector(3992)] = 122;
     filter[ComponentDictionary.IncreaseVector(2161)] = 123;
     filter[ComponentDictionary.IncreaseVector(2813)] = 124;
     filter[ComponentDictionary.IncreaseVector(2293)] = 125;
     filter[ComponentDictionary.IncreaseVector(4105)] = 126;
     filter[ComponentDictionary.IncreaseVector(3621)] = 127;
     filter[ComponentDictionary.IncreaseVector(1943)] = 128;
     filter[ComponentDictionary.IncreaseVector(1964)] = 129;
     filter[ComponentDictionary.IncreaseVector(1973)] = 130;
     filter[ComponentDictionary.IncreaseVector(2042)] = 131;
     filter[ComponentDictionary.IncreaseVector(2007)] = 132;
     filter[ComponentDictionary.IncreaseVector(2993)] = 133;
     filter[ComponentDictionary.IncreaseVector(2027)] = 134;
     filter[ComponentDictionary.IncreaseVector(2578)] = 135;
     filter[ComponentDictionary.IncreaseVector(3169)] = 136;
     filter[ComponentDictionary.IncreaseVector(2686)] = 137;
     filter[ComponentDictionary.IncreaseVector(2107)] = 138;
     filter[ComponentDictionary.IncreaseVector(2862)] = 139;
     // This reuses the argument from the entry paired with 13. Being later, it wins, so the shared
     // key resolves to 140.
     filter[ComponentDictionary.IncreaseVector(1375)] = 140;
     filter[ComponentDictionary.IncreaseVector(3086)] = 141;
     filter[ComponentDictionary.IncreaseVector(2535)] = 142;
     filter[ComponentDictionary.IncreaseVector(3012)] = 143;
     filter[ComponentDictionary.IncreaseVector(2929)] = 144;
     filter[ComponentDictionary.IncreaseVector(3063)] = 145;
     filter[ComponentDictionary.IncreaseVector(3142)] = 146;
     filter[ComponentDictionary.IncreaseVector(2492)] = 147;
     filter[ComponentDictionary.IncreaseVector(2883)] = 148;
     filter[ComponentDictionary.IncreaseVector(2274)] = 149;
     filter[ComponentDictionary.IncreaseVector(2245)] = 150;
     filter[ComponentDictionary.IncreaseVector(2604)] = 151;
     filter[ComponentDictionary.IncreaseVector(2839)] = 152;
     filter[ComponentDictionary.IncreaseVector(2740)] = 153;
     filter[ComponentDictionary.IncreaseVector(2387)] = 154;
     filter[ComponentDictionary.IncreaseVector(2959)] = 155;
     filter[ComponentDictionary.IncreaseVector(2914)] = 156;
     filter[ComponentDictionary.IncreaseVector(3036)] = 157;
     filter[ComponentDictionary.IncreaseVector(2456)] = 158;
     filter[ComponentDictionary.IncreaseVector(3243)] = 159;
     filter[ComponentDictionary.IncreaseVector(3188)] = 160;
     filter[ComponentDictionary.IncreaseVector(3201)] = 161;
     filter[ComponentDictionary.IncreaseVector(3267)] = 162;
     filter[ComponentDictionary.IncreaseVector(3224)] = 163;
     filter[ComponentDictionary.IncreaseVector(3256)] = 164;
     filter[ComponentDictionary.IncreaseVector(2681)] = 165;
     filter[ComponentDictionary.IncreaseVector(3280)] = 166;
     filter[ComponentDictionary.IncreaseVector(3352)] = 167;
     filter[ComponentDictionary.IncreaseVector(3297)] = 168;
     filter[ComponentDictionary.IncreaseVector(3310)] = 169;
     filter[ComponentDictionary.IncreaseVector(3333)] = 170;
     filter[ComponentDictionary.IncreaseVector(3420)] = 171;
     filter[ComponentDictionary.IncreaseVector(3365)] = 172;
     filter[ComponentDictionary.IncreaseVector(3378)] = 173;
     filter[ComponentDictionary.IncreaseVector(3401)] = 174;
     filter[ComponentDictionary.IncreaseVector(2907)] = 175;
     filter[ComponentDictionary.IncreaseVector(3433)] = 176;
     filter[ComponentDictionary.IncreaseVector(3501)] = 177;
     filter[ComponentDictionary.IncreaseVector(3446)] = 178;
     filter[ComponentDictionary.IncreaseVector(3459)] = 179;
     filter[ComponentDictionary.IncreaseVector(3514)] = 180;
     filter[ComponentDictionary.IncreaseVector(3482)] = 181;
     filter[ComponentDictionary.IncreaseVector(3125)] = 182;
     filter[ComponentDictionary.IncreaseVector(2722)] = 183;
     filter[ComponentDictionary.IncreaseVector(3595)] = 184;
     filter[ComponentDictionary.IncreaseVector(3540)] = 185;
     filter[ComponentDictionary.IncreaseVector(3553)] = 186;
     filter[ComponentDictionary.IncreaseVector(3576)] = 187;
     filter[ComponentDictionary.IncreaseVector(3608)] = 188;
     filter[ComponentDictionary.IncreaseVector(2948)] = 189;
     filter[ComponentDictionary.IncreaseVector(2818)] = 190;
     filter[ComponentDictionary.IncreaseVector(3708)] = 191;
     filter[ComponentDictionary.IncreaseVector(3653)] = 192;
     filter[ComponentDictionary.IncreaseVector(3666)] = 193;
     filter[ComponentDictionary.IncreaseVector(3732)] = 194;
     filter[ComponentDictionary.IncreaseVector(3689)] = 195;
     filter[ComponentDictionary.IncreaseVector(3721)] = 196;
     filter[ComponentDictionary.IncreaseVector(2765)] = 197;
     filter[ComponentDictionary.IncreaseVector(3745)] = 198;
     filter[ComponentDictionary.IncreaseVector(3817)] = 199;
     filter[ComponentDictionary.IncreaseVector(3762)] = 200;
     filter[ComponentDictionary.IncreaseVector(3775)] = 201;
     // This is the highest index assigned. Code that sizes arrays from these values needs at least
     // 223 slots, even though some indices may have no key pointing to them.
     filter[ComponentDictionary.IncreaseVector(3798)] = 202;
     filter[ComponentDictionary.IncreaseVector(3885)] = 203;
     filter[ComponentDictionary.IncreaseVector(3830)] = 204;
     filter[ComponentDictionary.IncreaseVector(3843)] = 205;
     filter[ComponentDictionary.IncreaseVector(3866)] = 206;
     filter[ComponentDictionary.IncreaseVector(3118)] = 207;
     filter[ComponentDictionary.IncreaseVector(3898)] = 208;
     filter[ComponentDictionary.IncreaseVector(3966)] = 209;
     filter[ComponentDictionary.IncreaseVector(3911)] = 210;
     filter[ComponentDictionary.IncreaseVector(3924)] = 211;
     filter[ComponentDictionary.IncreaseVector(3979)] = 212;
     filter[ComponentDictionary.IncreaseVector(3947)] = 213;
     filter[ComponentDictionary.IncreaseVector(2980)] = 214;
     filter[ComponentDictionary.IncreaseVector(2800)] = 215;
     filter[ComponentDictionary.IncreaseVector(4060)] = 216;
     filter[ComponentDictionary.IncreaseVector(4005)] = 217;
     filter[ComponentDictionary.IncreaseVector(4018)] = 218;
     filter[ComponentDictionary.IncreaseVector(4041)] = 219;
     filter[ComponentDictionary.IncreaseVector(4073)] = 220;
     filter[ComponentDictionary.IncreaseVector(3025)] = 221;
     filter[ComponentDictionary.IncreaseVector(4086)] = 222;
		}
	}
}
